/*
 * Breakable ice block that the player bounces off. Each confirmed hit advances state, swaps the
 * texture from texArr and reflects the player's velocity. Reaching maxState breaks the block and
 * moves it out of play at z = -1000. Main finds the player and its playerphysics, runs
 * initScriptData once and registers the block for reload. Trigger callbacks go through
 * collidePlayer, which confirms the hit with raycasts before onPlayerCollision changes anything. A
 * soft landing parks the player on the block as its active object, and shoot later launches it off
 * again.
 */
using System;
using UnityEngine;

[System.Serializable]
public class icescript : MonoBehaviour
{
	/// <summary>
	/// Index into texArr; onPlayerCollision reads texArr only for values below maxState.
	/// </summary>
	public int state;
	public int maxState = 2;
	public bool broken;
	public Texture[] texArr;
	public float downP = 0.5f;
	/// <summary>
	/// A positive value replaces the default speed limit of 11 under which a landing player is
	/// stopped on the block; zero or negative keeps 11.
	/// </summary>
	public float forceSleepValue = -1;
	public playerphysics playerPhysics;
	public GameObject player;
	public Vector3 lastContactNormal;
	public Transform collisionBlowPrefab;
	public ParticleEmitter emitter;
	/// <summary>
	/// Time.time when the current particle burst started; Update stops it emitting once more than
	/// 0.1 s have passed.
	/// </summary>
	public float emitterTime;
	public Vector3 prevPos = Vector3.zero;
	public bool bottomCollision = true;
	public GameObject meltingPs;
	/// <summary>
	/// Captured in Awake so reload can bring the block back from where it is moved when broken.
	/// </summary>
	public Vector3 originPos;
	public activeobjectinterface aoi;
	public SoundBox soundBox;
	/// <summary>
	/// Stays 1 until initScriptData finishes; while it is 1, collidePlayer plays the hit effects
	/// but never calls onPlayerCollision.
	/// </summary>
	public int init = 1;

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

	public virtual void Awake()
	{
		renderer.material.mainTexture = texArr[state];
		originPos = transform.position;
	}

	/// <summary>
	/// Makes the block whole and visible again at its starting position, taking state from the
	/// template object.
	/// </summary>
	public virtual void reload(GameObject etalon)
	{
		icescript e = (icescript)etalon.GetComponent("icescript");
		state = e.state;
		broken = false;
		renderer.enabled = true;
		transform.position = originPos;
		renderer.material.mainTexture = texArr[state];
	}

	public virtual void calculatePlayerPhysics()
	{
	}

	public virtual void FixedUpdate()
	{
	}

	public virtual void Update()
	{
		float deltaTime = Time.deltaTime;
		if (emitter != null && !(Time.time - emitterTime <= 0.1f))
		{
			emitter.emit = false;
		}
	}

	/// <summary>
	/// If dir points into the surface, its vertical part is mirrored and cut to 30 %. The player is
	/// lifted 0.3 units clear along the normal, and speed is 28 per 5 units of dir length, so a dir
	/// of length 5 gives speed 28. Clearing the active object releases the player from the block.
	/// </summary>
	public virtual void shoot(Vector3 dir)
	{
		float spWhenShooted = 28;
		if (!(Vector3.Dot(dir, lastContactNormal) >= 0))
		{
			dir.y = -dir.y;
			dir *= 0.3f;
		}
		player.transform.position = player.transform.position + lastContactNormal * 0.3f;
		float v = spWhenShooted * dir.magnitude / 5;
		dir.Normalize();
		playerPhysics.setPlayerV(v * dir);
		playerPhysics.setActiveObject(null);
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
		// Only an unbroken block with bottomCollision pushes out a player whose position lies
		// inside its bounds.
		if (!broken && bottomCollision && collider.bounds.Contains(player.transform.position))
		{
			extrudePlayer();
		}
	}

