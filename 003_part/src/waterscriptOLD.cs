/*
 * Stretches this object's z scale a hundredfold while the player is inside its trigger, and
 * OnTriggerExit divides it back by 100.
 */
using UnityEngine;

[System.Serializable]
public class waterscriptOLD : MonoBehaviour {
	
	public waterscriptOLD(){
	}
	
	public void Update(){
		
	}
	
	public void OnTriggerEnter(Collider other){
		if (other.gameObject.tag != "Player") return;
		
		Vector3 distBefore = transform.localScale;
		transform.localScale = new Vector3(distBefore.x, distBefore.y, distBefore.z * 100);
	}
	
	public void OnTriggerExit(Collider other){
		if (other.gameObject.tag != "Player") return;
		
		Vector3 distBefore = transform.localScale;
		transform.localScale = new Vector3(distBefore.x, distBefore.y, distBefore.z / 100);
	}
	
	public void Main(){
	}	
}
