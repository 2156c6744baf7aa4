/*
 * A meltable block the player can land on. Collisions with the player reflect and damp the
 * player's velocity, and a slow, near-vertical landing makes the block the player's active object.
 * Each calculatePlayerPhysics call then steps a texture animation from texArr, and at the end the
 * block hides itself and releases the player. shoot launches the player away, and extrusion pushes
 * the player out of the block. Main fetches the player, its playerphysics and the SoundBox, then
 * runs initScriptData, which tags the block with active-object id 16 and makes a first
 * collidePlayer call while init is still 1.
 */
using System;
using UnityEngine;

[Serializable]
public class meltscript : MonoBehaviour
{
	public float meltTime = 1f;

	public Texture[] texArr;

	public float meltDt;

	public bool melted;

	public float downP = 0.5f;

	public float forceSleepValue = -1f;

	public playerphysics playerPhysics;

	public GameObject player;

	public Vector3 lastContactNormal;

	public Transform collisionBlowPrefab;

	public ParticleEmitter emitter;

	public float emitterTime;

	public Vector3 prevPos = Vector3.zero;

	public bool bottomCollision = true;

	public GameObject meltingPs;

	public activeobjectinterface aoi;

	public SoundBox soundBox;

	public int lastInd;

	/// <summary>
	/// Stays 1 until initScriptData runs, and collidePlayer forwards hits to onPlayerCollision only
	/// after it is cleared.
	/// </summary>
	public int init = 1;

	public virtual void Play()
	{
		Play(0);
	}

	public virtual void Play(int track)
	{
		// The game's sound setting is checked here, and Stop plays regardless.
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

	// Every block shares the one "MeltingPs", which Find no longer sees once a block has hidden it.
	private static GameObject sharedMeltingPs;

	public virtual void Awake()
	{
		if (sharedMeltingPs == null)
		{
			sharedMeltingPs = GameObject.Find("MeltingPs");
		}
		meltingPs = sharedMeltingPs;
		// All blocks toggle the same shared object, so its state reflects whichever block wrote
		// last.
		meltingPs.active = false;
	}

	/// <summary>
	/// Returns the block to its first frame and makes it visible and solid for the player again,
	/// and etalon is not read.
	/// </summary>
	public virtual void reload(GameObject etalon)
	{
		lastInd = 0;
		melted = false;
		meltDt = 0f;
		renderer.enabled = true;
		renderer.material.mainTexture = texArr[0];
		meltingPs.active = false;
	}

	public virtual void Update()
	{
		if (playerPhysics.getActiveObject() == transform.gameObject)
		{
			meltingPs.active = true;
		}
		else if (playerPhysics.getActiveObject() == null || playerPhysics.getActiveObject().GetComponent("meltscript") == null)
		{
			meltingPs.active = false;
		}
		// The burst from collisionEffects is switched off 0.1 seconds after it starts.
		if (emitter != null && !(Time.time - emitterTime <= 0.1f))
		{
			emitter.emit = false;
		}
	}

	public virtual void calculatePlayerPhysics()
	{
		meltDt += Time.deltaTime;
		// With meltTime 1 and 4 textures, frameTime is 0.25, so meltDt 0.6 gives index 2 and
		// meltDt 1.0 gives 4, which is clamped to 3.
		float frameTime = meltTime / texArr.Length;
		int texIndex = (int)Mathf.Floor(meltDt / frameTime);
		if (texIndex >= texArr.Length)
		{
			texIndex = texArr.Length - 1;
		}
		renderer.material.mainTexture = texArr[texIndex];
		if (lastInd != texIndex)
		{
			// A sound plays on each frame change rather than on every call.
			Play();
		}
		lastInd = texIndex;
		if (!(meltDt < meltTime))
		{
			renderer.enabled = false;
			melted = true;
			playerPhysics.setActiveObject(null);
			// A player more than 3 units away horizontally is pulled to exactly 3 units on the
			// same side: with the block at x 10, a player at 14.5 moves to 13.
			if (!(Mathf.Abs(player.transform.position.x - transform.position.x) <= 3f))
			{
				if (!(player.transform.position.x <= transform.position.x))
				{
					float x = transform.position.x + 3f;
					Vector3 position = player.transform.position;
					position.x = x;
					player.transform.position = position;
				}
				else
				{
					float x = transform.position.x - 3f;
					Vector3 position = player.transform.position;
					position.x = x;
					player.transform.position = position;
				}
			}
		}
	}

	public virtual void shoot(Vector3 dir)
	{
		Play(1);
		float baseSpeed = 28f;
		// A dir pointing into the last contact surface has its y mirrored and its length cut to 30
		// percent.
		if (!(Vector3.Dot(dir, lastContactNormal) >= 0f))
		{
			dir.y = 0f - dir.y;
			dir *= 0.3f;
		}
		// Lifting the player 0.3 along the normal moves it clear of the surface before the launch.
		player.transform.position = player.transform.position + lastContactNormal * 0.3f;
		// Speed scales with the length of dir: a length of 5 gives 28, or 8.4 after the 30 percent
		// cut.
		float launchSpeed = baseSpeed * dir.magnitude / 5f;
		dir.Normalize();
		playerPhysics.setPlayerV(launchSpeed * dir);
		playerPhysics.setActiveObject(null);
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "Player")
		{
			collidePlayer();
		}
	}

