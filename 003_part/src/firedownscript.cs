/*
 * A switchable fire-extinguishing zone: when on, it sits at its original z, and when off, it is
 * moved to the camera's z minus 100. A Player-tagged trigger contact clears the player's burning
 * flag and fire tail, and plays the sound only if the player was burning. A lever flips on, and
 * reload copies on from another instance.
 */
using System;
using UnityEngine;

[Serializable]
public class firedownscript : MonoBehaviour
{
	public bool on = true;
	public Vector3 initPos;
	public playerphysics playerPhysics;
	public playerrender playerRender;
	public GameObject player;
	public SoundBox soundBox;

	public virtual void Play()
	{
		Play(0);
	}

	public virtual void Play(int track)
	{
		// Sound plays only when the game's sound setting is on and a SoundBox was found.
		if (!gameStateStore.isSound())
		{
			return;
		}
		if (soundBox != null)
		{
			soundBox.Play(track);
		}
	}

	public virtual void Stop()
	{
		if (soundBox != null)
		{
			soundBox.Stop();
		}
	}

	public virtual void FixedUpdate()
	{
		if (on)
		{
			float onZ = initPos.z;
			Vector3 onPos = transform.position;
			onPos.z = onZ;
			transform.position = onPos;
			return;
		}
		float offZ = Camera.main.transform.position.z - 100;
		Vector3 offPos = transform.position;
		offPos.z = offZ;
		transform.position = offPos;
	}

	public virtual void Awake()
	{
		initPos = transform.position;
		float hiddenZ = Camera.main.transform.position.z - 100;
		Vector3 pos = transform.position;
		pos.z = hiddenZ;
		transform.position = pos;
	}

	public virtual void leverScenario(bool value)
	{
		// The value passed in is ignored; each call flips the state.
		on = !on;
	}

	public virtual void reload(GameObject etalon)
	{
		firedownscript scr = (firedownscript) etalon.GetComponent("firedownscript");
		on = scr.on;
	}

	public virtual void calculatePlayerPhysics()
	{
	}

	public virtual void shoot(Vector3 dir)
	{
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag != "Player")
		{
			return;
		}
		collidePlayer();
	}

	public virtual void OnTriggerStay(Collider other)
	{
		if (other.gameObject.tag != "Player")
		{
			return;
		}
		collidePlayer();
	}

	public virtual void collidePlayer()
	{
		// An empty hit is passed, so normal and distance are zero; onPlayerCollision ignores both.
		RaycastHit trash = default(RaycastHit);
		onPlayerCollision(trash.normal, trash.distance);
	}

	public virtual void onPlayerCollision(Vector3 normal, float distance)
	{
		// isBurning is cleared below, so repeated OnTriggerStay calls play the sound only once per
		// extinguish.
		if (playerPhysics.isBurning)
		{
			Play();
		}
		playerPhysics.isBurning = false;
		playerRender.setFireTailState(false);
	}

	public virtual void initScriptData()
	{
		activeobjectinterface scrData = (activeobjectinterface) GetComponent("activeobjectinterface");
		scrData.setActiveObjectId(19);
	}

	public virtual void Main()
	{
		player = GameObject.FindWithTag("Player");
		playerPhysics = (playerphysics) player.GetComponent("playerphysics");
		playerRender = (playerrender) player.GetComponent("playerrender");
		soundBox = (SoundBox) gameObject.GetComponent("SoundBox");
		initScriptData();
	}
}
