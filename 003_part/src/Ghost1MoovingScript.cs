/*
 * Patrols a ghost horizontally between its Awake position and finish, reversing when it leaves
 * that span, swapping textures when its direction changes and pulsing its height. Start registers
 * it for reload with playerphysics and flags its minescript as a ghost, and Main must first supply
 * player and playerPhysics.
 */
using UnityEngine;

public class Ghost1MoovingScript : MonoBehaviour {
	
	public float speed = 4;
	public Vector3 start;
	public Vector3 finish;
	public Texture texLeft;
	public Texture texRight;
	public Vector3 lastDir;
	public Vector3 ds = Vector3.zero;
	public Vector3 dir;
	public float top;
	public float bot;
	public float left;
	public float right;
	public bool horz = true;
	public bool vert = true;
	public bool waitReEnter = true;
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
		
		bool pastBound = false;
		if (vert)
			if (transform.position.y < bot || transform.position.y > top)
				pastBound = true;
		if (horz)
			if (transform.position.x > right || transform.position.x < left)
				pastBound = true;
		if (pastBound) 
			dir *= -1;
		ds = dir * speed * Time.deltaTime;
		if (!horz)
			ds.x = 0;
		if (!vert)
			ds.y = 0;
		transform.position += ds;
		// texRight is applied when the x direction turns non-positive and texLeft when it turns
		// non-negative; at zero texLeft wins.
		if (lastDir.x >= 0 && dir.x <= 0)
			renderer.material.mainTexture = texRight;
		if (lastDir.x <= 0 && dir.x >= 0)
			renderer.material.mainTexture = texLeft;
		lastDir = dir;
		scaleGhost();
	}
	public virtual void Awake () {
		start = transform.position;
		// finish.y is forced to start.y, so vert always ends false and motion stays horizontal.
		finish.y = start.y;
		dir = finish - start;
		dir.Normalize ();
		top = finish.y;
		bot = start.y;
		if (finish.y < start.y)  {
			top = start.y;
			bot = finish.y;
		}
		left = start.x;
		right = finish.x;
		if (start.x > finish.x)  {
			left = finish.x;
			right = start.x;
		}
		if (Mathf.Abs (start.x - finish.x) < 0.2f)
			horz = false;
		if (Mathf.Abs (start.y - finish.y) < 0.2f)
			vert = false;
	}
	
	public virtual void scaleGhost () {
		float dt = Time.deltaTime * scaleSpeed;
		genScale += dt;
		// Height moves between startScale and 0.9 startScale: genScale rises by 0.15 per second to
		// just over 0.1, then falls back to 0, about 0.67 seconds each way.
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
