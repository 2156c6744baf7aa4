/*
 * Chases the player in the x-y plane inside the box from leftBottom to rightTop, clamping each
 * axis after every step. With waitForPlayer it moves only while the player is inside that box
 * widened by additionalBoxSize on every side. Textures swap on x direction changes and scaleGhost
 * pulses the height; Main must supply player and playerPhysics before Start registers it for
 * reload.
 */
using UnityEngine;

public class Ghost3MoovingScript : MonoBehaviour {
	
	public bool waitForPlayer;
	public float additionalBoxSize = 1;
	public float speed = 4;
	public Vector3 leftBottom;
	public Vector3 rightTop;
	public Texture texLeft;
	public Texture texRight;
	public Vector3 lastDir;
	public bool left;
	public bool right;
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
		if (waitForPlayer) {
			// Example: rightTop.x 10 and additionalBoxSize 1 leave the ghost idle while the
			// player's x exceeds 11.
			if (player.transform.position.x > rightTop.x + additionalBoxSize)
				return ;
			if (player.transform.position.y > rightTop.y + additionalBoxSize)
				return ;
			if (player.transform.position.x < leftBottom.x - additionalBoxSize)
				return ;
			if (player.transform.position.y < leftBottom.y - additionalBoxSize)
				return ;
		}
		Vector3 dir = player.transform.position - transform.position;
		dir.z = 0;
		// Within 0.1 of the player in x and y it stays still, avoiding jitter when the normalized
		// step would overshoot.
		if (Mathf.Abs (dir.magnitude) < 0.1f)
			return ;
		dir.Normalize ();
		Vector3 ds = dir * speed * Time.deltaTime;
		transform.position += ds;
		// Clamping follows the step, so the ghost may rest on the box edge while the player is
		// outside it.
		if (transform.position.x > rightTop.x) {
			Vector3 pos = transform.position;
			pos.x = rightTop.x;
			transform.position = pos;
		}
		if (transform.position.y > rightTop.y) {
			Vector3 pos = transform.position;
			pos.y = rightTop.y;
			transform.position = pos;
		}
		if (transform.position.x < leftBottom.x) {
			Vector3 pos = transform.position;
			pos.x = leftBottom.x;
			transform.position = pos;
		}
		if (transform.position.y < leftBottom.y) {
			Vector3 pos = transform.position;
			pos.y = leftBottom.y;
			transform.position = pos;
		}
		// The texture follows the step direction before clamping.
		if (lastDir.x >= 0 && dir.x <= 0)
			renderer.material.mainTexture = texRight;
		if (lastDir.x <= 0 && dir.x >= 0)
			renderer.material.mainTexture = texLeft;
		lastDir = dir;
		scaleGhost();
	}
	
	public virtual void Awake () {
		
	}
	
	public virtual void scaleGhost () {
		float dt = Time.deltaTime * scaleSpeed;
		genScale += dt;
		float scale = startScale * (1 - genScale);
		Vector3 localScale = transform.localScale;
		localScale.y = scale;
		transform.localScale = localScale;
		// Flipping at both ends and clamping at 0 keep genScale near 0 to 0.1, so the height stays
		// within about 10 percent below startScale.
		if (genScale > maxScale || genScale < 0)
			scaleSpeed *= -1;
		if (genScale < 0)
			genScale = 0;
	}

	public virtual void Main () { player = GameObject.FindWithTag("Player");
		playerPhysics = (playerphysics)player.GetComponent ("playerphysics");
    }
}
