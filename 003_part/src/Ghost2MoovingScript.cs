/*
 * Drives a ghost along x toward the player, clamped between start and finish, swapping textures on
 * direction changes and pulsing its height through scaleGhost. Awake takes the current position
 * when start is zero and sets left or right by the side finish lies on. Start registers it for
 * reload and flags its minescript as a ghost, using the player references set in Main.
 */
using UnityEngine;

public class Ghost2MoovingScript : MonoBehaviour {
	
	public float speed = 4;
	public Vector3 start;
	public Vector3 finish;
	public Texture texLeft;
	public Texture texRight;
	public bool left;
	public bool right;
	public Vector3 lastDir;
	public playerphysics playerPhysics;
	public GameObject player;
	
	private float maxScale = 0.1f;
	private float scaleSpeed = 0.15f;
	private float startScale;
	private float genScale;
	// Use this for initialization
	public virtual void Start () {
		playerPhysics.addReloadObject (gameObject);
		minescript mine = null;
		mine = (minescript)gameObject.GetComponent ("minescript");
		mine.isGhost = true;
		startScale = transform.lossyScale.y;
	}
	
	public virtual void FixedUpdate () {
		
		Vector3 dir = player.transform.position - transform.position;
		// Within 0.05 in x it halts, which keeps it from stepping past the player each frame.
		if (Mathf.Abs (dir.x) < 0.05f)
			return ;
		dir.Normalize ();
		// Zeroing y and z and renormalizing leaves a unit step of +1 or -1 in x.
		dir.y = 0;
		dir.z = 0;
		dir.Normalize ();
		if (lastDir.x >= 0 && dir.x <= 0)
			renderer.material.mainTexture = texRight;
		if (lastDir.x <= 0 && dir.x >= 0)
			renderer.material.mainTexture = texLeft;
		lastDir = dir;
		Vector3 ds = dir * speed * Time.deltaTime;
		transform.position += ds;
		// When finish.x equals start.x neither flag is set and no clamp applies.
		if (right) {
			if (transform.position.x > finish.x) {
				Vector3 pos = transform.position;
				pos.x = finish.x;
				transform.position = pos;
			}
			if (transform.position.x < start.x) {
				Vector3 pos = transform.position;
				pos.x = start.x;
				transform.position = pos;
			}
		}
		if (left) {
			// Moving left, finish.x is the lower bound and start.x the upper.
			if (transform.position.x < finish.x) {
				Vector3 pos = transform.position;
				pos.x = finish.x;
				transform.position = pos;
			}
			if (transform.position.x > start.x) {
				Vector3 pos = transform.position;
				pos.x = start.x;
				transform.position = pos;
			}
		}
		scaleGhost();
	}
	public virtual void Awake () {
		if (start == Vector3.zero)
			start = transform.position;
		if (finish.x < start.x)
			left = true;
		if (finish.x > start.x)
			right = true;
	}
	
	public virtual void scaleGhost () {
		float dt = Time.deltaTime * scaleSpeed;
		genScale += dt;
		float scale = startScale * (1 - genScale);
		Vector3 localScale = transform.localScale;
		localScale.y = scale;
		transform.localScale = localScale;
		if (genScale > maxScale || genScale < 0)
			scaleSpeed *= -1;
		if (genScale < 0)
			genScale = 0;
	}

	public virtual void Main () { player = GameObject.FindWithTag("Player");
		playerPhysics = (playerphysics)player.GetComponent ("playerphysics");
    }
}
