/*
 * Level exit that completes the level the first time the player touches its trigger. Main must run
 * first to fetch the player's playerphysics, lvlmanagerscript and playeraudio and this object's
 * SoundBox, and to register id 8 with activeobjectinterface. Both trigger enter and trigger stay
 * go through collidePlayer to onPlayerCollision, and the touched flag makes that a one-shot.
 */
using UnityEngine;
[System.Serializable]
public class goalscript : MonoBehaviour
{
	public float downP = (float)0.5;
	public float sleepV = 9;
	public float shootV = 25;

	public playerphysics playerPhysics;
	public GameObject player;
	public lvlmanagerscript lvlManagerScript;
	public playeraudio playerAudio;
	public Vector3 lastContactNormal;
	public Transform collisionBlowPrefab;
	public ParticleEmitter emitter;
	public float emitterTime;
	public bool touched;
	public SoundBox soundBox = null;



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

	public virtual void calculatePlayerPhysics()
	{
		if(!this.collider.bounds.Contains(player.transform.position))
		{
			//CalculatePhysics in player
		}
	}

	public virtual void shoot(Vector3 dir)
	{
	}

	public virtual void OnTriggerEnter (Collider other) {
		if(other.gameObject.tag != "Player") return;
		collidePlayer();
	}
	public virtual void OnTriggerStay (Collider other) {
		if(other.gameObject.tag != "Player") return;
		collidePlayer();
	}
	public virtual void collisionEffects()
	{
		
	}
	public virtual void collidePlayer()
	{
		RaycastHit hit = new RaycastHit();
		int initLayer = this.gameObject.layer;
		this.gameObject.layer = 9;
		
		this.gameObject.layer = initLayer;
		
		// No raycast fills hit, so zero values are passed, and onPlayerCollision ignores them.
		onPlayerCollision(hit.normal, hit.distance);
	}
	public virtual void onPlayerCollision(Vector3 normal, float distance)
	{
		// Nothing in this class clears touched, so completeLvl runs at most once per instance, and
		// repeated trigger-stay calls do nothing.
		if(touched) return;
		playerPhysics.setActiveObject(this.transform.gameObject);
		Play();
		// Random.Range on floats returns a value from 0 to 10, so the extra player voice clip
		// plays about half the time.
		if(Random.Range(0f, 10f)>5)
			playerAudio.Play(9);
		lvlManagerScript.completeLvl();
		touched = true;
	
	}
	//Init object with interface before play start
	public virtual void initScriptData()
	{
		activeobjectinterface ao =  (activeobjectinterface)this.GetComponent("activeobjectinterface");
		ao.setActiveObjectId(8);
	}
	
	//Init external links
	public virtual void Main()
	{
		player = GameObject.FindWithTag("Player");
		playerPhysics =  (playerphysics) player.GetComponent("playerphysics");
		lvlManagerScript = (lvlmanagerscript) player.GetComponent("lvlmanagerscript");
		playerAudio =  (playeraudio) player.GetComponent("playeraudio");
		soundBox = (SoundBox)this.gameObject.GetComponent("SoundBox");
		initScriptData();
		
	}

}
