using UnityEngine;

[System.Serializable]
public class touchscript : MonoBehaviour{

	public bool endless;

	public float defaultSize;
	public float minSize;
	public float maxSize;

	public float sizeStep;

	public GameObject arrow;

	public GameObject player;

	public playerphysics playerPhysics;

	public Vector3 s;

	public Vector3 firstTouchPoint = Vector3.zero;

	public float maxArrowLength = 5f;

	public float minArrowLength = 0.5f;

	public float reduceArrowRadius = 10f;

	public Transform arrowPrefab;

	public int touchDownFinished = 0;

	public AudioClip swingClip;

	public AudioClip shootClip;
	
	public AudioClip waterShootClip;

	public lvlmanagerscript lvlManagerScript;
	
	public gamescreengui gameScreenGuiScript;

	public camerascript cameraScript;

	public Camera cam;

	// basic variables needed for multitouch

	public int lastFingerCount;

	public float baseTouchDistance;

	public float baseSize;

	public Vector3 baseOffsetPosition0;

	public Vector3 baseOffsetPosition1;
	
	public Vector3 cameraOffset = Vector3.zero;
	
	// jump points

	public Transform jumpPointPrefab;

	public GameObject[] jumpPointArr;
	
	public bool hideArrow;

	public gameStateStore stateStore;

	// --------------------------
	// init function
	// used to initialize new levels
	//
	// --------------------------
	public virtual void  init (){}

	// --------------------------
	// fixed update for the level endless mode
	// --------------------------
	public virtual void FixedUpdate (){
		// In endless mode the control box is kept at the player's height every physics step, so
		// taps keep hitting the collider as the player climbs; its centre sits at player y - 5 +
		// half the box height.
		if(endless){
			// take position of our guy
			// just get almost-bottom here
			float yPosition = player.transform.position.y - 5f + 
				transform.lossyScale.y/2;
			Vector3 newVec = transform.position; 
			newVec.y = yPosition;
			transform.position = newVec;
		}
	}

	public virtual void hideJumpPoints(){
		if(!endless){
			for(int i = 0; i < jumpPointArr.Length; i++){
				jumpPointArr[i].active = false;
			}
		}
	}

	public virtual void unhideJumpPoints(){
		if(!endless){
			for(int i = 0; i < jumpPointArr.Length; i++){
				jumpPointArr[i].active = true;
			}
		}
	}

	public virtual void orderJumpPoints(){
		if(!endless){
			switch(playerPhysics.getActiveObjectId()){
				// Only active objects with ids 1, 2 and 16 get a trajectory preview; any other id
				// leaves the points as they were.
				case 1:case 2:case 16:
					unhideJumpPoints();
					int jumpPointCnt = jumpPointArr.Length;
					float diff = 1f;
					// Points are spread evenly over one second of flight: with 4 points the times
					// are 0.25, 0.5, 0.75 and 1.0.
					float step = diff/jumpPointCnt;
					for(int i = 0; i < jumpPointCnt; i++){
						orderJumpPoint(0 + (i+1) * step, jumpPointArr[i]);
					}
					break;
			}
		}
	}
	
	public virtual void orderJumpPoint(float time, GameObject point){
		int activeObjId = playerPhysics.getActiveObjectId();
		float mass = 28f;
		if(activeObjId == 2)
			mass = 25f;
		Vector3 velocity = new Vector3(s.x,s.y,0);
		velocity.Normalize();
		// Launch speed is 0.2 * arrow length * mass along the arrow, so a 5 unit arrow with mass
		// 28 gives speed 28.
		velocity = 0.2f*s.magnitude*mass*velocity;
		Vector3 g = playerPhysics.getPlayerG();
		Vector3 playerPos = player.transform.position;
		// Standard ballistic position p + v*t + g*t*t/2; z is forced to -1 so the points draw in
		// front of the level.
		Vector3 newPos = playerPos + velocity*time + g*time*time/2f;
		newPos.z = -1f;
		point.transform.position = newPos;
	}

