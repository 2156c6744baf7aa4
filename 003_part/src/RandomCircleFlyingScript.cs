/*
 * Moves the object around a small circle of offsets from a base point, now and then picking a new
 * radius, start angle and direction.
 */
using System;
using UnityEngine;

[Serializable]
public class RandomCircleFlyingScript : MonoBehaviour
{
	public float angleSpeed = 2;
	public float radiusScale = 1f;
	public Vector3 start = Vector3.zero;
	public float radius;
	public Vector3 center = Vector3.zero;
	public float val = -1f;
	public float currAngle;
	public Vector3 dPos = Vector3.zero;

	public virtual void FixedUpdate()
	{
		// The previous offset is removed before the new one is added, so the motion stays a circle
		// around a fixed base.
		transform.position = transform.position - dPos;
		currAngle += val * angleSpeed * Time.deltaTime;
		dPos.x = radius * Mathf.Cos(currAngle);
		dPos.y = radius * Mathf.Sin(currAngle);
		transform.position = transform.position + dPos;
		// A path change happens when this roll is a multiple of 100, including 0; the direction
		// becomes +1, or -1 when roll % 11 exceeds 5.
		int roll = (int) (UnityEngine.Random.value * Time.time * 100);
		if (roll % 100 == 0)
		{
			changePath();
			val = 1;
			if ((roll % 11) > 5)
			{
				val = -1;
			}
		}
	}

	public virtual void changePath()
	{
		// The radius ranges from 0.2 to just under 1 times radiusScale; for example, at time 6.5,
		// 6.5 % 4 = 2.5 gives 0.7.
		radius = radiusScale * (1 + Time.time % 4) / 5;
		center = -UnityEngine.Random.insideUnitSphere * radius;
		center.z = 0;
		if (!(start.y <= transform.position.y) && !(center.y >= 0))
		{
			center.y = center.y * -1;
		}
		Vector3 homeCenter = center;
		homeCenter.Normalize();
		// Acos gives an angle from 0 to pi in radians; for a centre above, it is mirrored below as
		// two pi less that angle.
		currAngle = Mathf.Acos(homeCenter.x);
		if (!(homeCenter.y <= 0))
		{
			currAngle = 2 * Mathf.PI - currAngle;
		}
		dPos.x = radius * Mathf.Cos(currAngle);
		dPos.y = radius * Mathf.Sin(currAngle);
	}

	public virtual void Main()
	{
		start = transform.position;
		UnityEngine.Random.seed = (int) Time.time;
		changePath();
	}
}
