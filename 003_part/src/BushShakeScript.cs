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
		startScale = transform.lossyScale.x;
	}

	/// <summary>
	/// Rocks the z angle back and forth and pulses the x and y scale together between startScale
	/// and startScale * (1 - maxScale).
	/// </summary>
	public virtual void FixedUpdate()
	{
		float num = Time.deltaTime * angleSpeed / 4f;
		float num4 = transform.eulerAngles.z + num;
		Vector3 eulerAngles = transform.eulerAngles;
		eulerAngles.z = num4;
		transform.eulerAngles = eulerAngles;
		// eulerAngles returns 0..360, so values over 100 are folded back, e.g. 355 gives 5, to get
		// the distance from upright.
		float num5 = Mathf.Abs(transform.eulerAngles.z);
		if (!(num5 <= 100f))
		{
			num5 = 360f - num5;
		}
		if (!(num5 <= maxAngle))
		{
			angleSpeed = 0f - angleSpeed;
		}
		float num6 = Time.deltaTime * scaleSpeed;
		genScale += num6;
		float num7 = startScale * (1f - genScale);
		Vector3 localScale = transform.localScale;
		localScale.x = num7;
		transform.localScale = localScale;
		float num2 = startScale * (1f - genScale);
		Vector3 localScale2 = transform.localScale;
		localScale2.y = num2;
		transform.localScale = localScale2;
		// Reverse the scale direction at either end, then clamp below to zero.
		if (!(genScale <= maxScale) || !(genScale >= 0f))
		{
			scaleSpeed = 0f - scaleSpeed;
		}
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