	public virtual void OnTriggerStay(Collider other)
	{
		if (other.gameObject.tag == "Player")
		{
			collidePlayer();
			// The player is pushed out only while the block is solid, bottomCollision is set and
			// the player's position lies inside the block's bounds.
			if (!melted && bottomCollision && collider.bounds.Contains(player.transform.position))
			{
				extrudePlayer();
			}
		}
	}


	public virtual void collisionEffects()
	{
		if (emitter != null)
		{
			emitter.emit = false;
		}
		// Any previous burst is stopped first so only the newest one emits, and the instance must
		// carry a component named "EllipsoidParticleEmitter".
		Transform obj = (Transform)Instantiate(collisionBlowPrefab, player.transform.position, Quaternion.identity);
		emitter = (ParticleEmitter)obj.gameObject.GetComponent("EllipsoidParticleEmitter");
		emitter.emit = true;
		emitterTime = Time.time;
	}

	public virtual void collidePlayer()
	{
		RaycastHit hitInfo = default(RaycastHit);
		int layer = gameObject.layer;
		// Mask 512 is 1 << 9, matching the layer set on the next line, so the rays can only hit
		// layer 9 objects, including this block, and the original layer is restored on both exit
		// paths.
		int layerMask = 512;
		gameObject.layer = 9;
		// Up to four rays are tried in order, stopping at the first hit: from the player toward
		// the block, along the player's velocity, and then the same two directions from the
		// player's previous position with 20 times the reach.
		if (!Physics.Raycast(player.transform.position, transform.position - player.transform.position, out hitInfo, (transform.position - player.transform.position).magnitude + 0.5f, layerMask) && !Physics.Raycast(player.transform.position, playerPhysics.getPlayerV(), out hitInfo, (transform.position - player.transform.position).magnitude + 0.5f, layerMask) && !Physics.Raycast(playerPhysics.getPrevPos(), transform.position - player.transform.position, out hitInfo, 20f * (transform.position - player.transform.position).magnitude + 0.5f, layerMask) && !Physics.Raycast(playerPhysics.getPrevPos(), playerPhysics.getPlayerV(), out hitInfo, 20f * (transform.position - player.transform.position).magnitude + 0.5f, layerMask))
		{
			gameObject.layer = layer;
			return;
		}
		gameObject.layer = layer;
		// A hit on any other layer 9 object ends the check.
		if (hitInfo.collider.gameObject != gameObject)
		{
			return;
		}
		if (hitInfo.normal == Vector3.zero)
		{
			playerPhysics.setActiveObject(null);
			return;
		}
		// Only velocity heading into the surface counts, so a player moving away is ignored.
		if (!(Vector3.Dot(hitInfo.normal, playerPhysics.getPlayerV()) <= 0f))
		{
			return;
		}
		if (!melted)
		{
			collisionEffects();
		}
		if (init != 1)
		{
			onPlayerCollision(hitInfo.normal, hitInfo.distance);
		}
	}

