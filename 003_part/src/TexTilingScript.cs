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

	/// <summary>
	/// Rewrites UVs of the first four vertices only, so the mesh needs at least four vertices. A UV
	/// at or below 0 stays 0, others become scale over texScaleFactor; example: lossyScale.x 6,
	/// factor 2 gives u = 3, tiling the texture three times.
	/// </summary>
	public virtual void scaleMaterial ()
	{
		var delta = 0.05f;
		var mf = (MeshFilter)((Component)this).GetComponent (typeof(MeshFilter));
		var mesh = mf.mesh;
		var vertices = mesh.vertices;
		var uvs = new Vector2[(vertices.Length)];
		var i = 0;
		i = 0;
		while (i < 4) {
			if (xScale) {
				(uvs [i]) [0] = ((mesh.uv [i]) [0] <= 0 ? 0 : ((Component)this).transform.lossyScale.x / texScaleFactor);
			} else {
				(uvs [i]) [0] = ((mesh.uv [i]) [0] <= 0 ? 0 : (1 / texScaleFactor));
			}
			if (yScale) {
				(uvs [i]) [1] = ((mesh.uv [i]) [1] <= 0 ? 0 : ((Component)this).transform.lossyScale.y / texScaleFactor);
			} else {
				(uvs [i]) [1] = ((mesh.uv [i]) [1] <= 0 ? 0 : (1 / texScaleFactor));
			}
			i++;
		}
		mesh.uv = uvs;
		var bCollider = (BoxCollider)(((Component)((Component)this).transform).gameObject.GetComponent ("BoxCollider"));
		
		((Component)this).renderer.material.mainTextureOffset = new Vector2 ((0), ((((Component)this).renderer.material.mainTextureOffset).y));
		((Component)this).renderer.material.mainTextureOffset = new Vector2 ((((Component)this).renderer.material.mainTextureOffset).x, (0));
		((Component)this).renderer.sharedMaterial.mainTextureScale = new Vector2 ((1), ((((Component)this).renderer.sharedMaterial.mainTextureScale).y));
		((Component)this).renderer.sharedMaterial.mainTextureScale = new Vector2 ((((Component)this).renderer.sharedMaterial.mainTextureScale).x, (1));
		
		// Clamping trims 0.05 and centres it with a 0.025 offset so edge texels from the next tile
		// do not bleed; example: scale 0.95, offset 0.025.
		if (yClamp && yScale) {
			((Component)this).renderer.material.mainTextureScale = new Vector2 (((Component)this).renderer.material.mainTextureScale.x, (1 - delta));
			((Component)this).renderer.material.mainTextureOffset = new Vector2 (((Component)this).renderer.material.mainTextureOffset.x, (delta / 2));
		}
		if (xClamp && xScale) {
			((Component)this).renderer.sharedMaterial.mainTextureScale = new Vector2 ((1 - delta), (((Component)this).renderer.sharedMaterial.mainTextureScale).y);
			((Component)this).renderer.sharedMaterial.mainTextureOffset = new Vector2 ((delta / 2), (((Component)this).renderer.sharedMaterial.mainTextureOffset).y);
		}
		// Stretches the transform by xTransScale and sets u to xTransScale with offset (1 - s) / 2
		// to centre it; example: s = 0.5 gives offset 0.25. The collider is divided by s so its
		// world size stays the same.
		if (xTransOn) {
			((Component)this).transform.localScale = new Vector3 ((((Component)this).transform.localScale.x * xTransScale), ((Component)this).transform.localScale.y, ((Component)this).transform.localScale.z);
			var j = 0;
			j = 0;
			while (j < 4) {
				(uvs [j]) [0] = ((mesh.uv [j]) [0] <= 0 ? 0 : xTransScale);
				((Component)this).renderer.material.mainTextureOffset = new Vector2 (((1f - xTransScale) / 2f), ((((Component)this).renderer.material.mainTextureOffset).y));
				j++;
			}
			if (!(bCollider == null)) {
				bCollider.size = new Vector3 ((bCollider.size.x / xTransScale), ((bCollider.size).y), ((bCollider.size).z));
			}
		}
		
		// Same centring as the x case on the vertical axis; example: s = 2 gives offset -0.5.
		if (yTransOn) {
			((Component)this).transform.localScale = new Vector3 (((Component)this).transform.localScale.x, (((Component)this).transform.localScale.y * yTransScale), ((Component)this).transform.localScale.z);
			var k = 0;
			k = 0;
			while (k < 4) {
				(uvs [k]) [1] = ((mesh.uv [k]) [1] <= 0 ? 0 : yTransScale);
				((Component)this).renderer.material.mainTextureOffset = new Vector2 ((((Component)this).renderer.material.mainTextureOffset).x, ((1f - yTransScale) / 2f));
				k++;
			}
			if (!(bCollider == null)) {
				bCollider.size = new Vector3 (((bCollider.size).x), ((bCollider.size).y / yTransScale), ((bCollider.size).z));
			}
		}
		// Writes uvs again so the trans-scale values changed after the first assignment take
		// effect.
		mesh.uv = uvs;
	}

	/// <summary>
	/// Tiles through shared material scale instead of mesh UVs; clamping subtracts 0.05 from the
	/// computed tiling rather than setting it to 0.95.
	/// </summary>
	public virtual void scaleTileEditor ()
	{
		var delta = 0.05f;
		if (xScale) {
			((Component)this).renderer.sharedMaterial.mainTextureScale = new Vector2 ((((Component)this).transform.lossyScale.x / texScaleFactor), (((Component)this).renderer.sharedMaterial.mainTextureScale).y);
		}
		if (yScale) {
			((Component)this).renderer.sharedMaterial.mainTextureScale = new Vector2 ((((Component)this).renderer.sharedMaterial.mainTextureScale).x, (((Component)this).transform.lossyScale.y / texScaleFactor));
		}
		((Component)this).renderer.sharedMaterial.mainTextureOffset = new Vector2 ((0), (((Component)this).renderer.sharedMaterial.mainTextureOffset).y);
		((Component)this).renderer.sharedMaterial.mainTextureOffset = new Vector2 ((((Component)this).renderer.sharedMaterial.mainTextureOffset).x, (0));
		if (yClamp && yScale) {
			((Component)this).renderer.sharedMaterial.mainTextureScale = new Vector2 (((Component)this).renderer.sharedMaterial.mainTextureScale.x, (((Component)this).renderer.sharedMaterial.mainTextureScale.y - delta));
			((Component)this).renderer.sharedMaterial.mainTextureOffset = new Vector2 (((Component)this).renderer.sharedMaterial.mainTextureOffset.x, (delta / 2));
		}
		if (xClamp && xScale) {
			((Component)this).renderer.sharedMaterial.mainTextureScale = new Vector2 ((((Component)this).renderer.sharedMaterial.mainTextureScale.x - delta), (((Component)this).renderer.sharedMaterial.mainTextureScale).y);
			((Component)this).renderer.sharedMaterial.mainTextureOffset = new Vector2 ((delta / 2), (((Component)this).renderer.sharedMaterial.mainTextureOffset).y);
		}
	}

	public virtual void Main ()
	{
		initScriptData ();
	}
}
