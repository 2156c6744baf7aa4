/*
 * Makes the camera follow the player and keeps its view inside the area of the object named
 * TouchTrigger. Main looks up the player, its physics, TouchTrigger and the Camera. Start picks a
 * background colour from the player's location id. LateUpdate runs after every Update of the
 * frame. It moves the camera to the player's position plus offset, leaving x alone when xStatic is
 * set, and checkBorders then clamps the result.
 */
using UnityEngine;

[System.Serializable]
public class camerascript : MonoBehaviour {

	public playerphysics playerPhysics;
	public GameObject player;
	public GameObject touchTrigger;
	public Camera cam;
	public Vector3 offset;
	public bool xStatic = false;
	public GameObject bg;
	
	public gameStateStore stateStore;
	
	public bool first = true;

	public virtual void Start (){
		lvlmanagerscript lvl_mgr = null;
		lvl_mgr = (lvlmanagerscript)player.GetComponent("lvlmanagerscript");
		var locId = lvl_mgr.getCurrentLocId();
		
		var col = new Color();
		
		// Locations 1 and 2 share one colour and location 3 uses a darker one. Any other id leaves
		// all channels at 0.
		switch(locId){
		case 1:
			col.r = 88.0f / 255.0f;
			col.g = 155.0f / 255.0f;
			col.b = 201.0f / 255.0f;
			
			break;
		case 2:
			col.r = 88.0f / 255.0f;
			col.g = 155.0f / 255.0f;
			col.b = 201.0f / 255.0f;
			
			break;
		case 3:
			col.r = 20.0f / 255.0f;
			col.g = 56.0f / 255.0f;
			col.b = 94.0f / 255.0f;
			
			break;
		}
		cam.backgroundColor = col;
	}

	public virtual void LateUpdate (){
		move();
	}

	public virtual void unres (){
		var a = Time.timeScale;
		Time.timeScale = 0;
		Time.timeScale = a;
	}

	public virtual void move (){
		if(!xStatic){
			var posX = transform.position; posX.x = player.transform.position.x + offset.x; transform.position = posX;
		}
		var posY = transform.position; posY.y = player.transform.position.y + offset.y; transform.position = posY;
		this.checkBorders();
	}

	public virtual void checkBorders (){
		// An orthographic view is twice orthographicSize tall and aspect times that wide. Size 5
		// and aspect 1.5 give h = 10 and w = 15.
		var h = cam.orthographicSize * 2;
		var w = h * cam.aspect;
		
		// The trigger's lossyScale is treated as the extent of the allowed area, centred on its
		// position.
		var xL = touchTrigger.transform.position.x - touchTrigger.transform.lossyScale.x / 2;
		var xLC = xL + w / 2;
		
		var xR = touchTrigger.transform.position.x + touchTrigger.transform.lossyScale.x / 2;
		var xRC = xR - w / 2;
		
		// For a trigger at x = 0 with width 40 and w = 15: xL = -20, xLC = -12.5, xR = 20 and xRC
		// = 12.5, so the camera's x is clamped to [-12.5, 12.5]. If the view is at least as wide
		// as the area, the camera is centred on the trigger instead.
		if(w < touchTrigger.transform.lossyScale.x){
			if(transform.position.x < xLC){ var pos = transform.position; pos.x = xLC; transform.position = pos; }
			if(transform.position.x > xRC){ var pos = transform.position; pos.x = xRC; transform.position = pos; }
			}else{ var pos = transform.position; pos.x = touchTrigger.transform.position.x; transform.position = pos; }
		
		var yL = touchTrigger.transform.position.y - touchTrigger.transform.lossyScale.y / 2;
		var yLC = yL + h / 2;
		
		var yR = touchTrigger.transform.position.y + touchTrigger.transform.lossyScale.y / 2;
		var yRC = yR - h / 2;
		
		// The same clamp is applied vertically using h and the trigger's y scale.
		if(h < touchTrigger.transform.lossyScale.y){
			if(transform.position.y < yLC){ var pos = transform.position; pos.y = yLC; transform.position = pos; }
			if(transform.position.y > yRC){ var pos = transform.position; pos.y = yRC; transform.position = pos; }
			}else{ var pos = transform.position; pos.y = touchTrigger.transform.position.y; transform.position = pos; }
	}

	/// <summary>
	/// Returns the same h that checkBorders computes, and getWorldWidth the same w.
	/// </summary>
	public virtual float getWorldHeight (){
		return cam.orthographicSize * 2;
	}

	public virtual float getWorldWidth (){
		return this.getWorldHeight() * cam.aspect;
	}

	public virtual void setOffset ( Vector3 value  ){
		offset = value;
	}

	public virtual void Main (){
		
		player = GameObject.FindWithTag("Player");
		
		playerPhysics = (playerphysics)player.GetComponent("playerphysics");
		touchTrigger = GameObject.Find("TouchTrigger");
		cam = (Camera)GetComponent("Camera");
		
	}

}
