/*
 * Records a checkpoint the first time the player touches this trigger. Main finds the player, its
 * playerphysics and playeraudio, and this object's SoundBox, then registers id 12 through
 * activeobjectinterface. Enter and stay events from a Player-tagged collider go through
 * collidePlayer to onPlayerCollision. On the first touch it plays the sound, may play a player
 * voice line and stores this position as the checkpoint. It then sets touched so later contacts do
 * nothing.
 */
using UnityEngine;

[System.Serializable]
public class checkpointscript : MonoBehaviour {

	public playerphysics playerPhysics;
	public GameObject player;
	public playeraudio playerAudio;
	public bool touched;
	
	public SoundBox soundBox;

	public virtual void Play (){
		Play(0);
	}

	public virtual void Play (int track){
		if(soundBox != null) soundBox.Play(track);
	}

	public virtual void Stop (){
		if(soundBox != null) soundBox.Stop();
	}

	public virtual void Update (){
	}

	public virtual void calculatePlayerPhysics (){
	}

	public virtual void shoot ( Vector3 dir  ){
	}

	public virtual void OnTriggerEnter ( Collider other  ){
		if(other.gameObject.tag != "Player") return;
		
		this.collidePlayer();
	}

	public virtual void OnTriggerStay ( Collider other  ){
		if(other.gameObject.tag != "Player") return;
		
		this.collidePlayer();
	}

	public virtual void collisionEffects (){
	}

	public virtual void collidePlayer (){
		// No raycast fills hit, so onPlayerCollision receives a zero normal and zero distance. The
		// layer ends as it started.
		var hit = new RaycastHit();
		var last_layer = gameObject.layer;
		gameObject.layer = 9;
		
		gameObject.layer = last_layer;
		
		this.collisionEffects();
		this.onPlayerCollision(hit.normal, hit.distance);
	}

	public virtual void onPlayerCollision ( Vector3 normal, float distance  ){
		if(touched) return;
		Play();
		// About half of first touches play a line, split evenly between tracks 10 and 11, so each
		// plays roughly a quarter of the time.
		if(Random.Range(0, 10.0f) > 5.0f){
			if(Random.Range(0, 10.0f) > 5.0f) playerAudio.Play(10);
			else playerAudio.Play(11);
		}
		// The checkpoint stored is this object's world position.
		playerPhysics.setCheckPoint(transform.position);
		touched = true;
	}

	public virtual void initScriptData (){
		activeobjectinterface actobj = (activeobjectinterface)GetComponent("activeobjectinterface");
		
		actobj.setActiveObjectId(12);
	}

	public virtual bool isTouched (){
		return touched;
	}

	public virtual void Main (){
		
		player = GameObject.FindWithTag("Player");
		
		playerPhysics = (playerphysics)player.GetComponent("playerphysics");
		playerAudio = (playeraudio)player.GetComponent("playeraudio");
		soundBox = (SoundBox)gameObject.GetComponent("SoundBox");
		
		this.initScriptData();
	}

}