	// --------------------------
	// Start method - i.e. constructor here...
	// --------------------------
	public virtual void  Start (){
		defaultSize = 11f;
		minSize = 10f;
		// maximal size equals to half-width of a screen minus some offset
		// take screen width in units
		float screenWidth = Screen.height;
		screenWidth /= Screen.width;
		maxSize = screenWidth*transform.lossyScale.y/2 - 0.1f;
		// Camera size is capped at 16 and never allowed below minSize, so a narrow screen gives
		// maxSize 10.
		if(maxSize > 16f) 
			maxSize = 16f;
		if(maxSize < minSize)
			maxSize = minSize;
		sizeStep = 0.02f;
		baseSize = defaultSize;
		// create empty prefabs to be used as jump points
		if(!endless) {
			// jumpPointArr must already have its length set from the inspector; each slot is
			// replaced with a fresh instance.
			for(int i = 0; i < jumpPointArr.Length; i++){
				Transform prefab = Instantiate(jumpPointPrefab, 
				                               Vector3.zero, 
				                               jumpPointPrefab.rotation) as Transform;
				jumpPointArr[i] = prefab.gameObject;
			}
		}
		hideJumpPoints();
		// stateStore is found on the main camera; OnGUI calls isPaused on it, so it must be
		// present there.
		stateStore = Camera.main.GetComponent("gameStateStore") as gameStateStore;
	}

	// --------------------------
	// OnGUI method where the whole control is called
	// --------------------------
	public virtual void OnGUI (){
		// if level is complete then do nothing
		if(!endless && lvlManagerScript.isLvlComplete()) return;
		// handle touches
		if(!endless && isMultitouchScale()){
			// A second finger cancels any aim in progress, so releasing after a pinch does not
			// fire a shot.
			touchDownFinished = 0;
			Destroy(arrow);
		}else{
			// don't controll the level if the level pauses
			// or if there are some opened ingame menus
			if(stateStore.isPaused()) hideJumpPoints();
			// Any slowed or stopped time scale blocks input entirely, not only a full pause.
			if(Time.timeScale < 1f) return;
			// else - touch level
			// Note - a level is controlled through a box attached to a background
			// raycast to its collider
			Event e = Event.current;
			// which button pressed
			if(e.button == 0 && e.isMouse){
				// raycast to find out the touched point
				Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
				Collider collider = GetComponent("BoxCollider") as Collider;
				RaycastHit hit;
				// Input only counts when the ray hits this object's own box collider; touches
				// elsewhere are ignored.
				if( !collider.Raycast(ray, out hit, 10000)) return;
				Vector3 point = hit.point;
				point.z = 0;
				// get mouse position
				Vector2 mousePosition = (Vector2)Input.mousePosition;
				// Input.mousePosition has y up from the bottom, GUI rectangles have y down from
				// the top, so it is flipped before the menu check.
				mousePosition.y = Screen.height - mousePosition.y;
				// check whether we are under gui (top bar, bottom shadow)
				// and mouse event == MouseDown
				if(gameScreenGuiScript.menuAreaTouched(mousePosition) && e.type == EventType.MouseDown) 
					return;

				// check active object's shooting mode
				activeobjectinterface activeObjI = null;
				GameObject activeObject = playerPhysics.getActiveObject();
				if(activeObject != null)
					activeObjI = activeObject.GetComponent("activeobjectinterface") as activeobjectinterface;
				int state = 0;
				if(activeObjI != null) state = activeObjI.getShootType();
				// override for a ghost
				if(gameStateStore.ghostMode){
					// Ghost mode forces shooting mode 3 regardless of the active object's own
					// shoot type.
					state = 3;
					// hide jump points
					hideJumpPoints();
				}

				// 1. check state
				if(e.type == EventType.MouseDown && arrow != null)
					Destroy(arrow);
				// The drag start is recorded on press for every mode; renderArrow measures the
				// pull against it.
				if(e.type == EventType.MouseDown)
					firstTouchPoint = point;
				// state 1. usual shooting
				if(state == 1){
					if(e.type == EventType.MouseDown){
						commonTouchDown(point);
						orderJumpPoints();
					}
					else if(e.type == EventType.MouseDrag){
						commonTouchMove(point);
						orderJumpPoints();
					}
					else if(e.type == EventType.MouseUp){
						commonTouchUp(point);
						hideJumpPoints();
					}
					else{
					}
				}
				// state 2. instant shooting
				else if(state == 2){
					if(e.type == EventType.MouseDown){
						instantShoot();
						hideJumpPoints();
					}
				}
				// state 3. instant shooting + arrow
				else if(state == 3){
					if(e.type == EventType.MouseDown){
						instantShootWithArrowDown(point);
					}
					else if(e.type == EventType.MouseUp){
						instantShootWithArrowUp();
						hideJumpPoints();
					}
				}
			}
		}
	}

