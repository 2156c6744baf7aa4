/*
 * Retiles a four-vertex mesh so its texture repeats in proportion to the object's world scale.
 * Main runs scaleMaterial through initScriptData. scaleMaterial rewrites the UVs, resets the
 * offset and scale, then optionally insets the texture by delta and, with xTransOn or yTransOn,
 * rescales the transform while compensating the UVs, offset and collider. scaleTileEditor gets the
 * tiling through the shared material's scale instead of the UVs.
 */
using UnityEngine;

[System.Serializable]
public class TexTilingScript : MonoBehaviour
{
	public float texScaleFactor = 1f;
	public bool xScale = true;
	public bool yScale = true;
	public bool yClamp;
	public bool xClamp;
	public bool xTransOn;
	public bool yTransOn;
	public float xTransScale = 1f;
	public float yTransScale = 1f;
	public virtual void initScriptData ()
	{
		scaleMaterial ();
	}

	public virtual void scaleMaterial ()
	{
		var delta = 0.05f;
		var mf = (MeshFilter)GetComponent (typeof(MeshFilter));
		var mesh = mf.mesh;
		var vertices = mesh.vertices;
		var uvs = new Vector2[(vertices.Length)];
		var i = 0;
		i = 0;
		// Only the first four vertices are set, so the mesh needs at least four. A coordinate at
		// or below 0 stays 0, and any other becomes the tile count: lossyScale.x 6 with
		// texScaleFactor 2 gives u from 0 to 3.
		while (i < 4) {
			if (xScale) {
				(uvs [i]) [0] = ((mesh.uv [i]) [0] <= 0 ? 0 : transform.lossyScale.x / texScaleFactor);
			} else {
				(uvs [i]) [0] = ((mesh.uv [i]) [0] <= 0 ? 0 : (1 / texScaleFactor));
			}
			if (yScale) {
				(uvs [i]) [1] = ((mesh.uv [i]) [1] <= 0 ? 0 : transform.lossyScale.y / texScaleFactor);
			} else {
				(uvs [i]) [1] = ((mesh.uv [i]) [1] <= 0 ? 0 : (1 / texScaleFactor));
			}
			i++;
		}
		mesh.uv = uvs;
		var bCollider = (BoxCollider)(transform.gameObject.GetComponent ("BoxCollider"));
		
		// The offset is zeroed on the instance material and the scale set to 1 on the shared one,
		// so the tiling comes from the UVs alone.
		renderer.material.mainTextureOffset = new Vector2 ((0), ((renderer.material.mainTextureOffset).y));
		renderer.material.mainTextureOffset = new Vector2 ((renderer.material.mainTextureOffset).x, (0));
		renderer.sharedMaterial.mainTextureScale = new Vector2 ((1), ((renderer.sharedMaterial.mainTextureScale).y));
		renderer.sharedMaterial.mainTextureScale = new Vector2 ((renderer.sharedMaterial.mainTextureScale).x, (1));
		
		// The scale loses delta and the offset gains half of it, so a UV of 0 samples at 0.025 and
		// a UV of 1 at 0.975.
		if (yClamp && yScale) {
			renderer.material.mainTextureScale = new Vector2 (renderer.material.mainTextureScale.x, (1 - delta));
			renderer.material.mainTextureOffset = new Vector2 (renderer.material.mainTextureOffset.x, (delta / 2));
		}
		if (xClamp && xScale) {
			renderer.sharedMaterial.mainTextureScale = new Vector2 ((1 - delta), (renderer.sharedMaterial.mainTextureScale).y);
			renderer.sharedMaterial.mainTextureOffset = new Vector2 ((delta / 2), (renderer.sharedMaterial.mainTextureOffset).y);
		}
		// The x scale is multiplied by xTransScale, positive u becomes xTransScale, the offset is
		// set to (1 - xTransScale) / 2, and the collider's x size is divided by the factor.
		// Example: 0.5 halves the width, gives u 0.5 and offset 0.25, and doubles the collider's x
		// size.
		if (xTransOn) {
			transform.localScale = new Vector3 ((transform.localScale.x * xTransScale), transform.localScale.y, transform.localScale.z);
			var j = 0;
			j = 0;
			while (j < 4) {
				(uvs [j]) [0] = ((mesh.uv [j]) [0] <= 0 ? 0 : xTransScale);
				renderer.material.mainTextureOffset = new Vector2 (((1f - xTransScale) / 2f), ((renderer.material.mainTextureOffset).y));
				j++;
			}
			if (bCollider != null) {
				bCollider.size = new Vector3 ((bCollider.size.x / xTransScale), ((bCollider.size).y), ((bCollider.size).z));
			}
		}
		
		// Same as the x case, on the v axis and the collider's y size.
		if (yTransOn) {
			transform.localScale = new Vector3 (transform.localScale.x, (transform.localScale.y * yTransScale), transform.localScale.z);
			var k = 0;
			k = 0;
			while (k < 4) {
				(uvs [k]) [1] = ((mesh.uv [k]) [1] <= 0 ? 0 : yTransScale);
				renderer.material.mainTextureOffset = new Vector2 ((renderer.material.mainTextureOffset).x, ((1f - yTransScale) / 2f));
				k++;
			}
			if (bCollider != null) {
				bCollider.size = new Vector3 (((bCollider.size).x), ((bCollider.size).y / yTransScale), ((bCollider.size).z));
			}
		}
		mesh.uv = uvs;
	}

	/// <summary>
	/// Unlike scaleMaterial, clamping subtracts delta from the computed tile count: 3 tiles become
	/// 2.95.
	/// </summary>
	public virtual void scaleTileEditor ()
	{
		var delta = 0.05f;
		if (xScale) {
			renderer.sharedMaterial.mainTextureScale = new Vector2 ((transform.lossyScale.x / texScaleFactor), (renderer.sharedMaterial.mainTextureScale).y);
		}
		if (yScale) {
			renderer.sharedMaterial.mainTextureScale = new Vector2 ((renderer.sharedMaterial.mainTextureScale).x, (transform.lossyScale.y / texScaleFactor));
		}
		renderer.sharedMaterial.mainTextureOffset = new Vector2 ((0), (renderer.sharedMaterial.mainTextureOffset).y);
		renderer.sharedMaterial.mainTextureOffset = new Vector2 ((renderer.sharedMaterial.mainTextureOffset).x, (0));
		if (yClamp && yScale) {
			renderer.sharedMaterial.mainTextureScale = new Vector2 (renderer.sharedMaterial.mainTextureScale.x, (renderer.sharedMaterial.mainTextureScale.y - delta));
			renderer.sharedMaterial.mainTextureOffset = new Vector2 (renderer.sharedMaterial.mainTextureOffset.x, (delta / 2));
		}
		if (xClamp && xScale) {
			renderer.sharedMaterial.mainTextureScale = new Vector2 ((renderer.sharedMaterial.mainTextureScale.x - delta), (renderer.sharedMaterial.mainTextureScale).y);
			renderer.sharedMaterial.mainTextureOffset = new Vector2 ((delta / 2), (renderer.sharedMaterial.mainTextureOffset).y);
		}
	}

	public virtual void Main ()
	{
		initScriptData ();
	}
}