	public virtual void onPlayerCollision(Vector3 normal, float distance)
	{
		if (melted)
		{
			return;
		}
		normal.Normalize();
		// With bottomCollision off, only normals that point upward, that is contacts from above,
		// get past this.
		if (!bottomCollision && !(Vector3.Dot(normal, new Vector3(0f, -1f, 0f)) < 0f))
		{
			return;
		}
		lastContactNormal = normal;
		Vector3 v = playerPhysics.getPlayerV();
		Vector3 normalPart = Vector3.Project(v, normal);
		Vector3 reflection = -2f * normalPart;
		// Subtracting twice the normal part reflects the velocity. For example, (3, -10, 0)
		// against an up normal becomes (3, 10, 0), and then (1.5, 5, 0) after downP 0.5.
		v += reflection;
		v *= downP;
		playerPhysics.setPlayerV(v);
		player.transform.position = player.transform.position + normal * 0.1f;
		// The default threshold is 11, and any positive forceSleepValue replaces it.
		float sleepSpeed = 11f;
		if (!(forceSleepValue <= 0f))
		{
			sleepSpeed = forceSleepValue;
		}
		// The player settles only when its speed is at most the threshold and the unit normal is
		// non-downward with |x| under 0.5, within 30 degrees of straight up, and then the player
		// is stopped and the block becomes active.
		if (!(v.magnitude > sleepSpeed) && !(Vector3.Dot(normal, new Vector3(0f, 1f, 0f)) < 0f) && !(Mathf.Abs(normal.x / normal.magnitude) >= 0.5f))
		{
			playerPhysics.setPlayerV(Vector3.zero);
			playerPhysics.setActiveObject(gameObject);
			prevPos = transform.position;
		}
	}

	public virtual void initScriptData()
	{
		if (init != 0)
		{
			aoi = (activeobjectinterface)transform.gameObject.GetComponent("activeobjectinterface");
			aoi.setActiveObjectId(16);
			collidePlayer();
			init = 0;
		}
	}

	public virtual void extrudePlayer()
	{
		// The loop condition 1 < tries is false at the start, so one extrusion attempt with ray
		// length 1 is made.
		for (float tries = 1f; !extrudePlayer(1f) && 1f < tries; tries += 1f)
		{
		}
	}

	/// <summary>
	/// Probes four points rayLength below, right of, left of and above the player, keeps the
	/// shortest candidate push from tryExtrude, and returns true only if the player was moved.
	/// </summary>
	public virtual bool extrudePlayer(float rayLength)
	{
		Vector3 push = Vector3.zero;
		Vector3 probe = -Vector3.up * rayLength + player.transform.position;
		push = tryExtrude(probe, push);
		probe = Vector3.right * rayLength + player.transform.position;
		push = tryExtrude(probe, push);
		probe = -Vector3.right * rayLength + player.transform.position;
		push = tryExtrude(probe, push);
		probe = Vector3.up * rayLength + player.transform.position;
		push = tryExtrude(probe, push);
		int result;
		if (push == Vector3.zero)
		{
			result = 0;
		}
		else
		{
			Vector3 move = push;
			float magnitude = move.magnitude;
			move.Normalize();
			// The push is lengthened by 0.6, so a 0.2 push moves the player 0.8.
			move *= magnitude + 0.6f;
			player.transform.position = player.transform.position + move;
			result = 1;
		}
		return result != 0;
	}

	public virtual Vector3 tryExtrude(Vector3 checkPoint, Vector3 s)
	{
		Vector3 direction = new Vector3(0f, 0f, -1f);
		// A ray from z 1 toward -z over 2 units on layer mask 1 tests the probe point, and a hit
		// on an object with active-object id 1 makes this probe point be skipped.
		Vector3 origin = new Vector3(checkPoint.x, checkPoint.y, 1f);
		float distance = 2f;
		int layerMask = 1;
		RaycastHit hitInfo = default(RaycastHit);
		if (Physics.Raycast(origin, direction, out hitInfo, distance, layerMask))
		{
			activeobjectinterface hitAoi = (activeobjectinterface)hitInfo.collider.gameObject.GetComponent("activeobjectinterface");
			if (hitAoi != null && hitAoi.getActiveObjectId() == 1)
			{
				return s;
			}
		}
		if (!collider.bounds.Contains(checkPoint))
		{
			Vector3 closest = collider.ClosestPointOnBounds(checkPoint);
			// This simplifies to closest minus the player position, the offset to the bounds point
			// nearest the probe, and it is kept only when no push exists yet or it is shorter.
			Vector3 candidate = checkPoint - player.transform.position - (checkPoint - closest);
			if (candidate.magnitude < s.magnitude || s == Vector3.zero)
			{
				return candidate;
			}
		}
		return s;
	}

	public virtual void Main()
	{
		player = GameObject.FindWithTag("Player");
		playerPhysics = (playerphysics)player.GetComponent("playerphysics");
		soundBox = (SoundBox)gameObject.GetComponent("SoundBox");
		// Runs after playerPhysics and player are assigned, because its collidePlayer call reads
		// both.
		initScriptData();
		playerPhysics.addReloadObject(transform.gameObject);
	}
}
