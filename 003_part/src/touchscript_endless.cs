using UnityEngine;

[System.Serializable]
public class touchscript_endless : MonoBehaviour{
	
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
	public float minArrowLength = 0.5f; // невозможно сделать нормально... крупные шары не пойдут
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
	// basic variables needed for multitouch
	
	public int lastFingerCount;

	public float baseTouchDistance;

	public float baseSize;

	public Vector3 baseOffsetPosition0;
	
	public Vector3 baseOffsetPosition1;
	
	public Vector3 cameraOffset = Vector3.zero;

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
		// take position of our guy
		// just get almost-bottom here
		float yPosition = player.transform.position.y - 5f + 
			transform.lossyScale.y/2;
		// The control box always follows the player; its centre stays at player y - 5 + half the
		// box height.
		Vector3 newVec = transform.position; 
		newVec.y = yPosition;
		transform.position = newVec;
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
		// This is the height/width ratio; a 1080x1920 portrait screen gives 1.78.
		screenWidth /= Screen.width;
		maxSize = screenWidth*transform.lossyScale.y/2 - 0.1f;
		// Camera size is capped at 16 and never below minSize.
		if(maxSize > 16f) 
			maxSize = 16f;
		if(maxSize < minSize)
			maxSize = minSize;
		sizeStep = 0.02f;
		baseSize = defaultSize;
	}

	// --------------------------
	// OnGUI method where the whole control is called
	// --------------------------
	public virtual void OnGUI (){
		// if level is complete then do nothing
		if(lvlManagerScript.isLvlComplete()) return;
		// handle touches
		if(isMultitouchScale()){
			// A second finger cancels the aim so lifting after a pinch does not shoot.
			touchDownFinished = 0;
			Destroy(arrow);
		}else{
			// don't controll the level if the level pauses
			// or if there are some opened ingame menus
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
				// Only hits on this object's box collider are taken as input.
				if( !collider.Raycast(ray, out hit, 10000)) return;
				Vector3 point = hit.point;
				point.z = 0;
				// get mouse position
				Vector2 mousePosition = (Vector2)Input.mousePosition;
				// Flip from bottom-up screen y to top-down GUI y before the menu check.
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

				// 1. check state
				if(e.type == EventType.MouseDown && arrow != null)
					Destroy(arrow);
				// The press point is kept as the drag origin that renderArrow measures against.
				if(e.type == EventType.MouseDown)
					firstTouchPoint = point;
				// state 1. usual shooting
				if(state == 1){
					if(e.type == EventType.MouseDown)
						commonTouchDown(point);
					else if(e.type == EventType.MouseDrag)
						commonTouchMove(point);
					else if(e.type == EventType.MouseUp)
						commonTouchUp(point);
					else{
					}
				}
				// state 2. instant shooting
				else if(state == 2){
					if(e.type == EventType.MouseDown)
						instantShoot();
				}
				// state 3. instant shooting + arrow
				else if(state == 3){
					if(e.type == EventType.MouseDown){
						instantShootWithArrowDown(point);
					}
					else if(e.type == EventType.MouseUp){
						instantShootWithArrowUp();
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
				// Base distance and positions are taken only when the second finger first appears.
				baseTouchDistance = (Input.touches[0].position - Input.touches[1].position).magnitude;
				baseOffsetPosition0 = Input.touches[0].position;
				baseOffsetPosition1 = Input.touches[1].position;
			}
			handleSize();
			lastFingerCount = (int)fingerCount;
			// Refreshed after handleSize so the next delta spans one frame.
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
		// newSize is clamped, then applied to the camera.
		if(newSize < minSize) newSize = minSize;
		if(newSize > maxSize) newSize = maxSize;
		cam.orthographicSize = newSize;
		
		// estimate camera view offset  
		Vector3 dragDelta0 = baseOffsetPosition0 - (Vector3)Input.touches[0].position;
		Vector3 dragDelta1 = baseOffsetPosition1 - (Vector3)Input.touches[1].position;
		// Panning follows the first finger only, scaled by 0.1.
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
			// With a far start, pulling back inside reduceArrowRadius shortens the arrow by the
			// distance moved in, floored at minArrowLength; start 8, now 6 gives 3.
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
		// Every arrow is capped at maxArrowLength before it becomes the shot vector.
		if(s.magnitude > maxArrowLength){
			s.Normalize();
			s *= maxArrowLength;
		}
		// find angle between x' axis and given vector
		float cosAlpha = s.x/s.magnitude;
		float sinAlpha = s.y/s.magnitude;
		// then get angle through arccos
		float beta = Mathf.Acos(cosAlpha)*180/3.14f;
		// Acos covers 0..180 degrees; negative sin selects the lower half.
		if(sinAlpha < 0) beta = 360 - beta;
		
		// get arrow's dirrection
		arrow.transform.position = player.transform.position;
		// Here the arrow keeps equal width and height, both the shot length.
		arrow.transform.localScale = new Vector3(s.magnitude, 
		                                         s.magnitude,// to make arrow adequate and simular
		                                         1);
		arrow.transform.eulerAngles = new Vector3(0,0,180 + beta);
		
		// move arrow a little forward
		int z = -2;
		Vector3 newVec = arrow.transform.position; 
		newVec.z = z;
		arrow.transform.position = newVec;
	}
	
	// function used for instant shooting with no arrow
	public virtual void instantShoot(){
		playerPhysics.shoot(Vector3.zero);
		audio.clip = shootClip;
	}
	
	// function used for instant shooting with arrow down
	public virtual void instantShootWithArrowDown(Vector3 point){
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
		// The clip is only assigned, not played, here.
		audio.clip = shootClip;
	}

	public virtual float getMaxArrowLength(){
		return maxArrowLength;
	}
	
	// --------------------------
	// Main method - called on create, afther Start
	// --------------------------
	public virtual void  Main (){
		player = GameObject.FindWithTag("Player");
		playerPhysics = player.GetComponent("playerphysics") as playerphysics;
		lvlManagerScript = player.GetComponent("lvlmanagerscript") as lvlmanagerscript;
		gameScreenGuiScript = Camera.main.GetComponent("gamescreengui") as gamescreengui;
		cameraScript = Camera.main.GetComponent("camerascript") as camerascript;
		cam = Camera.main;
		init();
	}
}
