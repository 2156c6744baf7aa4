/*
 * Makes an object sway about its z axis and pulse in x and y scale on each physics step. init
 * records the starting rotation and world x scale. FixedUpdate then adds a signed step to the z
 * angle and to genScale, and flips the sign of angleSpeed or scaleSpeed once the value leaves its
 * range, so both values swing back and forth.
 */
using System;
using UnityEngine;

[Serializable]
public class BushShakeScript : MonoBehaviour
{
	public float maxAngle = 10f;

	public float maxScale = 0.02f;

	public float angleSpeed = 10f;

	public float scaleSpeed = 0.02f;

	public Vector3 startAngle;

	public float startScale;

	public float genScale;

	public virtual void init()
	{
		startAngle = transform.eulerAngles;
		// Only the x component of world scale is kept, and it later seeds both local x and local
		// y.
		startScale = transform.lossyScale.x;
	}

	public virtual void FixedUpdate()
	{
		// With angleSpeed 10 this turns 2.5 degrees per second.
		float angleStep = Time.deltaTime * angleSpeed / 4f;
		float angleZ = transform.eulerAngles.z + angleStep;
		Vector3 eulerAngles = transform.eulerAngles;
		eulerAngles.z = angleZ;
		transform.eulerAngles = eulerAngles;
		// Euler z comes back in 0..360, so values over 100 are folded to their distance below 360:
		// 355 becomes a tilt of 5.
		float tilt = Mathf.Abs(transform.eulerAngles.z);
		if (!(tilt <= 100f))
		{
			tilt = 360f - tilt;
		}
		if (!(tilt <= maxAngle))
		{
			angleSpeed = 0f - angleSpeed;
		}
		float scaleStep = Time.deltaTime * scaleSpeed;
		genScale += scaleStep;
		// For example, startScale 1 and genScale 0.01 give 0.99, so the object shrinks by at most
		// a maxScale fraction.
		float scaleX = startScale * (1f - genScale);
		Vector3 localScale = transform.localScale;
		localScale.x = scaleX;
		transform.localScale = localScale;
		float scaleY = startScale * (1f - genScale);
		Vector3 localScale2 = transform.localScale;
		localScale2.y = scaleY;
		transform.localScale = localScale2;
		if (!(genScale <= maxScale) || !(genScale >= 0f))
		{
			scaleSpeed = 0f - scaleSpeed;
		}
		// This runs after the sign flip so that genScale restarts from zero rather than going
		// negative.
		if (!(genScale >= 0f))
		{
			genScale = 0f;
		}
	}

	public virtual void Main()
	{
		init();
	}
}
