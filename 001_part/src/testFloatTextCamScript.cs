using UnityEngine;

// Test script used for attaching floatingText object
public class testFloatTextCamScript : MonoBehaviour {
	
	public GameObject floatTextPrefab = null;
	
	/// <summary>
	/// Shows the text once on start. floatTextPrefab must be set in the inspector.
	/// </summary>
	void Start () {	
		FloatText.showText(floatTextPrefab, "U r amazing!");
	}
}
