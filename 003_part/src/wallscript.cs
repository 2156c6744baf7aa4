/*
 * Makes a scene object act as a platform that the object tagged "Player" can bounce off or rest
 * on. Main collects references from the player and this object, sets the activeobjectinterface id
 * to 1 and picks the wall or wood clip sets. It then runs initScriptData, whose one collidePlayer
 * call finds the first contact while init is still 1 and so has no effect. The trigger callbacks
 * call collidePlayer, which confirms the contact by raycast and hands the hit normal to
 * onPlayerCollision. That method reflects and damps the velocity, then either plays hurt sounds or
 * makes this object the player's active object. The static lastOuch and firstOuchDone are shared
 * by every instance, so one cooldown limits the player's cries across all walls.
 */
using UnityEngine;

[System.Serializable]
public class wallscript : MonoBehaviour {
	
	/// <summary>
	/// When false, collidePlayer returns at once and checkVisibility hides the renderer. reload
	/// copies this flag from a reference object, and leverScenario flips it.
	/// </summary>
	public bool on = true;
	
	//обоначения позиций для звука:
	// 0 - платформа
	// 1 - звук приземления
	// 2 - отпинивание выстрелом;
	// 3 - бок решетки, стойкие звуки
	public bool norender = false;
	/// <summary>
	/// Scales the velocity after reflection; 0.5 halves the speed of every bounce.
	/// </summary>
	public float downP = 0.5f;
	/// <summary>
	/// A positive value replaces the default speed of 11, below which the player sticks to the
	/// surface instead of bouncing.
	/// </summary>
	public float forceSleepValue = -1;
	
	public playerphysics playerPhysics;
	public GameObject player;
	
	/// <summary>
	/// Set on each accepted contact. shoot uses it to push the player away, and the side-sound
	/// choice reads it.
	/// </summary>
	public Vector3 lastContactNormal;
	
	public Transform collisionBlowPrefab;
	public ParticleEmitter emitter;
	public float emitterTime;
	
	/// <summary>
	/// The object's position when the player last attached or when applyNewPos last ran.
	/// </summary>
	public Vector3 prevPos = Vector3.zero;
	/// <summary>
	/// When false, onPlayerCollision accepts only normals with positive y, so just the top face
	/// counts. When true, OnTriggerStay may also extrude the player.
	/// </summary>
	public bool bottomCollision = true;
	
	//лифты
	public bool isElevator = false;
	public ElevatorScript elevatorscript;
	
	public activeobjectinterface aoi;
	
	// для контакта с игроком во избежании давнего контакта
	public float startTime;
	
	public playeraudio playerAudio;
	
	public AudioClip[] defaultClips;
	public float[] defaultVolumes;
	
	public SoundBox soundBox;
	
	[System.NonSerialized]
	public static float lastOuch; // время последнего пищанья игрока
	[System.NonSerialized]
	public static bool firstOuchDone = false;
	public bool sideSound = false;
	
	//номер объекта
	public string nm;

	//установка стартового значения скорости игрока 
	public int init = 1;
	
	
	//процедуры проигрывания звуков
	public void	Play(){
		Play(0);	
	}
	
	/// <summary>
	/// Uses the SoundBox when it has clip refs. Otherwise it plays defaultClips[track] at that
	/// track's volume times the global sound volume, and a track past the array end stays silent.
	/// </summary>
	public void	Play(int track){
		if (!gameStateStore.isSound()) {return;}

		if (audio == null) gameObject.AddComponent("AudioSource");
		
		bool refsNotUsed = false;
		if (soundBox == null) refsNotUsed = true;
		else if (soundBox.clipRefs.Length == 0)
			refsNotUsed = true;
				
		if (!refsNotUsed)
			soundBox.Play(track);
		else {
			if (defaultClips != null && track < defaultClips.Length)
			{
				audio.clip = defaultClips[track];
				audio.volume = defaultVolumes[track] * gameStateStore.soundVolume;
				audio.Play();
			}
		}
	}
	
	public void	Stop(){
		if (audio == null) return;
		if (soundBox != null){
			soundBox.Stop();
		} else {
			audio.Stop();
		}
	}
	
	

	/// <summary>
	/// startTime lets playRandomOuch skip cries during the first two seconds.
	/// </summary>
	public void Start(){
		checkVisibility();
		startTime = Time.time;
	}
	
	public void reload(GameObject etalon){
		wallscript temp = (wallscript) etalon.GetComponent("wallscript");
		on = temp.on;
		if (isElevator)
			elevatorscript.reload(etalon);
		checkVisibility();
	}
	
