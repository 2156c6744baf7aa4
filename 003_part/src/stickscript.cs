/*
 * Makes a sticky surface: the player stops on contact, stays attached as playerphysics' active
 * object and is launched by shoot. Trigger callbacks call collidePlayer, which confirms contact by
 * raycast before onPlayerCollision attaches the player. Main must run first to find the player,
 * register active id 2 and load the sticky default clips.
 */
using UnityEngine;

public class stickscript : MonoBehaviour {
	public float downP	= 0.5f;
	public float sleepV	= 9;
	public float shootV	= 25;

	public Vector3 contactNormal = Vector3.zero;
	public playerphysics playerPhysics;
	public GameObject player;
	public Vector3 lastContactNormal;
	public Transform collisionBlowPrefab;
	public ParticleEmitter emitter;
	public float emitterTime;
	public playeraudio playerAudio;
	public AudioClip[] defaultClips;
	public SoundBox soundBox;
	
	public virtual void Play(){
		Play(0);
	}
	public virtual void Play(int track){
		if (!gameStateStore.isSound()) return;
		if (audio==null) gameObject.AddComponent("AudioSource");
		// A SoundBox takes precedence; otherwise the default sticky clip for track plays at the
		// global volume, if it exists.
		if (soundBox!=null) soundBox.Play(track);
		else
		if (defaultClips!=null)
			if (track<defaultClips.Length){
				audio.volume	= gameStateStore.soundVolume;
				audio.clip	= defaultClips[track];
				audio.Play();
			}
	}
	public virtual void Stop(){
		if (audio==null) return; 
		if (soundBox!=null) soundBox.Stop();
		else audio.Stop();
	}
	public virtual void calculatePlayerPhysics(){
	}	

	public virtual void shoot(Vector3 dir){
		var normDir = dir;
		normDir.Normalize();
		// The 0.3 nudge goes along the shot; if the shot points into the surface (negative dot
		// with the contact normal), an extra 0.8 push out along the normal is added.
		player.transform.position+=normDir*0.3f;	
		if (Vector3.Dot(normDir,lastContactNormal)<0)
			player.transform.position+=lastContactNormal*0.8f;
		// Speed scales with dir's length: dir (10,0,0) gives 25*10/5 = 50 and velocity (50,0,0)
		// with the default shootV.
		var a	= shootV * dir.magnitude/5;
		dir.Normalize();
		playerPhysics.setPlayerV(a*dir);
		playerPhysics.setActiveObject(null);
		Play(1);
	}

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
                var mask		= 1<<9;
                gameObject.layer= 9;
		var p = Physics.Raycast(player.transform.position,transform.position-player.transform.position,out hit,(transform.position-player.transform.position).magnitude+0.5f,mask);
		// Fallbacks: the velocity direction from the current position, then both directions again
		// from the previous position with 20 times the length, which can catch a player who
		// crossed the surface within one step.
		if (!p) if (!Physics.Raycast(player.transform.position,playerPhysics.getPlayerV(),out hit,(transform.position-player.transform.position).magnitude+0.5f,mask))
		if (!Physics.Raycast(playerPhysics.getPrevPos(),transform.position-player.transform.position,out hit,20*(transform.position-player.transform.position).magnitude+0.5f,mask))
		if (!Physics.Raycast(playerPhysics.getPrevPos(),playerPhysics.getPlayerV(),out hit,20*(transform.position-player.transform.position).magnitude+0.5f,mask)) {
			gameObject.layer = lr;
			return;
		}
		gameObject.layer = lr;
		if (hit.collider.gameObject!=gameObject) return;		
		if (hit.normal == Vector3.zero) playerPhysics.setActiveObject(null);
		else onPlayerCollision(hit.normal,hit.distance);
	}
	public virtual void onPlayerCollision(Vector3 normal,float distance){
		// The contact sound plays only when attaching anew, and not when arriving from another
		// object with id 2, the id this class registers.
		if (playerPhysics.getActiveObject()!=gameObject){
			var fromStickyWall=false;
			if (playerPhysics.getActiveObject()!=null)
			if (playerPhysics.getActiveObjectId()==2) fromStickyWall=true;
			if (!fromStickyWall) Play();
		}
		normal.Normalize();
		lastContactNormal = normal;
		var v = playerPhysics.getPlayerV();
		var project = Vector3.Project(v,normal);
		project.Normalize();
	
		
		contactNormal = normal;
		// project is the unit part of the velocity along the normal; moving into the surface it
		// points inward, so subtracting it steps the player 0.01 back out. A zero velocity leaves
		// the position unchanged.
		player.transform.position = player.transform.position-project*0.01f;
		var sqrDist		= transform.collider.bounds.SqrDistance(player.transform.position);
		playerPhysics.setPlayerV(Vector3.zero);
		playerPhysics.setActiveObject(gameObject);
	}
	public virtual void initScriptData(){
		var i = GetComponent("activeobjectinterface") as activeobjectinterface;
		i.setActiveObjectId(2);		
	}
	public virtual void Main(){
		player 		= GameObject.FindWithTag("Player");
		playerPhysics 	= player.GetComponent("playerphysics") as playerphysics;
		initScriptData();
		playerAudio	= player.GetComponent("playeraudio") as playeraudio;
		defaultClips	= playerAudio.stickyDefaultClips;
		soundBox= gameObject.GetComponent("SoundBox") as SoundBox;
	}
}
