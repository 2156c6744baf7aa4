/*
 * Bounce pad that throws the player back with amplified speed. When targetPos is set and the hit
 * faces it, it instead launches the player on an arc aimed at that point. collidePlayer confirms
 * hits with four layer-9 raycasts, all at twenty times the range, and does nothing when
 * notMaterial is set. After the bounce, track 1 plays for upward contacts or when onlyUpperSound
 * is set, otherwise track 0.
 */
using System;
using UnityEngine;

[System.Serializable]
public class jumperscript : MonoBehaviour
{
	public bool notMaterial;
	public float jumpFactor = 2;
	public bool notVertical;
	public float sleepV = 5;
	public playerphysics playerPhysics;
	public GameObject player;
	public Vector3 lastContactNormal;
	public Vector3 prevPos = Vector3.zero;
	public Vector3 targetPos = Vector3.zero;
	public int init = 1;
	public JumperBangScript bangScript;
	public float maxV = 35;
	public float minV = 15;
	public bool alwaysUp;
	public bool onlyUpperSound;
	public SoundBox soundBox;

	public virtual void Play()
	{
		Play(0);
	}

	public virtual void Play(int track)
	{
		// An AudioSource is added on demand before playing.
		if (audio == null)
		{
			gameObject.AddComponent("AudioSource");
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

	public virtual void Update()
	{
	}

	public virtual void calculatePlayerPhysics()
	{
	}

	public virtual void shoot(Vector3 dir)
	{
	}

	public virtual void collidePlayer()
	{
		if (notMaterial)
		{
			return;
		}
		RaycastHit hit = default(RaycastHit);
		int oldLayer = gameObject.layer;
		int layerMask = 512;
		gameObject.layer = 9;
		if (!Physics.Raycast(player.transform.position, transform.position - player.transform.position, out hit, 20 * (transform.position - player.transform.position).magnitude + 0.5f, layerMask) && !Physics.Raycast(player.transform.position, playerPhysics.getPlayerV(), out hit, 20 * (transform.position - player.transform.position).magnitude + 0.5f, layerMask) && !Physics.Raycast(playerPhysics.getPrevPos(), transform.position - player.transform.position, out hit, 20 * (transform.position - player.transform.position).magnitude + 0.5f, layerMask) && !Physics.Raycast(playerPhysics.getPrevPos(), playerPhysics.getPlayerV(), out hit, 20 * (transform.position - player.transform.position).magnitude + 0.5f, layerMask))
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
		if (!(Vector3.Dot(hit.normal, playerPhysics.getPlayerV()) <= 0))
		{
			return;
		}
		if (init == 1)
		{
			return;
		}
		onPlayerCollision(hit.normal, hit.distance);
	}

	public virtual void onPlayerCollision(Vector3 normal, float distance)
	{
		// A zero targetPos means no target, and a normal facing away from the target also falls
		// back to the plain bounce.
		if (targetPos.magnitude == 0 || !(Vector3.Dot(normal, targetPos - transform.position) >= 0))
		{
			defaultCollision(normal, distance);
		}
		else
		{
			directedCollision(normal, distance);
		}
		if (onlyUpperSound || !(Vector3.Dot(new Vector3(0, 1.0f, 0), lastContactNormal) <= 0))
		{
			Play(1);
		}
		else
		{
			Play(0);
		}
	}

	public virtual void directedCollision(Vector3 normal, float distance)
	{
		normal.Normalize();
		lastContactNormal = normal;
		Vector3 g = playerPhysics.getPlayerG();
		Vector3 diff = targetPos - player.transform.position;
		// A target at the player's own height gives no rise to time the flight by, so the pad
		// bounces as usual.
		if (diff.y == 0)
		{
			defaultCollision(normal, distance);
			return;
		}
		Vector3 speed = Vector3.zero;
		// The vertical speed sqrt(|2·dy·g|) is what gravity brings to zero over the rise dy, and
		// diffTime is how long that takes; the horizontal speed covers dx in that time. Example:
		// dy 5, g.y -10 and dx 8 give vy 10, time 1 and vx 8.
		speed.y = Mathf.Sqrt(Mathf.Abs(2 * diff.y * g.y));
		if (!(diff.y >= 0))
		{
			speed.y = -speed.y;
		}
		float diffTime = Mathf.Abs(speed.y / g.y);
		speed.x = diff.x / diffTime;
		playerPhysics.setPlayerV(speed);
		player.transform.position = player.transform.position + normal * 0.1f;
		bangScript.splash(player.transform.position);
	}

	public virtual void defaultCollision(Vector3 normal, float distance)
	{
		normal.Normalize();
		Vector3 playerV = playerPhysics.getPlayerV();
		// With notVertical, a nearly flat normal is tilted 0.1 toward the player's horizontal
		// motion so the bounce keeps a sideways push.
		if (notVertical && !(Mathf.Abs(normal.x) >= 0.05f) && !(Mathf.Abs(normal.y) <= 0.95f))
		{
			if (!(playerV.x <= 0))
			{
				normal.x = 0.1f;
			}
			else
			{
				normal.x = -0.1f;
			}
			normal.Normalize();
		}
		lastContactNormal = normal;
		Vector3 comp = Vector3.Project(playerV, normal);
		Vector3 normalComp = -2 * comp;
		playerV += normalComp;
		// The reflected velocity is scaled by jumpFactor and clamped into minV..maxV, with the
		// minimum checked last. Falling at 10 onto an upward normal with factor 2 gives 20
		// straight up.
		playerV *= jumpFactor;
		if (!(playerV.magnitude <= maxV))
		{
			playerV.Normalize();
			playerV *= maxV;
		}
		if (!(playerV.magnitude >= minV))
		{
			playerV.Normalize();
			playerV *= minV;
		}
		if (alwaysUp)
		{
			float d = Vector3.Dot(playerV, new Vector3(0, -1.0f, 0));
			// d above 0 means moving down. A downward velocity flatter than 1:2, or an upward one
			// flatter than 4:5, gets y set to |x|, giving a 45° rise.
			if (!(d <= 0) && !(Mathf.Abs(playerV.y) / Mathf.Abs(playerV.x) >= 0.5f))
			{
				playerV.y = Mathf.Abs(playerV.x);
			}
			if (!(d > 0) && !(Mathf.Abs(playerV.y) / Mathf.Abs(playerV.x) >= 0.8f))
			{
				playerV.y = Mathf.Abs(playerV.x);
			}
			if (!(playerV.magnitude <= maxV))
			{
				playerV.Normalize();
				playerV *= maxV;
			}
		}
		// notVertical pads always give at least 20.2 upward.
		if (notVertical && !(playerV.y >= 20.2f))
		{
			playerV.y = 20.2f;
		}
		playerPhysics.setPlayerV(playerV);
		comp.Normalize();
		player.transform.position = player.transform.position + normal * 0.1f;
		bangScript.splash(player.transform.position);
	}

	/// <summary>
	/// collidePlayer runs while init is still 1, so it cannot bounce the player here.
	/// </summary>
	public virtual void initScriptData()
	{
		activeobjectinterface aoi = (activeobjectinterface)GetComponent("activeobjectinterface");
		aoi.setActiveObjectId(10);
		collidePlayer();
		init = 0;
	}

	public virtual void Main()
	{
		player = GameObject.FindWithTag("Player");
		playerPhysics = (playerphysics)player.GetComponent("playerphysics");
		bangScript = (JumperBangScript)GetComponent(typeof(JumperBangScript));
		soundBox = (SoundBox)gameObject.GetComponent("SoundBox");
		initScriptData();
	}
}
