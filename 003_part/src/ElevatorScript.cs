/*
 * Moves a platform back and forth between its Awake position and finish, carrying the player
 * whenever playerphysics reports it as the active object. Awake derives a unit direction and a
 * bounding box, and FixedUpdate reverses dir whenever the platform leaves the box. With
 * startAfterTouch it waits for the player to step on, and unless dontStopAftertouch is set it
 * halts again at the next bound.
 */
using UnityEngine;

public class ElevatorScript :  MonoBehaviour {
	
	public float speed = 4;
	public Vector3 start;
	public Vector3 finish;
	public bool startAfterTouch; 
	public bool dontStopAftertouch;
	public Vector3 ds = Vector3.zero;
	public Vector3 dir;
	public float top;
	public float bot;
	public float left;
	public float right;
	public bool horz = true;
	public bool vert = true;
	public bool stop = true;
	public bool waitReEnter = true;
	public playerphysics playerPhysics;
	public GameObject player;
	
	// Use this for initialization
	public virtual void Start () {
		// Registers with playerphysics; reload then restores position, stop, waitReEnter and dir
		// from the given copy.
		playerPhysics.addReloadObject (gameObject);
		wallscript wall = null;
		wall = (wallscript)gameObject.GetComponent ("wallscript");
		wall.isElevator = true;
		wall.elevatorscript = (ElevatorScript)gameObject.GetComponent ("ElevatorScript");
	}
	
	public virtual void reload (GameObject etalon) {
		transform.position = etalon.transform.position;
		ElevatorScript e = null;
		e = (ElevatorScript)etalon.GetComponent ("ElevatorScript");
		stop = e.stop;
		waitReEnter = e.waitReEnter;
		dir = e.dir;
	}

	public virtual void FixedUpdate () {
		
		if (startAfterTouch && stop) {
			if (playerPhysics.getActiveObject () == transform.gameObject)
				if (!waitReEnter || dontStopAftertouch)
					stop = false;
			// Leaving the platform clears waitReEnter, so the next touch starts it.
			if (playerPhysics.getActiveObject () != transform.gameObject)
				waitReEnter = false;
		}
		if (startAfterTouch && stop)
			return ;
		
		bool pastBound = false;
		if (vert)
			if (transform.position.y < bot || transform.position.y > top)
				pastBound = true;
		if (horz)
			if (transform.position.x > right || transform.position.x < left)
				pastBound = true;
		if (pastBound) {
			// The step below already runs with the flipped dir and moves back inside the box, so
			// the same bound is not hit again next frame.
			dir *= -1;
			if (startAfterTouch && !stop) {
				if (!dontStopAftertouch)
					stop = true;
				if (!dontStopAftertouch)
					waitReEnter = true;
			}
		}
		
		ds = dir * speed * Time.deltaTime;
		if (!horz)
			ds.x = 0;
		if (!vert)
			ds.y = 0;
		transform.position += ds;
		if (playerPhysics.getActiveObject () == gameObject)
			player.transform.position += ds;
	}
	public virtual void Awake () {
		start = transform.position;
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
		// Example: start (0,0) and finish (0,10) give dir (0,1), and the x axis is disabled.
		if (Mathf.Abs (start.x - finish.x) < 0.2f)
			horz = false;
		if (Mathf.Abs (start.y - finish.y) < 0.2f)
			vert = false;
	}

	public virtual void Main () { player = GameObject.FindWithTag("Player");
		playerPhysics = (playerphysics)player.GetComponent ("playerphysics");
	}
}