	public virtual void collisionEffects()
	{
		if (emitter != null)
		{
			emitter.emit = false;
		}
		// The previous emitter is stopped first, so Update only tracks the newest burst.
		Transform blow = (Transform)Instantiate(collisionBlowPrefab, transform.position, Quaternion.identity);
		emitter = (ParticleEmitter)blow.gameObject.GetComponent("EllipsoidParticleEmitter");
		emitter.emit = true;
		emitterTime = Time.time;
	}

	public virtual void collidePlayer()
	{
		if (broken)
		{
			return;
		}
		RaycastHit hit = default(RaycastHit);
		int oldLayer = gameObject.layer;
		// 512 is bit 9, so once the block is moved to layer 9 the rays can only hit objects on
		// that layer; the original layer is restored on both exits.
		int layerMask = 512;
		gameObject.layer = 9;
		// The first hit wins. The casts go from the player toward the block, then along its
		// velocity, then the same two from its previous position with twenty times the range,
		// which catches a fast player that has already passed through.
		if (!Physics.Raycast(player.transform.position, transform.position - player.transform.position, out hit, (transform.position - player.transform.position).magnitude + 0.5f, layerMask) && !Physics.Raycast(player.transform.position, playerPhysics.getPlayerV(), out hit, (transform.position - player.transform.position).magnitude + 0.5f, layerMask) && !Physics.Raycast(playerPhysics.getPrevPos(), transform.position - player.transform.position, out hit, 20 * (transform.position - player.transform.position).magnitude + 0.5f, layerMask) && !Physics.Raycast(playerPhysics.getPrevPos(), playerPhysics.getPlayerV(), out hit, 20 * (transform.position - player.transform.position).magnitude + 0.5f, layerMask))
		{
			gameObject.layer = oldLayer;
			return;
		}
		gameObject.layer = oldLayer;
		if (hit.collider.gameObject != gameObject)
		{
			return;
		}
		if (hit.normal == Vector3.zero)
		{
			playerPhysics.setActiveObject(null);
			return;
		}
		// A positive dot means the player is moving away, so the contact is ignored.
		if (!(Vector3.Dot(hit.normal, playerPhysics.getPlayerV()) <= 0))
		{
			return;
		}
		collisionEffects();
		if (init == 1)
		{
			return;
		}
		onPlayerCollision(hit.normal, hit.distance);
	}

	public virtual void onPlayerCollision(Vector3 normal, float distance)
	{
		if (broken)
		{
			return;
		}
		// With maxState 2, the first hit moves state from 0 to 1 and retextures the block, and the
		// second hit breaks it.
		state++;
		if (state == maxState)
		{
			broken = true;
			Play(1);
			int farPosZ = -1000;
			Vector3 pos = transform.position;
			pos.z = farPosZ;
			transform.position = pos;
			if (playerPhysics.getActiveObject() == transform.gameObject)
			{
				playerPhysics.setActiveObject(null);
			}
		}
		else
		{
			renderer.material.mainTexture = texArr[state];
			Play(0);
			normal.Normalize();
			// Without bottomCollision, only normals pointing at least slightly upward bounce the
			// player.
			if (!bottomCollision && !(Vector3.Dot(normal, new Vector3(0, -1.0f, 0)) < 0))
			{
				return;
			}
			lastContactNormal = normal;
			Vector3 playerV = playerPhysics.getPlayerV();
			// Subtracting twice the projection mirrors the velocity off the surface, and downP
			// damps it: (0,-10,0) on normal (0,1,0) with downP 0.5 becomes (0,5,0).
			Vector3 comp = Vector3.Project(playerV, normal);
			Vector3 normalComp = -2 * comp;
			playerV += normalComp;
			playerV *= downP;
			playerPhysics.setPlayerV(playerV);
			comp.Normalize();
			player.transform.position = player.transform.position + normal * 0.1f;
			float disableForce = 11.0f;
			if (!(forceSleepValue <= 0))
			{
				disableForce = forceSleepValue;
			}
			// Parks the player when speed is within the limit, the normal is not downward and its
			// x share is under 0.5; the (0,5,0) example stops, since 5 is below 11.
			if (!(playerV.magnitude > disableForce) && !(Vector3.Dot(normal, new Vector3(0, 1.0f, 0)) < 0) && !(Mathf.Abs(normal.x / normal.magnitude) >= 0.5f))
			{
				playerPhysics.setPlayerV(Vector3.zero);
				playerPhysics.setActiveObject(gameObject);
				prevPos = transform.position;
			}
		}
	}

