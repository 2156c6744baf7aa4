/*
 * Spawns bubbles at this object's position on a fixed interval. init instantiates bubblePrefab
 * once, copies start, finish, speed and shootV into its bubblescript, and deactivates it to serve
 * as a template. FixedUpdate clones that template every bubbleRate seconds. Each clone is turned
 * to y = 180, stored in bubbleArr and activated. emitBubble relies on bubbleObj having been set by
 * init.
 */
using UnityEngine;

[System.Serializable]
public class bubbleemitterscript : MonoBehaviour {

	public float bubbleRate = 3;
	public float speed = 4;
	public float shootV = 30;
	public Vector3 start;
	public Vector3 finish;
	public UnityScript.Lang.Array bubbleArr = new UnityScript.Lang.Array();
	public float lastCrtTime = 0;
	public Transform bubblePrefab;
	public GameObject bubbleObj;

	public virtual void FixedUpdate (){
		// With bubbleRate 3 and lastCrtTime 0, the first bubble appears once Time.time passes 3.
		if(Time.time - lastCrtTime > bubbleRate){
			lastCrtTime = Time.time;
			emitBubble();
		}
	}

	public virtual void emitBubble (){
		GameObject b = (GameObject)Instantiate(bubbleObj, this.transform.position, Quaternion.identity);

		var angles = b.transform.eulerAngles;
		angles.y = 180;
		b.transform.eulerAngles = angles;
		bubbleArr.Push(b);
		b.active = true;
		
	}

	public virtual void init (){
		Transform b = (Transform)Instantiate(bubblePrefab, this.transform.position, Quaternion.identity);
		
		bubbleObj = b.gameObject;
		bubblescript scr = null;
		scr = (bubblescript)bubbleObj.GetComponent("bubblescript");
		scr.start = start;
		scr.finish = finish;
		scr.speed = speed;
		scr.shootV = shootV;
		
		// Clones copy the template's inactive state, which is why emitBubble activates each one.
		bubbleObj.active = false;
	}

	public virtual void Main (){
		init();
	}

}
