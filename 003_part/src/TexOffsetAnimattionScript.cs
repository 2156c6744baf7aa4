/*
 * Scrolls the main texture of the shared material by speed per second, wrapping each offset
 * component back into the range -1 to 1. With psBar it also sets the horizontal tiling to the
 * object's x scale divided by 10.45. Because the material is shared, every renderer using it
 * changes too.
 */
using UnityEngine;

[System.Serializable]
public class TexOffsetAnimattionScript : MonoBehaviour
{
	public Vector3 speed = new Vector3 (1f, 0, 0);
	public bool psBar;
	Vector3 offset = Vector3.zero;
	public virtual void Start ()
	{
	}

	public virtual void Update ()
	{
		var shift = Time.deltaTime * speed;
		offset += shift;
		if (!(offset.x <= 1f)) {
			offset.x = offset.x - 1f;
		}
		if (!(offset.x >= -1f)) {
			offset.x = offset.x + 1f;
		}
		if (!(offset.y <= 1f)) {
			offset.y = offset.y - 1f;
		}
		if (!(offset.y >= -1f)) {
			offset.y = offset.y + 1f;
		}
		renderer.sharedMaterial.SetTextureOffset ("_MainTex", new Vector2 (offset.x, offset.y));
		if (psBar) {
			renderer.sharedMaterial.SetTextureScale ("_MainTex", new Vector2 (transform.localScale.x / 10.45f, 1f));
		}
	}

	public virtual void Main ()
	{
	}
}
