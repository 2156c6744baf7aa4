/*
 * Gravity field that takes over the player's motion while the player is inside its collider.
 * Trigger enter, or trigger stay while the player has no active object, makes it playerphysics'
 * active object, and initScriptData runs a raycast contact check once. calculatePlayerPhysics adds
 * either a fixed manualA or a pull of strength 150 along the object's z rotation, plus half the
 * player's own gravity. It then caps the speed at 35, moves the player, and releases the player on
 * leaving the bounds. A lever toggles on, which moves the field between its placed depth and
 * camera z minus 100. Main must run before Update, which reads player.
 */
using UnityEngine;
[System.Serializable]
public class gravityscript : MonoBehaviour
{
	public bool on = true;
	public bool useManualA = false;
	public Vector3 manualA;
	//link to player's objects
	public playerphysics playerPhysics;
	public GameObject player;
	public Vector3 lastContactNormal;
	public float texOffset;
	public float texSpeed =2;
	public int init = 1;
	public Vector3 initPos;
	public SoundBox soundBox = null;
	/// <summary>
	/// Per-instance time of the last capture sound; Update uses it to decide when to stop the sound
	/// after the player is outside.
	/// </summary>
	public float lastPlayTime=0;

	// play new sound or sound on track
	public virtual void Play() { Play(0); }
	public virtual void Play(int track)
	{
		if(soundBox!=null) soundBox.Play(track);
	}
	public virtual void Stop()
	{
		if(soundBox!=null) soundBox.Stop();
	}

	public virtual void Awake()
	{
		// The placed position is saved before the move to camera z minus 100, so Update can
		// restore the depth while on is true.
		initPos = this.transform.position;
		float z = Camera.main.transform.position.z - 100;
		Vector3 pos = this.transform.position;
		pos.z = z;
		this.transform.position = pos;
	}
	public virtual void reload(GameObject etalon)
	{
		gravityscript gs = (gravityscript)etalon.GetComponent("gravityscript");
		this.on = gs.on;
	}

	public virtual void leverScenario(bool value)
	{
		on = !on;
	}
	public virtual void Update()
	{
		float z;
		
		if(on)
		{
			z = initPos.z;
			Vector3 pos = this.transform.position;
			pos.z = z;
			this.transform.position = pos;
		}	
		else
		{
			z = Camera.main.transform.position.z - 100;
			Vector3 pos = this.transform.position;
			pos.z = z;
			this.transform.position = pos;

		}
		// Runs every frame, whether or not the player is captured, so once the player is outside
		// the sound is stopped as soon as more than a second has passed since the last capture
		// sound.
		if(!this.collider.bounds.Contains(player.transform.position))
		{
			if(Time.time-lastPlayTime>1)
				Stop();	
		}	
	}

	public virtual void calculatePlayerPhysics()
	{
		if(useManualA)
		{
			manualPhysics();
			// This manual branch releases the player without calling Stop; the sound is left to
			// Update's one-second check.
			if(!this.collider.bounds.Contains(player.transform.position))
				playerPhysics.setActiveObject(null);
			else
			{
				//CalculatePhysics in player
			}
		}
		else
		{
			float g = 150;
			float dt = Time.deltaTime;
			// Example: a z rotation of 0 gives (150,0,0), a pull along +x; 90 degrees gives about
			// (0.12,150,0), because the angle uses 3.14 rather than pi.
			Vector3 fall = new Vector3(g*Mathf.Cos(getGravityAngle()), g*Mathf.Sin(getGravityAngle()), 0);
			// Half of the player's own gravity still applies on top of the field.
			fall += playerPhysics.getPlayerG()/2;
			Vector3 dV = fall*dt;
			playerPhysics.setPlayerV(playerPhysics.getPlayerV()+dV);
			float maxV = 35;
			// Example: a velocity of (30,30,0) has a magnitude of about 42.4 and is rescaled to
			// about (24.75,24.75,0).
			if(playerPhysics.getPlayerV().magnitude>maxV)
			{
				Vector3 rV = playerPhysics.getPlayerV();
				rV.Normalize();
				rV *= maxV;
				playerPhysics.setPlayerV(rV);
			}
			
			Vector3 dS = playerPhysics.getPlayerV()*dt;
			player.transform.position = player.transform.position + dS;
			if(!this.collider.bounds.Contains(player.transform.position))
			{
				Stop();	
				playerPhysics.setActiveObject(null);
			}
		}
	}

