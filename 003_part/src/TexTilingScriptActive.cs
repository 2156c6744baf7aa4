/*
 * Tiles a texture across a mesh so the number of repeats follows the object's world scale. Each
 * frame, Update calls scaleMaterial. It rewrites the first four UVs from lossyScale divided by
 * texScaleFactor, resets the material offset and tiling, and can inset the texture by a small
 * margin on clamped axes. The trans options multiply the transform's local scale and divide the
 * box collider's size. This happens once, guarded by transScaled, and the UVs and offset are then
 * set for the stretched axis. scaleTileEditor does a similar job through the shared material's
 * tiling instead of the UVs.
 */
using UnityEngine;

[System.Serializable]
public class TexTilingScriptActive : MonoBehaviour
{
	/// <summary>
	/// Divides the world scale to get the repeat count. With lossyScale.x 4 and this set to 2, the
	/// far U coordinate becomes 2, so the texture repeats twice across; 0 makes the division
	/// infinite.
	/// </summary>
	public float texScaleFactor = 1.0f;
	public bool xScale = true;
	public bool yScale = true;
	/// <summary>
	/// Each clamp flag takes effect only together with the matching scale flag.
	/// </summary>
	public bool yClamp = false;
	public bool xClamp = false;
	public bool xTransOn = false;
	public bool yTransOn = false;
	public float xTransScale = 1.0f;
	public float yTransScale = 1.0f;
	// The trans scales stretch the object and its collider once, on the first call.
	public bool transScaled = false;
	public virtual void  Update()
	{
		scaleMaterial();
	}
	
	public virtual void  scaleMaterial()
	{
		// Total inset for a clamped axis: the tiling becomes 0.95 and the offset 0.025, so half
		// the margin is trimmed from each edge.
		float offset = 0.05f;
		MeshFilter mFilter = (MeshFilter)GetComponent(typeof(MeshFilter));
		Mesh mesh = mFilter.mesh;
		Vector3[] vertices = mesh.vertices;
		Vector2[] uvs = new Vector2[vertices.Length];
		
		// Only the first four vertices are rewritten, so the mesh needs at least four; UVs of any
		// further vertices stay zero. A source UV at or below zero stays 0 and a positive one
		// becomes the repeat count, so each corner keeps its original edge.
		for (int i = 0; i < 4; i++)
		{
			if (xScale)
				uvs[i].x = (mesh.uv[i].x <= 0) ? 0 : (transform.lossyScale.x / texScaleFactor);
			else
				uvs[i].x = (mesh.uv[i].x <= 0) ? 0 : (1 / texScaleFactor);
			if (yScale)
				uvs[i].y = (mesh.uv[i].y <= 0) ? 0 : (transform.lossyScale.y / texScaleFactor);
			else
				uvs[i].y = (mesh.uv[i].y <= 0) ? 0 : (1 / texScaleFactor);
		}

		mesh.uv = uvs;
		// Offsets are zeroed and the shared tiling reset to 1 before the clamp branches, so an
		// axis without clamping returns to plain tiling every frame.
		renderer.material.mainTextureOffset = new Vector2(0, renderer.material.mainTextureOffset.y);
		renderer.material.mainTextureOffset = new Vector2(renderer.material.mainTextureOffset.x, 0);
		renderer.sharedMaterial.mainTextureScale = new Vector2(1, renderer.sharedMaterial.mainTextureScale.y);
		renderer.sharedMaterial.mainTextureScale = new Vector2(renderer.sharedMaterial.mainTextureScale.x, 1);
		
		if (yClamp && yScale)
		{
			renderer.material.mainTextureScale = new Vector2(renderer.material.mainTextureScale.x, 1 - offset);
			renderer.material.mainTextureOffset = new Vector2(renderer.material.mainTextureOffset.x, offset / 2);
		}
		
		
		if (xClamp && xScale)
		{
			renderer.sharedMaterial.mainTextureScale = new Vector2(1 - offset, renderer.sharedMaterial.mainTextureScale.y);
			renderer.sharedMaterial.mainTextureOffset = new Vector2(offset / 2, renderer.sharedMaterial.mainTextureOffset.y);
		}

		BoxCollider bCollider = (BoxCollider)transform.gameObject.GetComponent("BoxCollider");
		// The collider size is divided by the same factor the transform is multiplied by, so the
		// collider's world size stays as before the stretch.
		if (xTransOn)
		{
			if (!transScaled)
				transform.localScale = new Vector3(transform.localScale.x * xTransScale, transform.localScale.y, transform.localScale.z);
			for (int i = 0; i < 4; i++)
			{
				uvs[i].x = (mesh.uv[i].x <= 0) ? 0 : xTransScale;
				// Offset (1 - factor) / 2 centres the stretched range: with factor 2 the offset is
				// -0.5, so U runs from -0.5 to 1.5.
				renderer.material.mainTextureOffset = new Vector2((1.0f - xTransScale) / 2.0f, renderer.material.mainTextureOffset.y);
			}
			if (bCollider != null && !transScaled)
				bCollider.size = new Vector3(bCollider.size.x / xTransScale, bCollider.size.y, bCollider.size.z);
		}
		if (yTransOn)
		{
			if (!transScaled)
				transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y * yTransScale, transform.localScale.z);
			for (int i = 0; i < 4; i++)
			{
				uvs[i].y = (mesh.uv[i].y <= 0) ? 0 : yTransScale;
				renderer.material.mainTextureOffset = new Vector2(renderer.material.mainTextureOffset.x, (1.0f - yTransScale) / 2.0f);
			}
			if (bCollider != null && !transScaled)
				bCollider.size = new Vector3(bCollider.size.x, bCollider.size.y / yTransScale, bCollider.size.z);
		}
		// Set after both axes, so the x and y stretches share the same first-call check.
		transScaled = true;

