/*
 * On Start, spawns one instance each of the two saw animator prefabs at the origin with no
 * rotation.
 */
using UnityEngine;

public class MainCameraPreProcess : MonoBehaviour {

	public Transform sawAnimatorPrefab;
	public Transform saw2AnimatorPrefab;

	// Use this for initialization
	public virtual void Start () {
		Instantiate (sawAnimatorPrefab, Vector3.zero, Quaternion.identity);
		Instantiate (saw2AnimatorPrefab, Vector3.zero, Quaternion.identity);
	}

	public virtual void Main () {
    }
}
