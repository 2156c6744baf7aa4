/*
 * Makes a trigger volume behave as water for the object tagged "Player". On entry, or while
 * staying with no active object, onPlayerCollision damps the velocity, clears burning, swaps the
 * trail to the water trail and makes this object the active one. calculatePlayerPhysics then
 * applies a weak gravity and moves the player, and it calls leaveWater once the player is over 0.5
 * units outside the bounds. leaveWater, also reached from trigger exit, boosts the velocity and
 * detaches the player. Main collects references, then initScriptData sets id 9 and shoot type 3
 * and runs one collidePlayer while init blocks reactions.
 */
using UnityEngine;

[System.Serializable]
public class waterscript : MonoBehaviour {
	
	public playerphysics playerPhysics;
	public playerrender playerRender;
	public GameObject player;
	public MakeWaterScript makeWaterScript;
	
	public Vector3 lastContactNormal;
	
	public SoundBox soundBox;
	
	
	public int init = 1; // установка стартового значения скорости игрока 
		
		
	public void Play(){
		Play (0);
	}
	
	/// <summary>
	/// Silent when sound is off or there is no SoundBox.
	/// </summary>
	public void Play(int track){
		if (!gameStateStore.isSound()) {return;}
		if (soundBox != null){
			soundBox.Play(track);
		}
	}
	
	public void Stop(){
		if (soundBox != null){
			soundBox.Stop();
		}
	}
	
	
	public void Update(){
	}
	
	
	/// <summary>
	/// With a deltaTime of 0.02, gravity adds (0,-0.08,0) to the velocity, and the player then
	/// moves by the velocity times 0.02.
	/// </summary>
	public void calculatePlayerPhysics(){
		if (!collider.bounds.Contains(player.transform.position))
		if ((player.transform.position - collider.ClosestPointOnBounds(player.transform.position)).magnitude > 0.5f)
			leaveWater(); 
		
		float timeCoof = Time.deltaTime;
		
		//ускорение за счет гравитации
		Vector3 velocityGravity = new Vector3(0,-4,0);
		
		//рассчет приращения и добавление к v
		Vector3 velocityAdd = velocityGravity*timeCoof;
		playerPhysics.setPlayerV(playerPhysics.getPlayerV() + velocityAdd);
		
		//рассчет смещения и добавление к позиции
		Vector3 move = playerPhysics.getPlayerV()*timeCoof;
		player.transform.position = player.transform.position + move;
		
	}
	
	/// <summary>
	/// The speed is fixed at 12 whatever the length of dir; only its direction is used.
	/// </summary>
	public void shoot(Vector3 dir){
		float oldSpeed = 12;
		float speed = oldSpeed; 
		
		dir.Normalize();
		
		playerPhysics.setPlayerV(speed*dir);
		Play();
	}
	
	public void OnTriggerEnter(Collider other){
		if (other.gameObject.tag != "Player") return;
		
		makeWaterScript.splash(player.transform.position);
		
		onPlayerCollision(Vector3.zero, 0);
	}
	
	public void OnTriggerStay(Collider other){
		if (other.gameObject.tag != "Player") return;
		
		// Entry is retried only while the player is attached to nothing.
		if (playerPhysics.getActiveObject() == null) onPlayerCollision(Vector3.zero, 0);
	}
	
	public void OnTriggerExit(Collider other){
		if (other.gameObject.tag != "Player") return;
		
		leaveWater();
	}
		
	/// <summary>
	/// Acts only while this water is the active object, so the exit splash and the 2.5x boost
	/// happen once per stay: (0,4,0) becomes (0,10,0).
	/// </summary>
	public void leaveWater(){
		if (playerPhysics.getActiveObject() != gameObject) return;
		Play(2);
		makeWaterScript.splash(player.transform.position);
		
		playerRender.setTailState(true);
		playerRender.setWaterTailState(false);
		
		playerPhysics.setPlayerV(playerPhysics.getPlayerV()*2.5f);
		playerPhysics.setActiveObject(null);
	}
	
	/// <summary>
	/// Uses the same layer-9 raycast check as the walls, with only two rays from the current
	/// position.
	/// </summary>
	public void collidePlayer(){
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
		
			gameObject.layer = obj_layer;
			return;
		}
			
		 gameObject.layer = obj_layer;
		
			 
		/* если точка контакта не принадлежит платформе - выход			
		*/
		if (( hit.collider ).gameObject != gameObject){

			return;
		}
		
		if (hit.normal == Vector3.zero ) playerPhysics.setActiveObject(null);

		else {if (init == 1) return; //чтобы не делался ouchsound
				onPlayerCollision(hit.normal, hit.distance);}
	}
	
	public void onPlayerCollision(Vector3 normal, float distance){
		
		// Contact is ignored while any active object is set, so re-entry doesn't repeat the splash
		// or the damping.
		if (playerPhysics.getActiveObject() != null) return;
		
		Play (1);
		playerPhysics.isBurning = false;
		
		playerRender.setFireTailState(false);
		//оставить шлейф воды
		
		playerPhysics.setPlayerV(playerPhysics.getPlayerV()/5f);
		playerPhysics.setActiveObject(gameObject);
		
		playerRender.setTailState(false);
		playerRender.setWaterTailState(true);
	}
	
	public void initScriptData(){
		activeobjectinterface aoi = (activeobjectinterface) GetComponent("activeobjectinterface");
		aoi.setActiveObjectId(9);
		aoi.setShootType(3);
		collidePlayer();
		init = 0;
	}
		
	public void Main(){
		
		player = GameObject.FindWithTag("Player");
		playerPhysics = (playerphysics) player.GetComponent("playerphysics");
		playerRender = (playerrender) player.GetComponent("playerrender");
		makeWaterScript = (MakeWaterScript) GetComponent("MakeWaterScript");
		
		soundBox = (SoundBox) gameObject.GetComponent("SoundBox");
		
		initScriptData();
	}	

}
