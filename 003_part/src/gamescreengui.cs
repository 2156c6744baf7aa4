using UnityEngine;

/// <summary>
/// Sits on the main camera and tells the touch scripts whether a GUI point (y down from the top)
/// lies on the in-game menu, so that a tap there does not aim.
/// </summary>
[System.Serializable]
public class gamescreengui : MonoBehaviour {
	
	// InGameMenuScript puts its pause and ghost buttons 12 pixels below the top; the ghost button,
	// the lower of the two, reaches 2.5 world units further down.
	public float topBarMargin = 12;
	public float topBarHeight = 2.5f;
	// The shadow strip along the bottom edge, in world units.
	public float bottomStripHeight = 1f;
	
	public virtual bool menuAreaTouched(Vector2 guiPoint){
		float unit = Mathf.Abs(Camera.main.WorldToScreenPoint(Vector3.up).y - Camera.main.WorldToScreenPoint(Vector3.zero).y);
		if(guiPoint.y <= topBarMargin + topBarHeight * unit) return true;
		return guiPoint.y >= Screen.height - bottomStripHeight * unit;
	}
}
