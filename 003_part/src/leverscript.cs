/*
 * Switch that toggles when the player walks into it. Each entry flips on and passes the new value
 * to every non-null target's leverScenario, and FixedUpdate shows the matching LeverOn or LeverOff
 * child. playerIn blocks repeat toggles while the player stays inside and is cleared on exit; with
 * oneSide, only the first toggle counts. Start registers the lever and its targets for reload, so
 * Main must have set playerPhysics before Start runs.
 */
using System;
using UnityEngine;

[System.Serializable]
public class leverscript : MonoBehaviour
{
	public bool on;
	public bool oneSide = true;
	public bool touched;
	public GameObject[] targetArray;
	public playerphysics playerPhysics;
	public GameObject player;
	public GameObject leverOn;
	public GameObject leverOff;
	public bool playerIn;
	public SoundBox soundBox;

	public virtual void Play()
	{
		Play(0);
	}

	public virtual void Play(int track)
	{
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

	public virtual void reload(GameObject etalon)
	{
		leverscript e = (leverscript)etalon.GetComponent("leverscript");
		on = e.on;
		touched = e.touched;
	}

	public virtual void Start()
	{
		playerPhysics.addReloadObject(transform.gameObject);
		foreach (GameObject target in targetArray)
		{
			if (target != null)
			{
				playerPhysics.addReloadObject(target);
			}
		}
	}

	public virtual void Awake()
	{
		findChildren();
	}

	public virtual void findChildren()
	{
		leverOn = transform.Find("LeverOn").gameObject;
		leverOff = transform.Find("LeverOff").gameObject;
		// Both children stay hidden until the first FixedUpdate shows the right one.
		leverOn.active = false;
		leverOff.active = false;
	}

	public virtual void FixedUpdate()
	{
		if (on)
		{
			leverOn.active = true;
			leverOff.active = false;
		}
		else
		{
			leverOn.active = false;
			leverOff.active = true;
		}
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

	public virtual void OnTriggerExit(Collider other)
	{
		if (other.gameObject.tag != "Player")
		{
			return;
		}
		playerIn = false;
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
		// No raycast is made; the empty hit passes a zero normal and distance, which
		// onPlayerCollision ignores.
		RaycastHit hit = default(RaycastHit);
		onPlayerCollision(hit.normal, hit.distance);
	}

	public virtual void onPlayerCollision(Vector3 normal, float distance)
	{
		// touched is set before the playerIn check, so with oneSide even an entry that toggles
		// nothing uses the lever up.
		if (oneSide && touched)
		{
			return;
		}
		if (oneSide)
		{
			touched = true;
		}
		if (playerIn)
		{
			return;
		}
		on = !on;
		playerIn = true;
		Play();
		activeobjectinterface targetInterface;
		foreach (GameObject target in targetArray)
		{
			if (target != null)
			{
				targetInterface = (activeobjectinterface)target.GetComponent("activeobjectinterface");
				targetInterface.leverScenario(target, on);
			}
		}
	}

	public virtual void initScriptData()
	{
		activeobjectinterface aoi = (activeobjectinterface)GetComponent("activeobjectinterface");
		aoi.setActiveObjectId(14);
	}

	public virtual void Main()
	{
		player = GameObject.FindWithTag("Player");
		playerPhysics = (playerphysics)player.GetComponent("playerphysics");
		soundBox = (SoundBox)gameObject.GetComponent("SoundBox");
		initScriptData();
	}
}
