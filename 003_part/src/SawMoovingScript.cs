/*
 * Moves the object back and forth along the line from its starting position toward finish at speed
 * units per second, only while useMoovingScript is set and stop is false. Awake records the start,
 * a unit direction and the path's bounding box; FixedUpdate reverses the direction whenever the
 * position leaves that box on an active axis. Start registers the object with the player's physics
 * for reload and links this component to the object's minescript, using the playerPhysics that
 * Main looks up.
 */
using UnityEngine;

[System.Serializable]
public class SawMoovingScript : MonoBehaviour
{
	public float speed = 4;
	public Vector3 start;
	public Vector3 finish;
	public bool stop = true;
	public bool useMoovingScript;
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
	public virtual void Start ()
	{
		if (!useMoovingScript) {
			return;
		}
		playerPhysics.addReloadObject (transform.gameObject);
		minescript mine = null;
		mine = (transform.gameObject.GetComponent ("minescript")) as minescript;
		mine.sawMoovingScript = (transform.gameObject.GetComponent ("SawMoovingScript")) as SawMoovingScript;
	}
	
	public virtual void FixedUpdate ()
	{
		if (!useMoovingScript) {
			return;
		}
		if (stop) {
			return;
		}
		var touch = false;
		if (vert) {
			if (transform.position.y < bot || !(transform.position.y <= top)) {
				touch = true;
			}
		}
		if (horz) {
			if (transform.position.x > right || !(transform.position.x >= left)) {
				touch = true;
			}
		}
		if (touch) {
			dir *= -1f;
		}
		ds = dir * speed * Time.deltaTime;
		if (!horz) {
			ds.x = 0;
		}
		if (!vert) {
			ds.y = 0;
		}
		transform.position = transform.position + (ds);
	}

	public virtual void Awake ()
	{
		start = (transform.position);
		dir = finish - start;
		dir.Normalize ();
		top = (finish.y);
		bot = (start.y);
		if (!(finish.y >= start.y)) {
			top = (start.y);
			bot = (finish.y);
		}
		left = (start.x);
		right = (finish.x);
		if (!(start.x <= finish.x)) {
			left = (finish.x);
			right = (start.x);
		}
		// An axis whose extent is under 0.2 is switched off: start (0,0) and finish (5,0.1) leaves
		// only horizontal movement, and FixedUpdate zeroes ds.y on each step.
		if (!(Mathf.Abs ((float)(start.x - finish.x)) >= 0.2f)) {
			horz = false;
		}
		if (!(Mathf.Abs ((float)(start.y - finish.y)) >= 0.2f)) {
			vert = false;
		}
	}

	public virtual void Main ()
	{
		player = GameObject.FindWithTag ("Player");
		playerPhysics = (player.GetComponent ("playerphysics")) as playerphysics;
	}
}