	/// <summary>
	/// The collidePlayer call runs while init is still 1, so it cannot damage the block.
	/// </summary>
	public virtual void initScriptData()
	{
		if (init == 0)
		{
			return;
		}
		aoi = (activeobjectinterface)transform.gameObject.GetComponent("activeobjectinterface");
		aoi.setActiveObjectId(20);
		collidePlayer();
		init = 0;
	}

	public virtual void extrudePlayer()
	{
		float rayLength = 1;
		float maxLength = 1;
		while (!extrudePlayer(rayLength) && rayLength < maxLength)
		{
			rayLength++;
		}
	}

	/// <summary>
	/// Probes points rayLength below, right, left and above the player and keeps the shortest push.
	/// It moves the player by that push plus 0.6 units of clearance, and returns false if no probe
	/// gives a push.
	/// </summary>
	public virtual bool extrudePlayer(float rayLength)
	{
		Vector3 result = Vector3.zero;
		Vector3 checkPoint = -Vector3.up * rayLength + player.transform.position;
		result = tryExtrude(checkPoint, result);
		checkPoint = Vector3.right * rayLength + player.transform.position;
		result = tryExtrude(checkPoint, result);
		checkPoint = -Vector3.right * rayLength + player.transform.position;
		result = tryExtrude(checkPoint, result);
		checkPoint = Vector3.up * rayLength + player.transform.position;
		result = tryExtrude(checkPoint, result);
		if (result == Vector3.zero)
		{
			return false;
		}
		else
		{
			Vector3 moveVector = result;
			float temp = moveVector.magnitude;
			moveVector.Normalize();
			moveVector *= temp + 0.6f;
			player.transform.position = player.transform.position + moveVector;
			return true;
		}
	}

	public virtual Vector3 tryExtrude(Vector3 checkPoint, Vector3 s)
	{
		RaycastHit cubeHit = default(RaycastHit);
		Vector3 r = new Vector3(0, 0, -1);
		Vector3 t = new Vector3(checkPoint.x, checkPoint.y, 1);
		float maxDistance = 2;
		int layerMask = 1;
		// A ray from z = 1 along -z on layer 0 checks the probe point; a point covered by an
		// object with active id 1 is not used.
		if (Physics.Raycast(t, r, out cubeHit, maxDistance, layerMask))
		{
			activeobjectinterface aoi = (activeobjectinterface)cubeHit.collider.gameObject.GetComponent("activeobjectinterface");
			if (aoi != null && aoi.getActiveObjectId() == 1)
			{
				return s;
			}
		}
		if (!collider.bounds.Contains(checkPoint))
		{
			Vector3 q = Vector3.zero;
			q = collider.ClosestPointOnBounds(checkPoint);
			// This reduces to q minus the player's position, the vector from the player to the
			// nearest point of the block's bounds.
			Vector3 test = checkPoint - player.transform.position - (checkPoint - q);
			if (test.magnitude < s.magnitude || s == Vector3.zero)
			{
				return test;
			}
		}
		return s;
	}

	public virtual void Main()
	{
		player = GameObject.FindWithTag("Player");
		playerPhysics = (playerphysics)player.GetComponent("playerphysics");
		soundBox = (SoundBox)gameObject.GetComponent("SoundBox");
		initScriptData();
		playerPhysics.addReloadObject(transform.gameObject);
	}
}
