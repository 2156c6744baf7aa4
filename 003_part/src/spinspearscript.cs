/*
 * Lets the player grab a rotating spear, swing around its spin center and be flung off along the
 * tangent. Trigger callbacks call collidePlayer, which confirms contact by raycast and hands over
 * to onPlayerCollision. That method makes the spear the player's active object, snaps the player
 * to the spear end and places them with calculatePlayerPhysics. FixedUpdate drops the grip once
 * playerphysics switches to another object. Main must run first to resolve the player components,
 * the spear end, the parent spin and the RotateScript.
 */
using UnityEngine;

public class spinspearscript : MonoBehaviour {
	public Vector3 releaseVector;
	public playerphysics playerPhysics;
	public playerrender playerRender;
	public GameObject player;
	public Vector3 lastContactNormal;
	public GameObject contactHand;
	public Transform collisionBlowPrefab;
	public ParticleEmitter emitter;
	public float emitterTime;
	public GameObject spearEnd;
	public GameObject spin;
	public spinscript spinScript;
	public float shootV =30;
	public bool gripped;
	/// <summary>
	/// Time.time when the grip was lost; onPlayerCollision uses it to ignore other spears for 0.5
	/// seconds.
	/// </summary>
	public float lostContactTime;
	public SoundBox soundBox;
	public RotateScript rotateScript;
	public virtual void Play(){	Play(0);}
	public virtual void Play(int track){
if (!gameStateStore.isSound()) return;		if (soundBox!=null) soundBox.Play(track);
	}
	public virtual void Stop(){	if (soundBox!=null) soundBox.Stop();}
	public virtual void FixedUpdate(){
		if (gripped){
			if (playerPhysics.getActiveObject()!=transform.gameObject){
				gripped=false;
				lostContactTime=Time.time;
			}
		}
	}
	public virtual void Start(){}
	public virtual void Update(){
		var dtime = Time.deltaTime;
		// Each collision effect emits for about 0.1 seconds after collisionEffects started it.
		if (emitter!=null) if (Time.time-emitterTime>0.1f){ emitter.emit	= false;		}
	}
	public virtual void calculatePlayerPhysics(){
		var mirror = spinScript.isLeft();
		if (!mirror) playerRender.setMirrorTex(false);else playerRender.setMirrorTex(true);
		var a = rotateScript.getAngle();
		if (mirror) a-=180;
		playerRender.setFunAngle(a);

		var realppV = contactHand.transform.localPosition;
		// Rotates the hand's local offset to the spear angle, using the unsigned result of
		// Vector3.Angle. Example: angle 30 with the offset along +x gives 30-360=-330, negated to
		// about 5.76 radians (about 330°, that is -30°), so the offset points 30 degrees below +x.
		a-= 360-Vector3.Angle(realppV,new Vector3(1,0,0));
		a = -a*3.14f/180;
		var norma = realppV.magnitude;
		realppV.x	= norma*Mathf.Cos(a);
		realppV.y	= norma*Mathf.Sin(a);
		// Subtracting the rotated offset puts the hand, not the player's origin, on the spear end;
		// z is then flattened to 0.
		player.transform.position		= spearEnd.transform.position-realppV;
		int z=0;
		Vector3 v = player.transform.position; v.z = z;
		Vector3 vv =player.transform.position = v;
		// The tangential velocity is set only around the collision check and cleared afterwards,
		// so the spear keeps carrying the player.
		setPlayerV();
		
		if (playerPhysics.checkCollision()){
			playerPhysics.collide();
		}	
		playerPhysics.setPlayerV(Vector3.zero);
		if (releaseVector.magnitude!=0) checkRelease();
	}
	public virtual void checkRelease(){
		var v = player.transform.position-spin.transform.position;
		releaseVector.Normalize();
		v.Normalize();
		if (Vector3.Dot(v,releaseVector)>0.9f){
			var angle = rotateScript.getRealAngle();
			// Adding or subtracting 90 degrees by spin direction turns the spear angle into the
			// swing tangent; 3.14 approximates pi.
			if (spinScript.isLeft()) angle+=90; else angle-=90;
			angle*=3.14f/180;
			var vB = Vector3.zero;
			vB.x = Mathf.Cos(angle);
			vB.y = Mathf.Sin(angle);
			vB.Normalize();
			
			player.transform.position+=new Vector3(vB.x*2, vB.y*2,0);
			playerPhysics.setPlayerV(10*vB);
			playerPhysics.setActiveObject(null);		
		}
	}
	/// <summary>
	/// Example: real angle 0 on a left spin gives 90 degrees, tangent (0,1,0) and velocity (0,30,0)
	/// with the default shootV of 30.
	/// </summary>
	public virtual void setPlayerV(){
		var angle = rotateScript.getRealAngle();
		if (spinScript.isLeft()) angle+=90; else angle-=90;
		angle*=3.14f/180;
		
		var vA = Vector3.zero;
		vA.x = Mathf.Cos(angle);
		vA.y = Mathf.Sin(angle);
		
		vA.Normalize();
		
		playerPhysics.setPlayerV(shootV* vA);
	}
	
