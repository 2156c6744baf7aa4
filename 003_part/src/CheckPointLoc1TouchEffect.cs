/*
 * Spins the object about y once its checkpoint reports being touched: each FixedUpdate adds 47
 * degrees, and the first spin starts a 0.5 s countdown that stops the spinning and resets y to 0.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class CheckPointLoc1TouchEffect : MonoBehaviour
{
	public checkpointscript checkPointScript;
	public bool rotationInited;
	public bool rotationFinished;

	public virtual void FixedUpdate()
	{
		if (!rotationFinished && checkPointScript.isTouched())
		{
			rotate();
			rotationInited = true;
		}
	}

	public virtual void rotate()
	{
		float newAngle = transform.eulerAngles.y + 47;
		Vector3 vec = transform.eulerAngles;
		vec.y = newAngle;
		transform.eulerAngles = vec;
		// rotationInited is set only after this call returns, so only the first call starts the
		// countdown.
		if (!rotationInited)
		{
			StartCoroutine_Auto(rotationCountDown());
		}
	}

	public virtual IEnumerator rotationCountDown()
	{
		yield return new WaitForSeconds(0.5f);
		rotationFinished = true;
		Vector3 vec = transform.eulerAngles;
		vec.y = 0;
		transform.eulerAngles = vec;
	}

	public virtual void Main()
	{
		checkPointScript = (checkpointscript) GetComponent("checkpointscript");
	}
}