	public void leverScenario(bool value){
		on = !on;
		checkVisibility();
	}
	
	/// <summary>
	/// Carries the player by this object's movement since prevPos; a move from (0,0,0) to (1,0.5,0)
	/// shifts the player by (1,0.5,0).
	/// </summary>
	public void applyNewPos(){
		Vector3 delta = (transform.position - prevPos);
		player.transform.position = player.transform.position + delta;
		prevPos = transform.position; 
	}
	
	/// <summary>
	/// With norender set, the renderer's state is left as it is.
	/// </summary>
	public void checkVisibility(){
		if (norender)
			return;
		if (on)
			renderer.enabled = true;
		else
			renderer.enabled = false;
	}

	public void calculatePlayerPhysics(){}
	
	public void shoot(Vector3 dir){
		float oldSpeed = 28;
		
		// A dir pointing into the surface gets its y flipped and is cut to 30 percent: a dir of
		// length 5 becomes 1.5, giving speed 28*1.5/5 = 8.4 instead of 28.
		if (Vector3.Dot(dir, lastContactNormal) < 0){
			dir.y = -dir.y;
			dir *= 0.3f;
		}
		
		// The 0.3 nudge along the normal moves the player off the contact before the new velocity
		// applies.
		player.transform.position = player.transform.position + lastContactNormal*0.3f;
		float speed = oldSpeed*dir.magnitude/5;
		 
		dir.Normalize();
		
		playerPhysics.setPlayerV(speed*dir);
		playerPhysics.setActiveObject(null);
		Play(2);
	}
	
	
	public void OnTriggerEnter(Collider other){

		if (other.gameObject.tag != "Player") return;

		collidePlayer();
	}
	