	public virtual void shoot(Vector3 dir){
		Play();
		var angle = rotateScript.getRealAngle();
		if (spinScript.isLeft()) angle+=90; else angle-=90;
		angle*=3.14f/180;
		var vB = Vector3.zero;
		vB.x = Mathf.Cos(angle);
		vB.y = Mathf.Sin(angle);
		vB.Normalize();
		
		player.transform.position+=new Vector3(vB.x*2, vB.y*2,0);
		playerPhysics.setPlayerV(shootV*vB);
		playerPhysics.setActiveObject(null);
	}
	
	/// <summary>
	/// The velocity that shoot gives: along the tangent at the spear's angle.
	/// </summary>
	public virtual Vector3 countShootV(){
		var angle = rotateScript.getRealAngle();
		if (spinScript.isLeft()) angle+=90; else angle-=90;
		angle*=3.14f/180;
		var B = Vector3.zero;
		B.x = Mathf.Cos(angle);
		B.y = Mathf.Sin(angle);
		B.Normalize();
		return shootV*B;
	}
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
		if (playerPhysics.getActiveObject()==transform.gameObject) return;
                var hit	= new RaycastHit();
                var lr			= transform.gameObject.layer ;
                var mask		= 1<<9;
                // The spear is moved to layer 9 for the casts so the layer-9 mask can hit it; the
                // original layer is restored on both paths.
                transform.gameObject.layer= 9;
		var p = Physics.Raycast(player.transform.position,transform.position-player.transform.position,out hit,(transform.position-player.transform.position).magnitude+0.5f,mask);
		// If the straight cast toward the spear misses, a second cast follows the player's
		// velocity over the same length (distance plus 0.5).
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
		if (!gripped)
		if (Time.time - lostContactTime<0.5f){
			if (playerPhysics.getActiveObject()!=null)
				if ((playerPhysics.getActiveObject()!=transform.gameObject)&&(playerPhysics.getActiveObjectId()==4)) return;
		}

		gripped=true;
		
		Play(1);
		playerPhysics.setPlayerV(Vector3.zero);
		playerPhysics.setActiveObject(gameObject);

		player.transform.position =spearEnd.transform.position;
		calculatePlayerPhysics();
	}
	/// <summary>
	/// Registers active id 4 and shoot type 2, finds the SpearEnd child and the parent spin, and
	/// sets rotation speed -360 on a left spin, else 360.
	/// </summary>
	public virtual void initScriptData(){
		var i = GetComponent("activeobjectinterface") as activeobjectinterface;
		i.setActiveObjectId(4);
		i.setShootType(2);		
		 spearEnd = transform.Find("SpearEnd").gameObject;
		 spin 	= transform.parent.gameObject;
		 spinScript 	= spin.GetComponent("spinscript") as spinscript;
		var rotateB = gameObject.GetComponent("RotateScript") as RotateScript;
		if (spinScript.isLeft()) rotateB.setSpeed(-360);
		else rotateB.setSpeed(360);
	}
	public virtual void Main(){
		player 		= GameObject.FindWithTag("Player");
		playerPhysics 	= player.GetComponent("playerphysics") as playerphysics;
		playerRender 	= player.GetComponent("playerrender") as playerrender;	
		contactHand	= GameObject.Find("CloseHand") ;
		soundBox= gameObject.GetComponent("SoundBox") as SoundBox;
		initScriptData();
		rotateScript 	= GetComponent("RotateScript") as RotateScript;		
	}
}
