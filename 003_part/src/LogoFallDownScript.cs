/*
 * Drops an object from fallHeight above its placed position and bounces it to rest. init raises
 * the object. FixedUpdate adds gravity g to the velocity v and v to the position. On passing the
 * original height it snaps back and reverses v scaled by amort, and it stops once the rebound
 * speed is below stopSpeed.
 */
using System;
using UnityEngine;

[Serializable]
public class LogoFallDownScript : MonoBehaviour
{
	public float g = -50f;

	public float fallHeight = 10f;

	public float stopSpeed = 1f;

	public Vector3 originalPos;

	public Vector3 v = Vector3.zero;

	public bool stop;

	public float amort = 0.5f;

	public virtual void init()
	{
		originalPos = transform.position;
		float raisedY = transform.position.y + fallHeight;
		Vector3 position = transform.position;
		position.y = raisedY;
		transform.position = position;
	}

	public virtual void FixedUpdate()
	{
		if (!stop)
		{
			Vector3 dv = new Vector3(0f, Time.deltaTime * g, 0f);
			v += dv;
			Vector3 step = new Vector3(0f, Time.deltaTime * v.y, 0f);
			transform.position = transform.position + step;
			if (!(transform.position.y >= originalPos.y))
			{
				transform.position = originalPos;
				// For example, landing at -10 with amort 0.5 gives a rebound of +5.
				v *= 0f - amort;
				if (!(Mathf.Abs(v.y) >= stopSpeed))
				{
					stop = true;
				}
			}
		}
	}

	public virtual void Main()
	{
		init();
	}
}