	/// <summary>
	/// The contact is rechecked every frame, and if the player's centre lies inside this collider
	/// it is pushed out.
	/// </summary>
	public void OnTriggerStay(Collider other){
		
		if (other.gameObject.tag != "Player") return;
		
		collidePlayer();
		if (on && bottomCollision)
			if (collider.bounds.Contains(player.transform.position))
				extrudePlayer();
	}

	
	public void collisionEffects(){
		if (emitter != null)
			emitter.emit = false;
		Transform newBlow =  Instantiate(collisionBlowPrefab, player.transform.position, Quaternion.identity) as Transform;
		emitter = (ParticleEmitter) newBlow.gameObject.GetComponent("EllipsoidParticleEmitter");
		emitter.emit = true;
		emitterTime = Time.time;
	}

	
	/// <summary>
	/// This object moves to layer 9 for the casts, and the mask 1&lt;&lt;9 limits hits to layer-9
	/// objects. Four rays are tried in order until one hits: from the current position toward this
	/// object's centre, along the velocity, then the same two from the previous position. The last
	/// two reach 20 times farther; at 3 units away the reaches are 3.5 and 60.5.
	/// </summary>
	public void collidePlayer(){
		if (!on) return;
				
		RaycastHit hit = new RaycastHit();
		
		int obj_layer = gameObject.layer;
		int layerMask = 1 << 9;
		 
		// объект игнорируется
		gameObject.layer = 9;
		
		
		//определение возможного контакта игрока и платформы
		if (!Physics.Raycast(player.transform.position, transform.position - player.transform.position, out hit,
		                     (transform.position - player.transform.position).magnitude + 0.5f , layerMask ))

		 	if (!Physics.Raycast(player.transform.position, playerPhysics.getPlayerV(), out hit, 
			                 	(transform.position - player.transform.position).magnitude + 0.5f , layerMask )){

		   		if (!Physics.Raycast(playerPhysics.getPrevPos(), transform.position - player.transform.position, out hit , 
			               	(transform.position - player.transform.position).magnitude*20 + 0.5f , layerMask )){
		
					if (!Physics.Raycast(playerPhysics.getPrevPos(), playerPhysics.getPlayerV(), out hit, 
						              	(transform.position - player.transform.position).magnitude*20 + 0.5f , layerMask )){		
			
						gameObject.layer = obj_layer;
						return;
				 	} 
		    	}
		}
		
			
		 // The layer must be restored before any later return, or this object would stay on layer
		 // 9.
		 gameObject.layer = obj_layer;	
			 
		/* если точка контакта не принадлежит платформе - выход			
		*/
		if (( hit.collider ).gameObject != gameObject){

			return;
		}
		
		if (hit.normal == Vector3.zero ) playerPhysics.setActiveObject(null);

		else {
			// A normal aligned with the velocity means the player is moving away from the surface.
			if (Vector3.Dot(hit.normal, playerPhysics.getPlayerV() ) > 0)
				return;

			if (init == 1)
				return;

			onPlayerCollision(hit.normal, hit.distance);
		}
	}
	
	
	/// <summary>
	/// Removes the velocity's normal part twice, which mirrors it. For V1 (4,-10,0) and normal
	/// (0,1,0), V2 is (0,-10,0), V1 becomes (4,10,0), and downP 0.5 gives (2,5,0).
	/// </summary>
	public void onPlayerCollision(Vector3 normal, float distance){				
		normal.Normalize();

		if (!bottomCollision){
			if (Vector3.Dot(normal, new Vector3(0,-1,0)) >= 0){
				return;
			}
		}

		lastContactNormal = normal;
		Vector3 V1 = playerPhysics.getPlayerV();
		Vector3 V2 = Vector3.Project(V1, normal);  

		//V1 = расчет удара V1 за счет V2
		Vector3 newV1 = (-2*1)*V2;
		V1 += newV1;
		V1 *= downP;
		
		playerPhysics.setPlayerV(V1);
		    
		V2.Normalize();
		
		player.transform.position = player.transform.position + normal*0.1f;
		
		float sleepV = 11;
		if (forceSleepValue > 0 ) sleepV = forceSleepValue;
		
		// The player bounces when the speed is above sleepV, the normal faces down, or the surface
		// is steep with |normal.x| at least 0.5. (2,5,0) has a speed of about 5.4 on a flat top,
		// so it settles.
		if (V1.magnitude > sleepV || Vector3.Dot(normal, new Vector3(0,1,0)) < 0 || Mathf.Abs(normal.x/normal.magnitude) >= 0.5f){
			if (V1.magnitude >= 3){
				// On sideSound objects, wall sound 3 plays when the normal is more horizontal than
				// vertical.
				if (!sideSound)
					playRandomOuch(0) ;
				
				else if (Mathf.Abs(lastContactNormal.x) > Mathf.Abs(lastContactNormal.y))
					playRandomOuch(3) ; // вызов процедуры проигрывания звуков игрока
				else
					playRandomOuch(0);
			}
		}
		else{
			// The player settles: it is pulled back onto the surface, stopped and attached, and
			// prevPos is stored so that applyNewPos tracks movement from here.
			pushPlayerToCollider(normal);
			playerPhysics.setPlayerV(Vector3.zero);
			playerPhysics.setActiveObject(gameObject);
			prevPos = transform.position;
			if (V1.magnitude >= 3)		
				Play(1) ;
		}
				
	}
	//методы проигрывания звуков "player" (игрок) 
	public void playRandomOuch(int wallSoundIndex) {
		int numOuch = 3;
		int rnd = (int) Random.Range(0f, 100f);
		
		int ouch = 5 + rnd % numOuch;
		if (Random.Range(0f, 10f) > 9) ouch = 5;
		
		if (!firstOuchDone) ouch = 5;

		if (Time.time - lastOuch > 5
				&& Time.time - startTime > 2
					&& Time.time - globalVariablesScript.lastUiTime > 2)
		{
			if (rnd < 70 && playerPhysics.getPlayerV().magnitude > 20)
			{
				playerAudio.Play(ouch);
				lastOuch = Time.time;
				firstOuchDone = true;
			}
			else if (rnd < 50 && playerPhysics.getPlayerV().magnitude > 15)
			{
				playerAudio.Play(ouch);
				lastOuch = Time.time;
				firstOuchDone = true;
			}
			else if (rnd < 40 && playerPhysics.getPlayerV().magnitude > 10 )
			{
				playerAudio.Play(ouch);
				lastOuch = Time.time;
				firstOuchDone = true;
			}
		}
		
		Play(wallSoundIndex);
	}
	
	
	/// <summary>
	/// Steps 0.05 against the normal for up to 1 unit until a point half a unit farther enters the
	/// bounds. It then backs off in steps of 0.1 until that point is outside and places the player
	/// there. If no step enters the bounds, the player is left where it was.
	/// </summary>
	public void pushPlayerToCollider(Vector3 normal){
		Vector3 playerPos = player.transform.position;
		float pushStep = 0.05f;

		Vector3 nextPushDirection = -normal * pushStep;
		Vector3 correctNormalButton = normal*0.1f;
		Vector3 pushDelta= Vector3.zero; 
		
		while (pushDelta.magnitude < 1 ){
			pushDelta += nextPushDirection;
			if (collider.bounds.Contains(playerPos + pushDelta - 0.5f*normal)){
				while (collider.bounds.Contains(playerPos + pushDelta - 0.5f*normal))
					pushDelta += correctNormalButton;
				player.transform.position = playerPos + pushDelta;
				break;
			}
		}
		return;
	}
	
