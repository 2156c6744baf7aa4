/*
 * Pauses time, zooms the main camera out to orthographic size 100 and spawns one clone of each
 * prefab at the player's position, then on the second Update destroys the clones, restores time
 * scale 1 and the saved camera size. Main sets player and mainCamera before calling init, which
 * reads both.
 */
using UnityEngine;

using UnityScript.Lang;

[System.Serializable]
public class PrefabPreloader : MonoBehaviour
{
	public Transform[] prefabs;
	public GameObject[] clones;
	public GameObject player;
	public Camera mainCamera;
	public float cameraSize;
	public bool inited;
	public bool loaded;
	public virtual void init ()
	{
		Time.timeScale = 0;
		cameraSize = mainCamera.orthographicSize;
		mainCamera.orthographicSize = 100;
		clones = new GameObject[(prefabs.Length)];
		var i = 0;
		i = 0;
		while (i < (prefabs.Length)) {
			var prefab = (Transform)Object.Instantiate (prefabs [i], (player.transform.position), (Quaternion.identity));
			clones [i] = prefab.gameObject;
			i++;
		}
	}

	public virtual void Update ()
	{
		if (loaded) {
			return;
		}
		// The first Update only sets inited, so the clones exist for one frame before this branch
		// destroys them and loaded stops further work.
		if (inited) {
			for (var i = 0; i < (prefabs.Length); i++) {
				Object.Destroy ((clones [i]));
			}
			loaded = true;
			Time.timeScale = (1f);
			mainCamera.orthographicSize = cameraSize;
		}
		inited = true;
	}

	public virtual void Main ()
	{
		player = GameObject.FindWithTag ("Player");
		mainCamera = (GameObject.FindWithTag ("MainCamera")).camera;
		init ();
	}
}
