/*
 * After a left mouse event, captures up to scrNum screenshots named scr0.png onward, at most fps
 * per second; Main sets a 256 by 256 window.
 */
using UnityEngine;

public class ScreenShotsScript : MonoBehaviour {
	public bool rec;
	public int scrNum = 64;
	public int i;
	public float fps = 32;
	public float lrt;

	public virtual void FixedUpdate () {
		if (rec)
			if (i < scrNum)
				if (Time.time - lrt > 1 / fps) {
					Application.CaptureScreenshot("scr" + i + ".png");
					i ++;
					lrt = Time.time;
				}
	}

	public virtual void OnGUI () {
		Event e = Event.current;
		if (e.button == 0)
			if (e.isMouse == true)
				rec=true;
	}

	public virtual void Main () { Screen.SetResolution(256, 256, false, 60);
    }
}
