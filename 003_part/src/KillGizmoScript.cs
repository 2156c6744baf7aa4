/*
 * On Start, launches the player's die coroutine on its playerphysics component, so it keeps
 * running after this object destroys itself.
 */
using UnityEngine;

public class KillGizmoScript : MonoBehaviour {
	public playerphysics ph;
	public GameObject player;
	// Use this for initialization
	public virtual void Start () {
		player = GameObject.FindWithTag("Player");
		ph = (playerphysics)player.GetComponent ("playerphysics");
		ph.StartCoroutine (ph.die());
		Destroy (transform.gameObject);
	}

	public virtual void Main () {
    }
}
