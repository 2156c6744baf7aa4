/*
 * Makes a sphere bounce the player: on Player trigger contact, collidePlayer confirms the hit by
 * raycast and onPlayerCollision reflects the player's velocity about the hit normal, damps it and
 * pushes the player out. Main must run first to find the player and register active id 3.
 */
using UnityEngine;

public class spinspherescript : MonoBehaviour {
	public float downP	= 0.5f;
	public playerphysics playerPhysics;
	public GameObject player;
	public Vector3 lastContactNormal;
	public Transform collisionBlowPrefab;
	public ParticleEmitter emitter;
	public float emitterTime;
	
	public virtual void Update(){
		var dtime = Time.deltaTime;
		// Stops the last collision effect about 0.1 seconds after it started.
		if (emitter!=null) if (Time.time-emitterTime>0.1f){ emitter.emit	= false;		}
	}
	public virtual void calculatePlayerPhysics(){
	}	
	public virtual void shoot(Vector3 dir){}
	public virtual void OnTriggerEnter (Collider other){
		if (other.gameObject.tag!="Player") return;
		collidePlayer();			
	}
	public virtual void OnTriggerStay (Collider other){
		if (other.gameObject.tag!="Player") return;		
		collidePlayer();
	}
	public virtual void collisionEffects(){
	    	if (emitter != null) {	emitter.emit	= false;		}
		var blow= Instantiate (collisionBlowPrefab, player.transform.position, Quaternion.identity) as Transform;
		emitter	= (blow.gameObject.GetComponent("EllipsoidParticleEmitter") as ParticleEmitter);
    		emitter.emit	= true;
		emitterTime	= Time.time;
	}
	public virtual void collidePlayer(){
                var hit	= new RaycastHit();
                var lr			= transform.gameObject.layer ;
                var mask		= 1<<9;
                // Layer 9 is set only for the casts so the layer-9 mask can hit this object, then
                // restored.
                transform.gameObject.layer= 9;
		var p = Physics.Raycast(player.transform.position,transform.position-player.transform.position,out hit,(transform.position-player.transform.position).magnitude+0.5f,mask);
		if (!p) if (!Physics.Raycast(player.transform.position,playerPhysics.getPlayerV(),out hit,(transform.position-player.transform.position).magnitude+0.5f,mask)){
			transform.gameObject.layer = lr;
			return;
		}
		transform.gameObject.layer = lr;
		if (hit.collider.gameObject!=transform.gameObject) return;		
		if (hit.normal == Vector3.zero) playerPhysics.setActiveObject(null);
		else {
			collisionEffects();		
	    		onPlayerCollision(hit.normal,hit.distance);
		}
	}
	public virtual void onPlayerCollision(Vector3 normal,float distance){
		normal.Normalize();
		lastContactNormal = normal;
		var v = playerPhysics.getPlayerV();
		var project = Vector3.Project(v,normal);
		// Reflection with damping: v=(4,-6,0) and normal (0,1,0) give project (0,-6,0), deltaV
		// (0,12,0), v=(4,6,0), then times the default downP 0.5 gives (2,3,0).
		var deltaV = -2*project;
		v+=deltaV;
		v*=downP;
		playerPhysics.setPlayerV(v);
		project.Normalize();
		// Pushes the player 0.2 units out along the normalized contact normal.
		player.transform.position = player.transform.position+normal*0.2f;
	}
	public virtual void initScriptData(){
		var i = GetComponent("activeobjectinterface") as activeobjectinterface;
		i.setActiveObjectId(3);		
	}
	public virtual void Main(){
		player 		= GameObject.FindWithTag("Player");
		playerPhysics 	= player.GetComponent("playerphysics") as playerphysics;
		initScriptData();
	}
}
