/*
 * Reads left-button mouse events in the GUI loop to detect horizontal swipes. While the button is
 * held, each drag raises a swipe event with the step since the previous drag. On release, the last
 * pressed-or-dragged point is compared with the press point, and one of the left, right or
 * no-swipe events is raised. The touched flag links these calls, so only the first press or drag
 * of a gesture resets the step origin.
 */
using UnityEngine;

public class GestureHandler_Swipe_Script : MonoBehaviour {
	
	public delegate void SwipeDelegate(Vector2 ds, Vector2 point, Vector2 startPoint, Vector2 lastPoint);
	public delegate void SwipeLeftDelegate(Vector2 ds);
	public delegate void SwipeRightDelegate(Vector2 ds);
	public delegate void NoSwipeDelegate();
	
	public event SwipeDelegate Swiped;
	public event SwipeLeftDelegate SwipedLeft;
	public event SwipeRightDelegate SwipedRight;
	public event NoSwipeDelegate NoSwiped;

	private Vector2 startPoint;
	private Vector2 point;
	private Vector2 lastPoint; // last point in previous cycle of calculation
	private bool touched = false;

	// Use this for initialization
	void Start () {
		Swiped += new SwipeDelegate (swipeEmpty);
		SwipedLeft += new SwipeLeftDelegate (swipeEmptySide);
		SwipedRight += new SwipeRightDelegate (swipeEmptySide);
		NoSwiped += new NoSwipeDelegate (noSwipeEmpty);
	}

	void swipeEmpty(Vector2 ds, Vector2 point, Vector2 startPoint, Vector2 lastPoint) {}
	void swipeEmptySide(Vector2 ds) {}
	void noSwipeEmpty() {}

	void OnGUI () {
	
		Event e = Event.current;
		if (e.button == 0 && e.isMouse) {
			if (e.type == EventType.MouseDown) {
				startPoint = e.mousePosition;
				// lastPoint is reset only on the first press of a gesture, so the first drag step
				// is measured from the press point.
				if (!touched) {
					lastPoint = startPoint;
				}
				touched = true;
				point = e.mousePosition;
			}
			if (e.type == EventType.MouseDrag) {
				point = e.mousePosition;
				// A drag that arrives with no press seen since the last release starts from its
				// own position, so its first step is zero.
				if (!touched) {
					lastPoint = point;
				}
				Swiped(point - lastPoint, point,startPoint, lastPoint);
				touched = true;
				lastPoint = point;
			}
			if (e.type == EventType.MouseUp) {
				// The release position is not read here; point holds the last press or drag
				// position. With a press at x=100 and a last drag at x=98, the swipe goes left
				// with ds.x=-2. A net move of 1 pixel or less counts as no swipe.
				if (point.x < startPoint.x - 1) {
					SwipedLeft(point - startPoint);
				}
				else
					if (point.x > startPoint.x + 1) {
						SwipedRight(point - startPoint);
					}
					else {
						NoSwiped();
					}
				touched = false;
			}
			
		}
	}
}
