/*
 * Moves the object by speed per second and reverses when it gets repeatDistance from its start, so
 * it swings across 10 units centred on start.
 */
using System;
using UnityEngine;

[Serializable]
public class decormoovingscript : MonoBehaviour
{
	public float repeatDistance = 5;
	public Vector3 speed = new Vector3(-1, 0, 0);
	public GameObject currentCam;
	public camerascript cameraScript;
	public Vector3 start;

	public virtual void init()
	{
		start = transform.position;
	}

	public virtual void FixedUpdate()
	{
		// Forced to 5 each step, overriding any inspector value.
		repeatDistance = 5;
		Vector3 deltaPos = Vector3.zero;
		deltaPos = speed * Time.deltaTime;
		transform.position = transform.position + deltaPos;
		if (!((transform.position - start).magnitude < repeatDistance))
		{
			speed *= -1f;
		}
	}

	public virtual void Main()
	{
		currentCam = GameObject.FindWithTag("MainCamera");
		init();
	}
}
