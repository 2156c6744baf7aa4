/*
 * Keeps the object's x and/or y equal to the player's plus a fixed offset, updated every
 * FixedUpdate.
 */
using System;
using UnityEngine;

[Serializable]
public class followPlayerScript : MonoBehaviour
{
	public bool followX = true;
	public bool followY = true;
	public float xOffset;
	public float yOffset;
	public playerphysics playerPhysics;
	public GameObject player;

	public virtual void Start()
	{
		// The offset is the object's own starting position, not its distance from the player; for
		// example, starting at x 3 makes x track player x + 3.
		xOffset = transform.position.x;
		yOffset = transform.position.y;
	}

	public virtual void FixedUpdate()
	{
		if (followX)
		{
			float newX = player.transform.position.x + xOffset;
			Vector3 pos = transform.position;
			pos.x = newX;
			transform.position = pos;
		}
		if (!followY)
		{
			return;
		}
		float newY = player.transform.position.y + yOffset;
		Vector3 posY = transform.position;
		posY.y = newY;
		transform.position = posY;
	}

	public virtual void Main()
	{
		player = GameObject.FindWithTag("Player");
		playerPhysics = (playerphysics) player.GetComponent("playerphysics");
	}
}
