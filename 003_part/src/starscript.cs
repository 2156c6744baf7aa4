/*
 * Handles picking up a star: a Player trigger or starcollectscript leads to onPlayerCollision,
 * which plays a sound, may spawn a short-lived score popup, moves the star 100 units back in z and
 * adds to gameStateStore's star count. Main must run first to find the player components, the
 * gameStateStore on the main camera and the default clips and volumes, and to register active id
 * 21.
 */
using UnityEngine;

public class starscript : MonoBehaviour {
	public bool destroying;
	public bool noGhost;
	public Transform score10;
	public Transform score50;
	public bool big;
	public float downP	= 0.5f;
	public float sleepV	= 9;
	public float shootV	= 25;
	public playerphysics playerPhysics;
	public GameObject player;
	public lvlmanagerscript lvlManagerScript;
	public Vector3 lastContactNormal;
	public Transform collisionBlowPrefab;
	public ParticleEmitter emitter;
	public float emitterTime;
	public bool touched;
	public gameStateStore stateStore;
	public playeraudio playerAudio;
	public AudioClip[] defaultClips;
	public float[] defaultVolumes;
	public SoundBox soundBox;
	public virtual void Play(){
		Play(0);
	}
	/// <summary>
	/// Falls back to the default clips when there is no SoundBox or it has no clip references;
	/// track must be within defaultClips, and volume is scaled by the global sound volume.
	/// </summary>
	public virtual void Play(int track){
		if (!gameStateStore.isSound()) return;
		// Adds an AudioSource if the object has none, so the default path can play.
		if (audio==null) gameObject.AddComponent("AudioSource");
		var useDefaultClips	= false;
		if (soundBox==null) useDefaultClips=true;
		else
		if (soundBox.clipRefs.Length==0) useDefaultClips=true;
		if (useDefaultClips){
			if ((defaultClips!=null)&&(track<defaultClips.Length)){
				audio.clip	= defaultClips[track];
				audio.volume	= defaultVolumes[track]*gameStateStore.soundVolume;
				audio.Play();
			}
		}else soundBox.Play(track);
	}
	
	public virtual void Stop(){
		if (audio==null) return; 
		if (soundBox!=null) soundBox.Stop();
		else audio.Stop();
	}
	public Vector3 normalScale;
	
	public virtual void Start(){
	   var	box	= collider.bounds;
	   box.size = new Vector3(1.5f,1.5f,40);
	   normalScale = transform.localScale;
	   // Start overrides the field defaults: addScaleLimit 0.1, scaleSpeed 1.
	   addScaleLimit		= 0.1f;
	   scaleSpeed			= 1;
	}	
	public float addScaleLimit	= 0.1f;
	public float scaleSpeed		= 0.5f;
	public float addScale;
	public virtual void reload(GameObject etalon){}
	
	public virtual void shoot(Vector3 dir){}
	public virtual void OnTriggerEnter (Collider other) {
		if (other.gameObject.tag!="Player") return;
		collidePlayer();			
	}
	public virtual void OnTriggerStay (Collider other) {
		if (other.gameObject.tag!="Player") return;		
		collidePlayer();
	}
	public virtual void collisionEffects(){
	}
	public virtual void collidePlayer(){
   		var hit	= new RaycastHit();
   		var lr			= gameObject.layer ;
   		gameObject.layer= 9;
		gameObject.layer = lr;
		// No cast is made, so the default RaycastHit passes a zero normal and distance 0.
		onPlayerCollision(hit.normal,hit.distance);
	}
	public virtual void onPlayerCollision(Vector3 normal,float distance){
		Play();
		
		Transform ghost = null;
		// Popup: score50 if big, else score10, turned 180 degrees about y and destroyed after 0.5
		// seconds.
		if (!noGhost)
		{
			if ( big == false)
				ghost = Instantiate (score10, transform.position, Quaternion.identity) as Transform;
			else 
    				ghost = Instantiate (score50, transform.position, Quaternion.identity) as Transform;
			var angle=180;
			var euler =ghost.eulerAngles;euler.y = angle;ghost.eulerAngles=euler;
			Destroy(ghost.gameObject,0.5f);
		}
		
		if (destroying)
		{
			// A destroying big star counts 5 stars in total; a destroying normal one counts 1.
			var z = transform.position.z-100;
			var pos = transform.position; pos.z = z;
			transform.position=pos;
			stateStore.collectStar();
			if ( big==true )
			{
				stateStore.collectStar();
				stateStore.collectStar();
				stateStore.collectStar();   
				stateStore.collectStar();
			}
			return;			
		}
		
		// Without destroying, the star is also moved back and counts once, even when big.
		var backZ = transform.position.z-100;
		var backPos = transform.position; backPos.z = backZ;
		transform.position=backPos;
		stateStore.collectStar();
		return;
	}
	
	
	public virtual void initScriptData(){
		var i = GetComponent("activeobjectinterface") as activeobjectinterface;
		i.setActiveObjectId(21);		
	}
	public virtual void Main(){
		player 			= GameObject.FindWithTag("Player");
		playerPhysics 		= player.GetComponent("playerphysics") as playerphysics;
		lvlManagerScript	= player.GetComponent("lvlmanagerscript") as lvlmanagerscript;
		stateStore		= Camera.main.GetComponent("gameStateStore") as gameStateStore;
		playerAudio		= player.GetComponent("playeraudio") as playeraudio;
		defaultClips		= playerAudio.starDefaultClips;
		defaultVolumes		= playerAudio.wallDefaultVolumes;
		soundBox= gameObject.GetComponent("SoundBox") as SoundBox;
		initScriptData();
	}
}
