/*
 * Moves a bubble toward finish, captures the player on contact and launches them when shot. Main
 * finds the player, its playerphysics and this object's SoundBox, then calls initScriptData.
 * initScriptData takes start from the current position, derives a unit direction and clears horz
 * or vert for axes with under 0.2 units of travel. FixedUpdate moves the bubble each step and
 * blows it within 0.2 of finish. blow releases the player if they are held, pushes the bubble to z
 * = -1000 and destroys it 0.2 seconds later.
 */
using UnityEngine;

[System.Serializable]
public class bubblescript : MonoBehaviour {

	public float speed = 4;
	public float shootV = 30;
	public Vector3 start;
	public Vector3 finish;
	public Vector3 dir;
	public bool horz = true;
	public bool vert = true;
	public playerphysics playerPhysics;
	public GameObject player;
	public bool blowed = false;
	public SoundBox soundBox;
	public int init = 1;

	public virtual void Play (){
		Play(0);
	}

	public virtual void Play (int track){
		// Sound plays only when gameStateStore.isSound() returns true.
		if(!gameStateStore.isSound()) return;
		if(soundBox != null) soundBox.Play(track);
	}

	public virtual void Stop (){
		if(soundBox != null) soundBox.Stop();
	}

	public virtual void FixedUpdate (){
		// Time.deltaTime inside FixedUpdate is the fixed step. dir (1,0,0), speed 4 and a step of
		// 0.02 move the bubble 0.08 per call.
		Vector3 movVector = dir * speed * Time.deltaTime;
		// Zeroing a locked axis keeps the bubble on its line even when dir has a small component
		// on that axis.
		if(!horz) movVector.x = 0;
		if(!vert) movVector.y = 0;
		transform.position += movVector;
		
		if((transform.position - finish).magnitude < 0.2f) this.blow();
	}

	public virtual void blow (){
		blowed = true;
		// The player is released before the bubble disappears, so they are not left attached to an
		// object being destroyed.
		if(playerPhysics.getActiveObject() == transform.gameObject) playerPhysics.setActiveObject(null);
		// Moving the bubble to z = -1000 takes it away at once, while Destroy removes it only 0.2
		// seconds later.
		var s = transform.position; s.z = -1000; transform.position = s;
		Destroy(transform.gameObject, 0.2f);
	}

	public virtual void calculatePlayerPhysics (){
		player.transform.position = transform.position;
	}

	/// <summary>
	/// Sets the player's velocity to shootV along the normalised direction. With shootV 30 and
	/// (3,4,0), the velocity is (18,24,0). It then plays track 1 and blows the bubble.
	/// </summary>
	public virtual void shoot ( Vector3 shootDir  ){
		var sV = shootV;
		shootDir.Normalize();
		playerPhysics.setPlayerV(sV * shootDir);
		Play(1);
		blow();
	}

	public virtual void OnTriggerEnter ( Collider other  ){
		if(other.gameObject.tag != "Player") return;
		
		this.collidePlayer();
	}

	public virtual void OnTriggerStay ( Collider other  ){
		if(other.gameObject.tag != "Player") return;
		
		this.collidePlayer();
	}

	public virtual void collidePlayer (){
		if(player == null) return;
		var hit = new RaycastHit();
		// The bubble is moved to layer 9 and the casts use mask 1<<9, so only layer-9 colliders
		// can be hit. The original layer is restored on both paths.
		var last_layer = gameObject.layer;
		var layerMask = 1<<9;
		gameObject.layer = 9;
		
		// Four rays are tried in order: from the player's position and from its previous position,
		// each along the direction to the bubble and along the player's velocity. The rays from
		// the previous position reach 20 times the distance plus 0.5. Short-circuiting leaves hit
		// holding the first cast that succeeded.
		if(Physics.Raycast(player.transform.position, ( transform.position - player.transform.position), out hit, ( transform.position - player.transform.position).magnitude + 0.5f, layerMask)
		||Physics.Raycast(player.transform.position, playerPhysics.getPlayerV(), out hit, ( transform.position - player.transform.position).magnitude + 0.5f, layerMask)
		||Physics.Raycast(playerPhysics.getPrevPos(), ( transform.position - player.transform.position), out hit, 20 * ( transform.position - player.transform.position).magnitude + 0.5f, layerMask)
		||Physics.Raycast(playerPhysics.getPrevPos(), playerPhysics.getPlayerV(), out hit, 20 * ( transform.position - player.transform.position).magnitude + 0.5f, layerMask)
		){}else{
			gameObject.layer = last_layer;
			return;
		}
		gameObject.layer = last_layer;
		
		// A hit on any other layer-9 object is ignored.
		if(hit.collider.gameObject != this.gameObject) return;
		
		// A zero normal releases the player instead of capturing them.
		if(hit.normal == Vector3.zero) playerPhysics.setActiveObject(null);
		else{
			// A positive dot product means the player's velocity points along the surface normal,
			// away from the bubble, so there is no capture.
			if(Vector3.Dot(hit.normal, playerPhysics.getPlayerV()) > 0) return;
			// init stays 1 until initScriptData finishes, so the collidePlayer call made inside it
			// cannot capture.
			if(this.init == 1) return;
			this.onPlayerCollision(hit.normal, hit.distance);
		}
	}

	public virtual void onPlayerCollision ( Vector3 normal, float distance  ){
		// A bubble that has blown never captures the player.
		if(blowed) return;
		// Capture makes the bubble the player's active object and stops the player.
		playerPhysics.setActiveObject(transform.gameObject);
		playerPhysics.setPlayerV(Vector3.zero);
		
		this.Play();
		
	}

	public virtual void initScriptData (){
		activeobjectinterface actobj = (activeobjectinterface)GetComponent("activeobjectinterface");
		
		actobj.setActiveObjectId(17);
		actobj.setShootType(3);

		this.collidePlayer();
		init = 0;
		// start is taken from the current position, replacing any start value assigned before this
		// call.
		start = transform.position;
		dir = finish - start;
		dir.Normalize();
		// Start (0,0) and finish (0.1,5) differ by under 0.2 in x, so horz becomes false and the
		// bubble moves only vertically.
		if(Mathf.Abs(start.x - finish.x) < 0.2f) horz = false;
		if(Mathf.Abs(start.y - finish.y) < 0.2f) vert = false;
	}

	public virtual void Main (){
		
		player = GameObject.FindWithTag("Player");
		
		playerPhysics = (playerphysics)player.GetComponent("playerphysics");
		soundBox = (SoundBox)gameObject.GetComponent("SoundBox");
		
		this.initScriptData();
		
	}

}