	public virtual bool isMultitouchScale(){
		// find out how many fingers are on a screen
		// well do it manually to call this function somewhere 
		// on touches update 
		float fingerCount = 0;
		foreach(Touch u in Input.touches)
			if(u.phase != TouchPhase.Canceled && u.phase != TouchPhase.Ended)
				fingerCount += 1;
		
		// if we have 2 fingers - scale size
		// we cant make anything when it is equal to one - the stupid drag-n-drop doesnt work with it
		if(fingerCount > 1){
			if(lastFingerCount < 2){
				// The start distance and finger positions are captured only on the frame the
				// second finger arrives, so a pinch is measured from its beginning.
				baseTouchDistance = (Input.touches[0].position - Input.touches[1].position).magnitude;
				baseOffsetPosition0 = Input.touches[0].position;
				baseOffsetPosition1 = Input.touches[1].position;
			}
			handleSize();
			lastFingerCount = (int)fingerCount;
			// Positions are refreshed after handleSize so the next frame's drag delta covers only
			// one frame of movement.
			baseOffsetPosition0 = Input.touches[0].position;
			baseOffsetPosition1 = Input.touches[1].position;
		}else{
			// re estimate baseSize for cam
			baseSize = cam.orthographicSize;
			lastFingerCount = (int)fingerCount;
			cameraScript.setOffset(Vector3.zero);
			cameraOffset = Vector3.zero;
		}

		return (fingerCount >= 2) ? true : false;
	}

	public virtual void handleSize(){
		// find finger distance 
		float touchDistance = (Input.touches[0].position - Input.touches[1].position).magnitude;

		// compare it to the baseTouchDistance
		float pinch = baseTouchDistance - touchDistance;

		// estimate camera size
		float newSize = baseSize + pinch * sizeStep;
		// newSize is clamped, then applied to the camera; the pan offset below goes through
		// cameraScript.
		if(newSize < minSize) newSize = minSize;
		if(newSize > maxSize) newSize = maxSize;
		cam.orthographicSize = newSize;

		// estimate camera view offset  
		Vector3 dragDelta0 = baseOffsetPosition0 - (Vector3)Input.touches[0].position;
		Vector3 dragDelta1 = baseOffsetPosition1 - (Vector3)Input.touches[1].position;
		// Only the first finger drives panning; the summed pixel delta is scaled by 0.1 before
		// reaching the camera.
		cameraOffset += dragDelta0;
		cameraScript.setOffset(cameraOffset*0.1f);
	}

	// function used to render arrow
	// from the FIRST TOUCH POINT to arrow halt (input point)
	public virtual void renderArrow(Vector3 point){
		// TAKE SHOT
		Vector3 firstVec = firstTouchPoint - player.transform.position;
		Vector3 secondVec = point - player.transform.position;
		// BASE VERIFICATION
		s = secondVec;
		// if magnitude exceeds - then rotate vector
		if(!(firstVec.magnitude < maxArrowLength)){
			// When the drag started at least maxArrowLength from the player and the finger moves
			// back inwards inside reduceArrowRadius, the arrow shrinks by how far it moved in, but
			// not below minArrowLength. Example: start 8, now 6, giving 5 - 2 = 3.
			if(secondVec.magnitude < firstVec.magnitude &&
			    secondVec.magnitude < reduceArrowRadius){
				s.Normalize();
				float arrowReducer = firstVec.magnitude - secondVec.magnitude;
				if(firstVec.magnitude > reduceArrowRadius)
					arrowReducer -= (firstVec.magnitude - reduceArrowRadius);
				float tmp = maxArrowLength - arrowReducer;
				if(tmp < minArrowLength){
					tmp = minArrowLength;
				}
				s *= tmp;
			}
		}
		// Every arrow, reduced or not, is capped at maxArrowLength, and s is the vector later
		// passed to shoot.
		if(s.magnitude > maxArrowLength){
			s.Normalize();
			s *= maxArrowLength;
		}
		// find angle between x' axis and given vector
		float cosAlpha = s.x/s.magnitude;
		float sinAlpha = s.y/s.magnitude;
		// then get angle through arccos
		float beta = Mathf.Acos(cosAlpha)*180/3.14f;
		// Acos only gives 0..180 degrees, so the sign of sin picks the lower half circle.
		if(sinAlpha < 0) beta = 360 - beta;

		// get arrow's dirrection
		arrow.transform.position = player.transform.position;
		// The arrow is stretched to the shot length, and 1.3 times as tall to keep its shape.
		arrow.transform.localScale = new Vector3(s.magnitude, 
		                                         1.3f*s.magnitude,// to make arrow adequate and simular
		                                         1);
		arrow.transform.eulerAngles = new Vector3(0,0,180 + beta);
		
		// move arrow a little forward
		if(!hideArrow){
			int z = -2;
			Vector3 newVec = arrow.transform.position; 
			newVec.z = z;
			arrow.transform.position = newVec;
		}else{
			// A hidden arrow is pushed to z -100 rather than disabled, keeping one render path.
			int z = -100;
			Vector3 newVec = arrow.transform.position; 
			newVec.z = z;
			arrow.transform.position = newVec;	
		}
	}

