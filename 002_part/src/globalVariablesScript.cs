using UnityEngine;

/// <summary>
/// Static fields are shared by every scene, and this class never resets them.
/// </summary>
[System.Serializable]
public class globalVariablesScript : MonoBehaviour {
	
	
	//use for eyes animation state
	[System.NonSerialized]
	public static int eyesState = 0;
	//use to show UI elements 
	[System.NonSerialized]
	public static float lastUiTime = 0;
	[System.NonSerialized]
	public static bool purchaseBusy = false;
	[System.NonSerialized]
	public static bool ghostMenuShown = false;

	public virtual void Main(){}
}
