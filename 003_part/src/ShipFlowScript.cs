/*
 * Bobs the object up and down by 0.3 units around its Start position, at 0.3 units per second.
 */
using System;
using UnityEngine;

[Serializable]
public class ShipFlowScript : MonoBehaviour
{
	public Vector3 top;
	public Vector3 bottom;
	public float sign = 1f;

	public virtual void Start()
	{
		Vector3 limit = new Vector3(0, 0.3f, 0);
		top = transform.position + limit;
		bottom = transform.position - limit;
	}

	public virtual void FixedUpdate()
	{
		float speed = 0.3f;
		Vector3 vec = new Vector3(0, sign * speed * Time.deltaTime, 0);
		transform.position = transform.position + vec;
		// On passing a limit, y is clamped to it and the direction reversed, so each 0.6-unit leg
		// takes about 2 s.
		if (!(transform.position.y <= top.y))
		{
			Vector3 pos = transform.position;
			pos.y = top.y;
			transform.position = pos;
			sign = -1f;
		}
		if (!(transform.position.y >= bottom.y))
		{
			Vector3 pos = transform.position;
			pos.y = bottom.y;
			transform.position = pos;
			sign = 1f;
		}
	}

	public virtual void Main()
	{
	}
}
