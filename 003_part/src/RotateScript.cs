/*
 * Spins the object about z (or about y when yAxis is set) at angleSpeed degrees per second in
 * FixedUpdate, keeping angle near the range -360 to 360. init seeds angle from the current world
 * or local z rotation and freezes objects named Saw1 or Saw2 through isSaw.
 */
using UnityEngine;

using Boo.Lang.Runtime;

[System.Serializable]
public class RotateScript : MonoBehaviour
{
	public float angle;
	public float angleSpeed = 360;
	public bool localRotation;
	public bool yAxis;
	public bool isSaw;
	public virtual void init ()
	{
		if (!(localRotation)) {
			angle = (transform.eulerAngles.z);
		} else {
			angle = (transform.localEulerAngles.z);
		}
		if (transform.gameObject.name == "Saw1" || transform.gameObject.name == "Saw2") {
			isSaw = true;
		}
	}
	
	public virtual void FixedUpdate ()
	{
		if (isSaw) {
			return;
		}
		var dt = Time.deltaTime;
		var shift = angleSpeed * dt;
		angle += shift;
		// At most one wrap per step: angle 350 plus a shift of 20 gives 370, which becomes 10.
		if (!(angle <= 360)) {
			angle -= 360;
		}
		if (!(angle >= -360)) {
			angle += 360;
		}
		if (!(localRotation)) {
			transform.eulerAngles = new Vector3 (0, 180, angle);
		} else {
			transform.localEulerAngles = new Vector3 (0, 0, angle);
		}
		if (yAxis) {
			// This replaces the z rotation set just above with a pure y rotation.
			transform.eulerAngles = new Vector3 (0, angle, 0);
		}
	}
	
	public virtual float getAngle ()
	{
		return angle;
	}

	public virtual float getRealAngle ()
	{
		// Example: angle 90 returns 270.
		return (360 - angle);
	}

	public virtual void setSpeed (object value)
	{
		angleSpeed = RuntimeServices.UnboxSingle (value);
	}

	public virtual void Main ()
	{
		init ();
	}
}
