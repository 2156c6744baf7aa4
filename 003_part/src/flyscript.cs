/*
 * Zone that captures the player and moves it under its own constant downward pull until the player
 * leaves the collider's bounds or is shot out. Entering the trigger, or staying in it while the
 * player has no active object, makes this object playerphysics' active object.
 * calculatePlayerPhysics then integrates velocity and position on each call, and shoot relaunches
 * the player. initScriptData registers id 5 and shoot type 3 with activeobjectinterface and runs a
 * raycast contact check while init is still 1. Main must run first to fetch the player components
 * and the default clips.
 */
using UnityEngine;
[System.Serializable]
public class flyscript : MonoBehaviour
{
	//link to player's objects
	public playerphysics playerPhysics;
	public GameObject player;
	public playeraudio playerAudio;
	public Vector3 lastContactNormal;

	/// <summary>
	/// Static, so the 7-second sound cooldown in onPlayerCollision is shared by every flyscript
	/// instance; 0 means no instance has played yet.
	/// </summary>
	static public float lastPlayTime;

	public AudioClip[] defaultClips;
	public SoundBox soundBox = null;
	public int init = 1;

	// play new sound or sound on track
	public virtual void Play() { Play(0); }
	public virtual void Play(int track)
	{
		if(!gameStateStore.isSound()) return;
		// Makes sure an AudioSource exists for the defaultClips fallback, which is used when no
		// SoundBox is attached.
		if(this.audio==null) this.gameObject.AddComponent("AudioSource");
		if(soundBox!=null) soundBox.Play(track);
		else if(defaultClips!=null && track < defaultClips.Length)
		{
			this.audio.clip = defaultClips[track];
			this.audio.Play();
		}
	}
	public virtual void Stop()
	{
		// no any sounds on this player target
		if(this.audio==null) return;
		if(soundBox!=null) soundBox.Stop();
		else this.audio.Stop();
	}


	public virtual void calculatePlayerPhysics()
	{
		float dt = Time.deltaTime;
		// Example: at dt 0.02 the y velocity drops by 0.6 per call, and the position then moves by
		// the updated velocity times dt.
		Vector3 fall = new Vector3(0, -30, 0);
		Vector3 dV = fall*dt;
		playerPhysics.setPlayerV(playerPhysics.getPlayerV()+dV);

		Vector3 dS = playerPhysics.getPlayerV()*dt;
		
		player.transform.position = player.transform.position + dS;
		// Leaving the collider's bounds releases the player back to its own physics.
		if(!this.collider.bounds.Contains(player.transform.position))
			playerPhysics.setActiveObject(null);
		
	}

	public virtual void shoot(Vector3 dir)
	{
		if(!this.collider.bounds.Contains(player.transform.position)) { playerPhysics.setActiveObject(null); return; }
		float v0 = 25;
		float s = v0;
		dir.Normalize();
		// Replaces the velocity instead of adding to it; e.g. dir (3,4,0) normalizes to
		// (0.6,0.8,0), and the player leaves at (15,20,0).
		playerPhysics.setPlayerV(s*dir);
		Play();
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
		// This object is moved onto layer 9 for the casts so that the mask can find it; both exit
		// paths put the original layer back.
		int layerMask = 1<<9;
		this.gameObject.layer = 9;
		// Casts first toward this object's centre and, on a miss, along the player's velocity;
		// each ray reaches 0.5 beyond the distance to the centre.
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
		// Another object on layer 9 may block the ray; only a hit on this object counts.
		if(hit.collider.gameObject != this.gameObject) return; 
		//On collision check if object in contact
		if(hit.normal == Vector3.zero)
			playerPhysics.setActiveObject(null);
		else
			{
				// During initScriptData the contact is only tested, not claimed.
				if(init==1) return;
				onPlayerCollision(hit.normal, hit.distance);
			}
	}


	public virtual void onPlayerCollision(Vector3 normal, float distance)
	{
		if(playerPhysics.getActiveObject()!=null) return;
		playerPhysics.setActiveObject(this.gameObject);
		// Example: if the sound played at t=10, a capture at t=15 stays silent, while one at t=18
		// plays and restarts the cooldown.
		if(Time.time-lastPlayTime>7||lastPlayTime==0)
		{
			Play(1);
			lastPlayTime = Time.time;
		}

	}

	public virtual void initScriptData()
	{
		activeobjectinterface ao =  (activeobjectinterface)this.GetComponent("activeobjectinterface");
		ao.setActiveObjectId(5);
		ao.setShootType(3);
		collidePlayer();
		init = 0;
	}

	public virtual void Main()
	{
		player = GameObject.FindWithTag("Player");
		playerPhysics =  (playerphysics) player.GetComponent("playerphysics");
		playerAudio =  (playeraudio) player.GetComponent("playeraudio");
		defaultClips = playerAudio.flyDefaultClips;
		soundBox = (SoundBox)this.gameObject.GetComponent("SoundBox");
		initScriptData();
		
	}
		
}