	public virtual void manualPhysics()
	{
			// Only manualA and half the player's gravity drive the motion.
			float dt = Time.deltaTime;
			Vector3 fall = manualA;
			fall += playerPhysics.getPlayerG()/2;
			Vector3 dV = fall*dt;
			playerPhysics.setPlayerV(playerPhysics.getPlayerV()+dV);
			float maxV = 35;
			if(playerPhysics.getPlayerV().magnitude>maxV)
			{
				Vector3 rV = playerPhysics.getPlayerV();
				rV.Normalize();
				rV *= maxV;
				playerPhysics.setPlayerV(rV);
			}

			Vector3 dS = playerPhysics.getPlayerV()*dt;
			player.transform.position = player.transform.position + dS;
	}

	public virtual float getGravityAngle()
	{
		// Converts localEulerAngles.z, in degrees from 0 to 360, to radians using 3.14 as pi.
		return this.transform.localEulerAngles.z*((float)3.14)/180;
	}
	public virtual void shoot(Vector3 dir)
	{
		float v0 = 25;
		float s = v0;
		dir.Normalize();
		// Adds the launch to the current velocity instead of replacing it, so the field's motion
		// carries over into the shot.
		playerPhysics.setPlayerV(playerPhysics.getPlayerV()+s*dir);
		Play(0);
	}

	public virtual void OnTriggerEnter (Collider other) {
		if(other.gameObject.tag != "Player") return;
		onPlayerCollision(Vector3.zero, 0);
	}
	public virtual void OnTriggerStay (Collider other) {
		if(other.gameObject.tag != "Player") return;
		if(playerPhysics.getActiveObject() == null)
			onPlayerCollision(Vector3.zero, 0);
	}
	public virtual void OnTriggerExit (Collider other) {
		if(other.gameObject.tag != "Player") return;
		if(this.gameObject == playerPhysics.getActiveObject())
			playerPhysics.setActiveObject(null);
	}
	public virtual void collidePlayer()
	{
		RaycastHit hit = new RaycastHit();
		int initLayer = this.gameObject.layer;
		int layerMask = 1<<9;
		// The object is put on layer 9 only for the casts so the masked rays can hit it: the first
		// ray goes toward this object's centre, the second along the player's velocity, each
		// reaching 0.5 beyond the distance to the centre.
		this.gameObject.layer = 9;
		if( 	!Physics.Raycast(player.transform.position, 
					this.transform.position - player.transform.position, 
					out hit, 
					(this.transform.position - player.transform.position).magnitude + (float)0.5, 
					layerMask) )
			if( 	!Physics.Raycast(player.transform.position, 
						playerPhysics.getPlayerV(), 
						out hit, 
						(this.transform.position - player.transform.position).magnitude + (float)0.5, 
						layerMask ) )
			{
				this.gameObject.layer = initLayer;
				return;
			}
		this.gameObject.layer = initLayer;
		// Only a hit on this object counts, not a hit on another object on layer 9.
		if(hit.collider.gameObject != this.gameObject) return; 
		//On collision check if object in contact
		if(hit.normal == Vector3.zero)
			playerPhysics.setActiveObject(null);
		else
			{
				// initScriptData calls this while init is 1, so the startup check does not claim
				// the player.
				if(init==1) return;
				onPlayerCollision(hit.normal, hit.distance);
			}
	}


	public virtual void onPlayerCollision(Vector3 normal, float distance)
	{
		if(playerPhysics.getActiveObject()!=null) return;
		playerPhysics.setActiveObject(this.gameObject);
		// Three-second cooldown per instance; e.g. with a sound at t=4, a capture at t=6 is silent
		// and one at t=8 plays.
		if(Time.time - lastPlayTime > 3 || lastPlayTime == 0)
		{
			Play(1);
			lastPlayTime = Time.time;
		}

	}
	public virtual void initScriptData()
	{
		activeobjectinterface ao =  (activeobjectinterface)this.GetComponent("activeobjectinterface");
		ao.setActiveObjectId(6);
		ao.setShootType(3);
		collidePlayer();
		init = 0;
	}
	public virtual void Main()
	{
		player = GameObject.FindWithTag("Player");
		playerPhysics =  (playerphysics) player.GetComponent("playerphysics");
		// initScriptData runs before soundBox is fetched; its contact check cannot reach Play
		// because init is still 1.
		initScriptData();
		soundBox = (SoundBox)this.gameObject.GetComponent("SoundBox");
	
	}
		
}