	/// <summary>
	/// Runs once; later calls return because init is 0.
	/// </summary>
	public void initScriptData(){
		if (init == 0) return;
		collidePlayer();
		init = 0;
	}
	
	public void extrudePlayer(){
		
		float i = 1;
		const float hardLimit = 1;
		
		// i starts at hardLimit, so only a ray length of 1 is tried.
		while (!extrudePlayer(i) && i < hardLimit){
			i++;
		}
	}
	
	/// <summary>
	/// Probes 1 unit below, right, left and above the player and keeps the shortest escape vector.
	/// The player moves along it by its length plus 0.6, so a 0.5 vector moves the player 1.1.
	/// </summary>
	public bool extrudePlayer(float rayLength){
		Vector3 s = Vector3.zero;
		Vector3 checkPoint;
		
		checkPoint = -Vector3.up*rayLength + player.transform.position;
		s = tryExtrude(checkPoint, s);
		
		checkPoint = Vector3.right*rayLength + player.transform.position;
		s = tryExtrude(checkPoint, s);
		
		checkPoint = -Vector3.right*rayLength + player.transform.position;
		s = tryExtrude(checkPoint, s);
		
		checkPoint = Vector3.up*rayLength + player.transform.position;	
		s = tryExtrude(checkPoint, s);
						
		if (s == Vector3.zero)
			return false;
		else {
			float l = s.magnitude;
			s.Normalize();
			s *= l + 0.6f;
			player.transform.position = player.transform.position + s;
		}
		
		return true;
	}
	
	
	/// <summary>
	/// A point over a layer-0 object with id 1, found by a ray cast from z = 15 toward -z, is
	/// rejected. A point outside the bounds yields nearPoint minus the player position, which
	/// replaces s only if it is shorter or s is still zero.
	/// </summary>
	public Vector3 tryExtrude(Vector3 checkPoint, Vector3 s){
		Vector3 nearPoint;
		
		Vector3 layerVector = new Vector3 (checkPoint.x, checkPoint.y, 15);
		Vector3 direction = new Vector3(0,0,-1);
		float dist = 40;
		int ignoreLayers = 1 << 0;
		RaycastHit nextHit;
		if (Physics.Raycast(layerVector, direction, out nextHit, dist, ignoreLayers)){
			activeobjectinterface aoi1 = (activeobjectinterface) nextHit.collider.gameObject.GetComponent("activeobjectinterface");
			if (aoi1 != null) 
				if (aoi1.getActiveObjectId() == 1)
					return s;
		}
	
		if (!collider.bounds.Contains(checkPoint)){
		
			nearPoint = collider.ClosestPointOnBounds(checkPoint);
			Vector3 delta2;
			float deltaM;
			delta2 = checkPoint - player.transform.position;
			delta2 = delta2 - (checkPoint - nearPoint);
			deltaM = delta2.magnitude;
			if (deltaM < s.magnitude || s == Vector3.zero){
				return delta2;	
			} 
		}
		
		return s;
	}
	
	
	public void Main(){
		player = GameObject.FindWithTag("Player");
		playerPhysics = (playerphysics) player.GetComponent("playerphysics");
		
		aoi = (activeobjectinterface) transform.gameObject.GetComponent("activeobjectinterface");
		aoi.setActiveObjectId(1);
		
		playerAudio = (playeraudio) player.GetComponent("playeraudio");
		defaultClips = playerAudio.wallDefaultClips;
		defaultVolumes = playerAudio.wallDefaultVolumes;
		
		soundBox = (SoundBox) gameObject.GetComponent("SoundBox");
		
		nm = gameObject.name;
		
		// Objects named "Pad1", or with "ood" in the name, get side sounds; the "ood" names also
		// switch to the wood clip sets.
		if (nm == "Pad1")
			sideSound = true;
		if (nm.Contains("ood")){
			sideSound = true;
			defaultClips = playerAudio.woodDefaultClips;
			defaultVolumes = playerAudio.woodDefaultVolumes;
		}
		
		initScriptData();
	}
		
}
