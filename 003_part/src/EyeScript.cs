/*
 * Holds the object radius units from its base position toward the player: each FixedUpdate removes
 * last frame's offset, recomputes the direction from the base, and adds it back.
 */
using UnityEngine;

public class EyeScript : MonoBehaviour {
	
	public float radius = 1;
	
	public GameObject player;
	public Vector3 pos = Vector3.zero;
	public Vector3 dPos = Vector3.zero;
	
	public virtual void FixedUpdate () {
		transform.position -= dPos;
		computeDPos ();
		transform.position += dPos;
	}
	
	public virtual Vector3 computeDPos () {
		dPos = player.transform.position - transform.position;
		dPos.Normalize ();
		dPos *= radius;
		return dPos;
	}

	public virtual void Main () { player = GameObject.FindWithTag("Player");
		pos = player.transform.position;
    }
}
