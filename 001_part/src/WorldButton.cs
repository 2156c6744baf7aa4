/*
 * Places a clickable IMGUI button over a world-space gizmo object. The constructor converts a size
 * in world units into pixels. Each check call projects the gizmo onto the screen, draws the text
 * label (with an optional black shadow offset by one pixel) and then an empty-text button centered
 * on the gizmo. A click counts only when the camera's gameStateStore reports no loading. hide
 * toggles the gizmo's renderer and shifts it 100 units along z. check uses GUI calls, so it has to
 * run inside OnGUI.
 */
using UnityEngine;

// Can work only with 2 sides and flat-squares as an object
public class WorldButton {

	public GameObject gizmo = null;
	public string text;
	public GUIStyle style = null;
	public bool shadow = false;
	public Rect rect = new Rect(0, 0, 0, 0);

	bool firstHide = true;

	public GameObject[] elements = null;

	public Transform transform = null;

	public GUIStyle shadowStyle = null;

	// Position of Sprite acc to Gizmo
	float xOffsetWorld = 0;
	float yOffsetWorld = 0;

	gameStateStore stateStore;

	Vector3 originalPos;

	/// <summary>
	/// The rect's x and y act as label offsets from the gizmo in world units. Its width and height
	/// are world lengths measured from the origin through Camera.main, so the main camera must be
	/// in place before construction.
	/// </summary>
	public WorldButton(GameObject _gizmo, Rect _rect, GUIStyle _style, bool _shadow) {
		gizmo = _gizmo;
		style = _style;
		rect = _rect;
		shadow = _shadow;
		transform = gizmo.transform;

		// Size correction
		float width = Mathf.Abs(Camera.main.WorldToScreenPoint(Vector3.zero).x - Camera.main.WorldToScreenPoint(new Vector3(rect.width, 0, 0)).x );
		float height = Mathf.Abs(Camera.main.WorldToScreenPoint(Vector3.zero).y - Camera.main.WorldToScreenPoint(new Vector3(0, rect.height, 0)).y);
		rect.width = width; 
		rect.height = height;

		xOffsetWorld = rect.x;
		yOffsetWorld = rect.y;

		// With shadow on, the background moves to the shadow style and the main style is copied
		// with an empty background. The background is then drawn once, under the shadow, instead
		// of again over it.
		shadowStyle = new GUIStyle(style);
		shadowStyle.normal.textColor = Color.black;

		if(shadow) {
			GUIStyle emptyStyle = new GUIStyle();

			// Separate shadow and text rendering
			shadowStyle.normal.background = style.normal.background;

			style = new GUIStyle(style);
			style.normal.background = emptyStyle.normal.background;
		}

		stateStore = 
			(gameStateStore)Camera.main.GetComponent("gameStateStore");

		originalPos = gizmo.transform.localPosition;
	}

	// This button is pressed or not
	public bool check() {	

		hide(false);

		// Screen y grows upward while GUI y grows downward, hence Screen.height minus screenPos.y
		// below.
		Vector2 screenPos = (Vector2)Camera.main.WorldToScreenPoint(gizmo.transform.position);

		float xOffset = worldSize2ScrSize(xOffsetWorld);

		rect.x = screenPos.x - rect.width / 2 + xOffset;

		float yOffset = worldSize2ScrSize(yOffsetWorld);

		rect.y = Screen.height - screenPos.y - (rect.height / 2 + yOffset);

		if(shadow) {
			GUI.Label(new Rect(rect.x - 1, rect.y + 1, rect.width, rect.height), text, shadowStyle);
		}

		GUI.Label(new Rect(rect.x, rect.y, rect.width, rect.height), text, style);

		// Text is not aligned, so correction is needed
		rect.x = screenPos.x - rect.width / 2;
		// The offsets apply only to the label; the clickable rect is re-centered on the gizmo
		// without them.
		rect.y = Screen.height - screenPos.y - rect.height / 2;

		// A click while loading is swallowed and reported as false.
		if(GUI.Button(rect, string.Empty, style)) {
			if(stateStore.isLoading())
				return false;

			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Same as check, but leaves the gizmo's visibility alone.
	/// </summary>
	public bool checkWithoudUnhide() {	
		Vector2 screenPos = (Vector2)Camera.main.WorldToScreenPoint(gizmo.transform.position);
		
		float xOffset = worldSize2ScrSize(xOffsetWorld);
		
		rect.x = screenPos.x - rect.width / 2 + xOffset;
		
		float yOffset = worldSize2ScrSize(yOffsetWorld);
		
		rect.y = Screen.height - screenPos.y - (rect.height / 2 + yOffset);
		
		if(shadow) {
			GUI.Label(new Rect(rect.x - 1, rect.y + 1, rect.width, rect.height), text, shadowStyle);
		}
		
		GUI.Label(new Rect(rect.x, rect.y, rect.width, rect.height), text, style);
		
		// Text is not aligned, so correction is needed
		rect.x = screenPos.x - rect.width / 2;
		rect.y = Screen.height - screenPos.y - rect.height / 2;

		if(GUI.Button(rect, string.Empty, style)) {
			if(stateStore.isLoading())
				return false;
			
			return true;
		}
		
		return false;
	}

	public void hide(bool value) {
		// Returns early when the gizmo is already in the requested state, except on the very first
		// call. Every real change shifts z by 100, so this check keeps per-frame hide(true) calls
		// from pushing the gizmo further away.
		if(gizmo.renderer.enabled == !value 
		&& !firstHide) return;
		
		firstHide = false;
		
		gizmo.renderer.enabled = !value;
		if(value) {
			gizmo.transform.position += new Vector3(0, 0, -100);
		}
		else {
			gizmo.transform.position += new Vector3(0, 0, 100);
		}
	}

	// Alignment methods
	// Set screen position
	public void setScreenPosition(Vector2 screenPos) {
		// Moves the transform to the world point under a screen position, forcing z to 0; the
		// other overload takes z as an argument.
		Vector3 newPos = Camera.main.ScreenToWorldPoint(screenPos);
		newPos.z = 0;
		transform.position = newPos;
	}
	
	// Set screen position
	public void setScreenPosition(Vector2 screenPos, float z) {
		Vector3 newPos = Camera.main.ScreenToWorldPoint(screenPos);
		newPos.z = z;
		transform.position = newPos;
	}

	// Size methods
	public static float worldSize2ScrSize(float v) {
		Vector3 a = new Vector3(v, 0, 0);
		Vector3 b = new Vector3(0, 0, 0);
		
		// Projects two world points v apart on x and returns their screen x difference.
		// scrSize2WorldSize does the reverse through ScreenToWorldPoint.
		b = Camera.main.WorldToScreenPoint(a) - Camera.main.WorldToScreenPoint(b);

		return b.x;
	}
	
	public static float scrSize2WorldSize(float v) {
		Vector3 a = new Vector3(v, 0, 0);
		Vector3 b = new Vector3(0, 0, 0);
		
		
		b = Camera.main.ScreenToWorldPoint(a) - Camera.main.ScreenToWorldPoint(b);
		
		return b.x;
	}
}