		// Writes the UVs again so the values from the trans loops reach the mesh.
		mesh.uv = uvs;
	}
	
	/// <summary>
	/// Works on the shared material's tiling rather than on UVs, so every object using that
	/// material sees the change. Clamping here subtracts the margin from the computed repeat count,
	/// so 4 becomes 3.95.
	/// </summary>
	public virtual void  scaleTileEditor()
	{
		float offset = 0.05f;
		if (xScale)
			renderer.sharedMaterial.mainTextureScale = new Vector2(transform.lossyScale.x / texScaleFactor, renderer.sharedMaterial.mainTextureScale.y);
		if (yScale)
			renderer.sharedMaterial.mainTextureScale = new Vector2(renderer.sharedMaterial.mainTextureScale.x, transform.lossyScale.y / texScaleFactor);
			
		renderer.sharedMaterial.mainTextureOffset = new Vector2(0, renderer.sharedMaterial.mainTextureOffset.y);
		renderer.sharedMaterial.mainTextureOffset = new Vector2(renderer.sharedMaterial.mainTextureOffset.x, 0);
		if (yClamp && yScale)
		{
			renderer.sharedMaterial.mainTextureScale = new Vector2(renderer.sharedMaterial.mainTextureScale.x, renderer.sharedMaterial.mainTextureScale.y - offset);
			renderer.sharedMaterial.mainTextureOffset = new Vector2(renderer.sharedMaterial.mainTextureOffset.x, offset / 2);
		}
		if (xClamp && xScale)
		{
			renderer.sharedMaterial.mainTextureScale = new Vector2(renderer.sharedMaterial.mainTextureScale.x - offset, renderer.sharedMaterial.mainTextureScale.y);
			renderer.sharedMaterial.mainTextureOffset = new Vector2(offset / 2, renderer.sharedMaterial.mainTextureOffset.y);
		}
	}
	
	public virtual void  Main()
	{
			scaleMaterial();
	}
}