	// function used for instant shooting with no arrow
	public virtual void instantShoot(){
		hideArrow = true;
		// Instant shots pass a zero vector; direction and strength are left to playerPhysics.
		playerPhysics.shoot(Vector3.zero);
		audio.clip = shootClip;
	}

	// function used for instant shooting with arrow down
	public virtual void instantShootWithArrowDown(Vector3 point){
		// hide arrow while hittin the ball
		hideArrow = false;
		// TAKE SHOT
		// create new arrow on a player here
		// so arrow then will be in front of the ball
		Transform arrowClone;
		arrowClone = Instantiate(arrowPrefab, player.transform.position, Quaternion.identity) as Transform;
		// set arrow
		arrow = arrowClone.gameObject;
		// render arrow
		renderArrow(point);
		// shoot
		playerPhysics.shoot(s);
		// kill arrow
		Destroy(arrow,0.05f);
	}

	// function used for instant shooting with arrow up
	public virtual void instantShootWithArrowUp(){
	}

	// function used for common touch down case
	// within it lets temp arrow appear
	public virtual void commonTouchDown(Vector3 point){
		hideArrow = false;
		// TAKE SHOT
		// create new arrow on a player here
		// so arrow then will be in front of the ball
		Transform arrowClone;
		arrowClone = Instantiate(arrowPrefab, player.transform.position, Quaternion.identity) as Transform;
		// set arrow
		arrow = arrowClone.gameObject;
		// render arrow
		renderArrow(point);
		// set touch down finished
		touchDownFinished = 1;
		audio.clip = swingClip;
	}

	// function used for common touch down case
	// here arrow renders if possible
	public virtual void commonTouchMove(Vector3 point){
		hideArrow = false;
		// verify whether arrow has already been spawned
		if(touchDownFinished != 1)
			return;
		// TAKE SHOT
		// render arrow
		renderArrow(point);
	}

	// function used for common touch down case
	// it finishes touch and affects the ball
	public virtual void commonTouchUp(Vector3 point){
		hideArrow = false;
		// verify whether arrow has already been spawned
		if(touchDownFinished != 1)
			return;
		// TAKE SHOT
		// shoot
		playerPhysics.shoot(s);
		// disable touch down event
		touchDownFinished = 0;
		// kill arrow
		Destroy(arrow);
		// Only the clip is set here; nothing in this class plays it.
		audio.clip = shootClip;
	}

	public virtual float getMaxArrowLength(){
		return maxArrowLength;
	}
	
	// --------------------------
	// Main method - called on create, afther Start
	// --------------------------
	public virtual void  Main (){
		// Every reference here is looked up by tag or on the main camera; a missing player makes
		// the following lines throw.
		player = GameObject.FindWithTag("Player");
		playerPhysics = player.GetComponent("playerphysics") as playerphysics;
		if(!endless) lvlManagerScript = player.GetComponent("lvlmanagerscript") as lvlmanagerscript;
		gameScreenGuiScript = Camera.main.GetComponent("gamescreengui") as gamescreengui;
		cameraScript = Camera.main.GetComponent("camerascript") as camerascript;
		cam = Camera.main;
		init();
	}
}
