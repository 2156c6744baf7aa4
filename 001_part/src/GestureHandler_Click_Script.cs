/*
 * Turns left-button mouse events from the GUI event loop into three events: a drag event on every
 * press and drag, and on release a click event if the pointer ended near where it went down, then
 * a touch-out event. The distance of the most recent release from its press is kept in a static
 * field that every instance shares.
 */
using UnityEngine;

public class GestureHandler_Click_Script : MonoBehaviour {
	public delegate void ClickDelegate(Vector2 point);
	public delegate void DragDelegate(Vector2 point);
	public delegate void TouchOutDelegate(Vector2 point);

	public event ClickDelegate Clicked;
	public event DragDelegate onDrag;
	public event TouchOutDelegate onTouchOut;

    public static float lastClickDS = 0;

	private Vector2 downPoint;
	/// <summary>
	/// A release counts as a click when its straight-line distance from the press is at most this
	/// many GUI pixels.
	/// </summary>
	private int clickSquareFactor = 100;
	// Use this for initialization
	void Start () {
		// Each event gets an empty handler, so raising it after Start never finds it null.
		Clicked += new ClickDelegate (ClickedEmpty);
		onDrag += new DragDelegate (onDragEmpty);
		onTouchOut += new TouchOutDelegate (onTouchOutEmpty);
	}

	void OnGUI () {
	
		Event e = Event.current;
		if (e.button == 0 && e.isMouse) {
			if (e.type == EventType.MouseDown) {
				downPoint = e.mousePosition;
			}
			if ((e.type == EventType.MouseDown) || (e.type == EventType.MouseDrag)) {
				onDrag (e.mousePosition);
			}
			if (e.type == EventType.MouseUp) {
				Vector2 upPoint = e.mousePosition;
                Vector2 maxDS = upPoint - downPoint;
                // For example, a press at (10,10) and a release at (70,90) give a distance of 100,
                // which still counts as a click.
                lastClickDS = maxDS.magnitude;
                if (maxDS.magnitude <= clickSquareFactor) {
                    Clicked(e.mousePosition);
				}
				onTouchOut(upPoint);
			}
			
		}
	}

	void ClickedEmpty(Vector2 point) {}
	void onDragEmpty(Vector2 point) {}
	void onTouchOutEmpty(Vector2 point) {}
}
