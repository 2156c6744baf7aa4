/*
 * Spins the object at angleSpeed degrees per second around all three axes at once, reversed when
 * left is set. The angle is wrapped back by 360 whenever it leaves -360..360.
 */
using System;
using UnityEngine;

[System.Serializable]
public class lightscript : MonoBehaviour
{
	public float angle;
	public bool left;
	public float angleSpeed = -360;

	public virtual void FixedUpdate()
	{
		float delta = Time.deltaTime;
		float speedTmp = angleSpeed * delta;
		if (left)
		{
			speedTmp *= -1;
		}
		angle += speedTmp;
		if (!(angle <= 360))
		{
			angle -= 360;
		}
		if (!(angle >= -360))
		{
			angle += 360;
		}
		transform.eulerAngles = new Vector3(angle, angle, angle);
	}

	public virtual void Main()
	{
	}
}
