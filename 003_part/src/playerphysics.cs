/*
 * Runs the player's motion in the 2D plane, its death replay and its respawn. Each FixedUpdate
 * first raycasts ahead along playerV. It then either hands movement to the active object's script,
 * adds gravity and acceleration, or applies damped ghost drift. After that it resolves collisions
 * through the shared hit field and checks the player against the touchTrigger box. Update samples
 * trail positions while the player is alive. die turns those samples into gizmos, walks the player
 * back along them, returns it to the checkpoint and restores each registered object from the
 * inactive copy taken on the first Update.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class playerphysics : MonoBehaviour
{
	/// <summary>
	/// Added to velocity on every default physics step; -40 on y pulls the player down.
	/// </summary>
	public Vector3 playerG = new Vector3(0,-40,0);
	public Vector3 playerV = new Vector3(0,0,0);
	public Vector3 playerA = new Vector3(0,0,0);
	public bool neverDead;
	public GameObject activeObject;
	/// <summary>
	/// Overwritten by every raycast in checkCollision; collide and getHit read it afterwards, and
	/// it still holds the qualifying hit because checkCollision returns at the first one.
	/// </summary>
	public RaycastHit hit;
	public GameObject player;
	public lvlmanagerscript lvlManagerScript;
	public GameObject touchTrigger;
	public playerrender playerRender;
	/// <summary>
	/// Captured at the start of each FixedUpdate, before any movement, so it holds the position
	/// from before this step.
	/// </summary>
	public Vector3 prevPos;
	public Vector3 startPos;
	public Vector3 checkPoint;
	/// <summary>
	/// Parallel to reloadObjectCopies by index: copy i is the inactive template for
	/// reloadObject[i].
	/// </summary>
	public Array reloadObject = new Array();
	public Array reloadObjectCopies = new Array();
	/// <summary>
	/// Stays true until the first Update; addReloadObject accepts objects only while it holds.
	/// </summary>
	public bool firstTime = true;
	public bool dead;
	public bool isBurning;
	public GameObject fireObj;
	public Transform DeadGizmoPrefab;
	public Array deadGizmoList = new Array();
	public Array deadGizmoPosList = new Array();
	public float gizmosPerSecond = 1.0f;
	public float lastGizmoUpdateTime;
	/// <summary>
	/// Seconds between trail samples; with gizmosPerSecond at 1.0 a sample is taken at most once
	/// per second.
	/// </summary>
	public float recordGizmoRate;
	public Transform deadBlowPrefab;
	public ParticleEmitter deadBlowEmitter;
	public gameStateStore stateStore;
	public playeraudio playerAudio;
	public bool ghostAppeared;
	public virtual void  Start()
	{
		startPos = transform.position;
		lastGizmoUpdateTime = Time.time;
		recordGizmoRate = 1.0f / gizmosPerSecond;
		// The field is replaced by the scene instance, so from here on deadBlowPrefab refers to
		// the spawned effect rather than the asset.
		deadBlowPrefab = (Transform) Instantiate(deadBlowPrefab, player.transform.position, Quaternion.identity);
		GameObject deadBlowObject = deadBlowPrefab.gameObject;
		deadBlowEmitter = deadBlowObject.GetComponent("EllipsoidParticleEmitter") as ParticleEmitter;
		deadBlowEmitter.emit = false;
		checkPoint = startPos;
		playerV.x = 0.01f;
	}

	/// <summary>
	/// Ignores duplicates and any call after the first Update, because copies are made only once
	/// and an object added later would have no template.
	/// </summary>
	public virtual void  addReloadObject(GameObject obj)
	{
		if (!firstTime)
			return ;
		foreach (GameObject value in reloadObject)
		{
			if (obj == value)
				return ;
		}
		reloadObject.Push(obj);
	}

	public virtual void  Update()
	{
		if (firstTime)
		{
			// Copies are taken on the first Update, so objects registered before then, for example
			// in Start, are all captured.
			makeReloadObjectsCopies();
			firstTime = false;
		}
		if (gameStateStore.ghostMode)
		{
			// Turning off the collider in ghost mode keeps the player from touching other
			// colliders while the raycasts in checkCollision still run.
			this.collider.enabled = false;
			if (!ghostAppeared)
			{
				ghostAppeared = true;
				playerAudio.Play(3);
			}
		}
		else
		{
			this.collider.enabled = true;
		}
		// Throttles sampling: with recordGizmoRate 1.0, a frame 0.4 s after the last sample
		// returns here.
		float timeFromLastUpdate = Time.time - lastGizmoUpdateTime;
		if (timeFromLastUpdate <= recordGizmoRate)
			return ;
		lastGizmoUpdateTime = Time.time;
		// Samples are taken only while the player is alive and neverDead is off.
		if ((((!dead) 
					&& (!neverDead))))
		{
			if (deadGizmoPosList.length > 0)
			{
				Vector3 lastGizmoPos = ((Vector3) deadGizmoPosList[deadGizmoPosList.length - 1]);
				// The timestamp is already updated, so a skipped sample waits a full interval;
				// standing within 1.5 units of the last sample adds nothing.
				if (((lastGizmoPos - transform.position).magnitude < 1.5f))
					return ;
			}
			deadGizmoPosList.Add(new Vector3(transform.position.x, transform.position.y, transform.position.z));
		}
	}

	/// <summary>
	/// Thins the trail to roughly 30 gizmos: 90 positions give coeff 3, taking indices 0, 3 … 87,
	/// which is 30 gizmos; then the positions are cleared.
	/// </summary>
	public virtual void  callGizmos()
	{
		int coeff = 1;
		if (deadGizmoPosList.length > 30)
		{
			coeff = Mathf.RoundToInt(deadGizmoPosList.length / 30f);
		}
		if (coeff < 1)
		{
			coeff = 1;
		}
		for (int i = 0; i < deadGizmoPosList.length; i += coeff)
		{
			if (i > deadGizmoPosList.length - 1)
			{
				break;
			}
			crtGizmo((Vector3) deadGizmoPosList[i]);
		}
		deadGizmoPosList.Clear();
	}

	/// <summary>
	/// Activates the gizmo so the trail appears as the replay reaches it, and moves the player to
	/// the gizmo's x and y while keeping the player's own z.
	/// </summary>
	public virtual void  updatePosToFizmo(GameObject gizmo)
	{
		gizmo.active = true;
		Vector3 position = transform.position;
		position.x = gizmo.transform.position.x;
		transform.position = position;
		position = transform.position;
		position.y = gizmo.transform.position.y;
		transform.position = position;
	}

	public virtual void  crtGizmo(Vector3 pos)
	{
		Transform clone;
		// Each gizmo starts inactive; die activates them one by one during the replay.
		clone = (Transform) Instantiate(DeadGizmoPrefab, pos, DeadGizmoPrefab.rotation);
		GameObject gameObj = clone.gameObject;
		gameObj.active = false;
		deadGizmoList.Add(gameObj);
	}

	public virtual void  makeReloadObjectsCopies()
	{
		foreach (GameObject obj in reloadObject)
		{
			// The copy keeps the original's position and rotation and sits disabled as a template
			// for ressurectObjects.
			GameObject copyObj = (GameObject) Instantiate(obj, obj.transform.position, obj.transform.rotation);
			reloadObjectCopies.Push(copyObj);
			copyObj.active = false;
		}
	}

	/// <summary>
	/// Each object's activeobjectinterface may reset itself from its copy; if reloadItself returns
	/// false, a fresh clone of the copy replaces it at the same index. The copy is kept, so this
	/// works on every death.
	/// </summary>
	public virtual void  ressurectObjects()
	{
		int length = reloadObject.length;
		for (int i = 0; i < length; ++i)
		{
			GameObject currObj = (GameObject) reloadObject[i];
			GameObject prevObj = (GameObject) reloadObjectCopies[i];
			activeobjectinterface activeObjScript = ((activeobjectinterface) currObj.GetComponent("activeobjectinterface"));
			activeobjectinterface script = activeObjScript;
			GameObject obj = currObj;
			if (!(script.reloadItself(obj, (GameObject) reloadObjectCopies[i])))
			{
				GameObject newObj = (GameObject) Instantiate(prevObj, prevObj.transform.position, prevObj.transform.rotation);
				reloadObject[i] = newObj;
				newObj.active = true;
				Destroy(currObj);
			}
		}
	}

	public virtual void  FixedUpdate()
	{
		// While dead, physics stops so the die coroutine alone moves the player along the trail.
		if (dead)
			return ;
		prevPos = transform.position;
		bool colliding = false;
		// Collision is tested both before and after the move, so a hit found with either position
		// counts.
		if (checkCollision())
			colliding = true;
		if (activeObject != null && !gameStateStore.ghostMode)
		{
			callActiveObjectPhysics();
		}
		else if (!gameStateStore.ghostMode)
		{
			defaultPhysicsMove();
		}
		else
		{
			ghostPhysicsMove();
		}
		// z is zeroed before the second raycast so the check runs in the plane.
		Vector3 position = transform.position;
		position.z = 0;
		transform.position = position;
		if (!colliding && checkCollision())
			colliding = true;
		if (colliding)
			collide();
		if (!gameStateStore.ghostMode)
		{
			Vector3 planePos = transform.position;
			planePos.z = 0;
			transform.position = planePos;
		}
		else
		{
			Vector3 ghostPos = transform.position;
			ghostPos.z = -5f;
			transform.position = ghostPos;
		}
		if (!gameStateStore.ghostMode)
		{
			checkKillBorders();
		}
		else
		{
			checkGhostBorders();
		}
	}

	/// <summary>
	/// Kills the player once it is more than 1 unit past the left, right or bottom edge of the
	/// trigger box. For a trigger at x 0 with width 20, the right edge is 10, so death comes at x
	/// greater than 11; repeated die calls exit early once dead is set.
	/// </summary>
	public virtual void  checkKillBorders()
	{
		if (!((((transform.position.x - 1) 
					<= (touchTrigger.transform.position.x 
						+ (touchTrigger.transform.lossyScale.x / 2))))))
		{
			StartCoroutine_Auto(die());
		}
		if (!((((transform.position.x + 1) 
					>= (touchTrigger.transform.position.x 
						- (touchTrigger.transform.lossyScale.x / 2))))))
		{
			StartCoroutine_Auto(die());
		}
		if (!((((transform.position.y + 1) 
					>= (touchTrigger.transform.position.y 
						- (touchTrigger.transform.lossyScale.y / 2))))))
		{
			StartCoroutine_Auto(die());
		}
	}

	/// <summary>
	/// Clamps the ghost inside the trigger box, shrunk by 1 unit on each side, and zeroes its
	/// velocity; for the same box x stays in −9..9. The new position has z 0, replacing the −5 set
	/// just before.
	/// </summary>
	public virtual void  checkGhostBorders()
	{
		if (!(((transform.position.x 
					<= (touchTrigger.transform.position.x 
						+ (touchTrigger.transform.lossyScale.x / 2)) 
					- 1))))
		{
			stayInPosition(new Vector3(((touchTrigger.transform.position.x + (touchTrigger.transform.lossyScale.x / 2)) - 1), transform.position.y, 0));
		}
		if (!(((transform.position.x 
					>= (touchTrigger.transform.position.x 
						- (touchTrigger.transform.lossyScale.x / 2)) 
					+ 1))))
		{
			stayInPosition(new Vector3(((touchTrigger.transform.position.x - (touchTrigger.transform.lossyScale.x / 2)) + 1), transform.position.y, 0));
		}
		if (!(((transform.position.y 
					>= (touchTrigger.transform.position.y 
						- (touchTrigger.transform.lossyScale.y / 2)) 
					+ 1))))
		{
			stayInPosition(new Vector3(transform.position.x, ((touchTrigger.transform.position.y - (touchTrigger.transform.lossyScale.y / 2)) + 1), 0));
		}
		if (!(((transform.position.y 
					<= (touchTrigger.transform.position.y 
						+ (touchTrigger.transform.lossyScale.y / 2)) 
					- 1))))
		{
			stayInPosition(new Vector3(transform.position.x, ((touchTrigger.transform.position.y + (touchTrigger.transform.lossyScale.y / 2)) - 1), 0));
		}
	}

	public virtual void  stayInPosition(Vector3 pos)
	{
		transform.position = pos;
		playerV = Vector3.zero;
	}

	public virtual void  callActiveObjectPhysics()
	{
		activeobjectinterface script = ((activeobjectinterface) activeObject.GetComponent("activeobjectinterface"));
		script.calculatePlayerPhysics(activeObject);
	}

	/// <summary>
	/// In ghost mode a shot detaches the player and launches it at speed 20 along dir; otherwise
	/// the active object's script handles it, and with none nothing happens.
	/// </summary>
	public virtual void  shoot(Vector3 dir)
	{
		if (gameStateStore.ghostMode)
		{
			playerAudio.Play(2);
			setActiveObject(null);
			float flySpeed = 20.0f;
			dir.Normalize();
			setPlayerV(flySpeed * dir);
		}
		else
		{
			if (activeObject == null)
				return ;
			activeobjectinterface script = ((activeobjectinterface) activeObject.GetComponent("activeobjectinterface"));
			script.shoot(activeObject, dir);
		}
	}

	/// <summary>
	/// Velocity is updated before position, so the move already uses the new velocity: from rest
	/// with deltaTime 0.02, v.y becomes −0.8 and the player drops 0.016.
	/// </summary>
	public virtual void  defaultPhysicsMove()
	{
		float deltaTime = Time.deltaTime;
		Vector3 sumOfAccels = playerG + playerA;
		Vector3 addVector = sumOfAccels * deltaTime;
		playerV = playerV + addVector;
		Vector3 moveVector = playerV * deltaTime;
		transform.position = transform.position + moveVector;
	}

	/// <summary>
	/// The move uses the velocity from before damping; damping scales it by 1 − 0.6·dt, so 0.988 at
	/// dt 0.02, and speeds under 0.3 snap to zero.
	/// </summary>
	public virtual void  ghostPhysicsMove()
	{
		float deltaTime = Time.deltaTime;
		Vector3 sumOfAccels = new Vector3(0,0,0);
		Vector3 addVector = sumOfAccels * deltaTime;
		playerV = playerV + addVector;
		Vector3 moveVector = playerV * deltaTime;
		playerV = playerV - deltaTime * 0.6f * playerV;
		if ((playerV.magnitude < 0.3f))
		{
			playerV = Vector3.zero;
		}
		transform.position = transform.position + moveVector;
	}

	public virtual bool  checkCollision()
	{
		float deltaTime = Time.deltaTime;
		// The rays reach twice as far as this step's movement, and only layer 1 is tested; a hit
		// counts only when its normal faces against the velocity.
		Vector3 rayDimensions = 2 * deltaTime * playerV;
		int layerMask = 1;
		if (Physics.Raycast(transform.position, playerV, out hit, rayDimensions.magnitude, layerMask) 
				&& (Vector3.Dot(hit.normal, getPlayerV()) <= 0))
		{
			return true;
		}
		// The side rays cast the look-ahead vector turned 90 degrees each way, so a surface beside
		// the path is found too.
		rayDimensions = new Vector3(-rayDimensions.y, rayDimensions.x, 0);
		if (Physics.Raycast(transform.position, rayDimensions, out hit, rayDimensions.magnitude, layerMask) 
				&& (Vector3.Dot(hit.normal, getPlayerV()) <= 0))
		{
			return true;
		}
		// Negating gives the perpendicular on the opposite side.
		rayDimensions = -rayDimensions;
		if (Physics.Raycast(transform.position, rayDimensions, out hit, rayDimensions.magnitude, layerMask) 
				&& (Vector3.Dot(hit.normal, getPlayerV()) <= 0))
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	public virtual void  collide()
	{
		// Colliders without an activeobjectinterface produce no reaction.
		activeobjectinterface script = ((activeobjectinterface) hit.collider.gameObject.GetComponent("activeobjectinterface"));
		if (script == null)
			return ;
		script.collidePlayer(hit.collider.gameObject);
	}

	public virtual IEnumerator die()
	{
		// A ghost cannot die; the call only clears dead.
		if (gameStateStore.ghostMode)
		{
			dead = false;
			yield break;
		}
		if (dead)
			yield break;
		dead = true;
		playerAudio.Play(1);
		StartCoroutine_Auto(startDeadBlow());
		yield return new WaitForSeconds(0.3f);
		callGizmos();
		// Counts down from the newest gizmo so the player travels backward along its path, each
		// step lasting a tenth of the sample interval (0.1 s at 1 sample per second).
		int gizmoCounter = deadGizmoList.length - 1;
		while (gizmoCounter > 0)
		{
			GameObject gizmo = (GameObject) deadGizmoList[gizmoCounter];
			updatePosToFizmo(gizmo);
			yield return new WaitForSeconds(recordGizmoRate / 10);
			gizmoCounter--;
		}
		// Time is reset only when no checkpoint has been reached.
		if (!stateStore.isCheckPoint())
			stateStore.resetTime();
		transform.position = checkPoint;
		setActiveObject(null);
		setPlayerV(Vector3.zero);
		ressurectObjects();
		destroyDeadGizmos();
		isBurning = false;
		playerRender.setWaterTailState(false);
		playerRender.setFireTailState(false);
		playerRender.setTailState(true);
		setActiveObject(null);
		// Clearing dead last lets FixedUpdate resume only after the respawn is complete.
		dead = false;
        yield break;
	}

	/// <summary>
	/// Also clears the positions, so the next trail starts empty.
	/// </summary>
	public virtual void  destroyDeadGizmos()
	{
		foreach (GameObject gizmo in deadGizmoList)
		{
			Destroy(gizmo);
		}
		deadGizmoPosList.Clear();
		deadGizmoList.Clear();
	}

	/// <summary>
	/// Moves the emitter to the player and emits for 0.05 s, giving a single burst.
	/// </summary>
	public virtual IEnumerator startDeadBlow()
	{
		deadBlowEmitter.gameObject.transform.position = transform.position;
		deadBlowEmitter.emit = true;
		yield return new WaitForSeconds(0.05f);
		deadBlowEmitter.emit = false;
	}

	public virtual Vector3 getPlayerV()
	{
		return playerV;
	}

	public virtual void  setPlayerV(Vector3 value)
	{
		playerV = value;
	}

	public virtual Vector3 getPlayerG()
	{
		return playerG;
	}

	public virtual void  setActiveObject(GameObject obj)
	{
		activeObject = obj;
	}

	public virtual GameObject getActiveObject()
	{
		return activeObject;
	}

	/// <summary>
	/// Returns −1 when no object is active; otherwise asks the active object's script.
	/// </summary>
	public virtual int getActiveObjectId()
	{
		if (activeObject == null)
		{
			return -1;
		}
		else
		{
			activeobjectinterface script = (activeobjectinterface) activeObject.GetComponent("activeobjectinterface");
			return script.getActiveObjectId();
		}
	}

	public virtual RaycastHit getHit()
	{
		return hit;
	}

	public virtual Vector3 getPrevPos()
	{
		return prevPos;
	}

	public virtual void  setDead(bool value)
	{
		dead = value;
	}

	public virtual bool isDead()
	{
		return dead;
	}

	public virtual void  setCheckPoint(Vector3 value)
	{
		checkPoint = value;
		stateStore.getCheckPoint();
		// Discards the trail so a later death replays only the path since this checkpoint.
		destroyDeadGizmos();
	}

	public virtual void  reloadLvl()
	{
		if (dead)
			return ;
		// Setting dead first blocks FixedUpdate and any repeated call; nothing here clears it
		// again.
		dead = true;
		lvlManagerScript.reloadLvl();
	}

	public virtual void  reloadBlockConstruction()
	{
		if (dead)
			return ;
		dead = true;
		playerAudio.Play(1);
		// Ten points per collected star, computed before gameState.reset runs.
		gameStateStore.afterStarGameDeathScores = stateStore.getCollectedStarNum() * 10;
		gameStateStore gameState = null;
		gameState = (gameStateStore) Camera.main.GetComponent("gameStateStore");
		gameState.reset();
		GameObject blockConstructor = GameObject.FindWithTag("BlockConstruction");
		BlockConstructorScript script = null;
		script = (BlockConstructorScript) blockConstructor.GetComponent("BlockConstructorScript");
		script.restart();
		// Block construction restarts at the origin instead of at the checkpoint, with the run's
		// trail cleared and the control box brought along, so no border check measures the old run.
		transform.position = Vector3.zero;
		destroyDeadGizmos();
		((touchscript_endless)touchTrigger.GetComponent("touchscript_endless")).FixedUpdate();
		playerV = Vector3.zero;
		activeObject = null;
		dead = false;
	}

	/// <summary>
	/// Finds the player, trigger and shared components by tag and name; Start dereferences player,
	/// so these lookups must run before Start.
	/// </summary>
	public virtual void  Main()
	{
		player = GameObject.FindWithTag("Player");
		lvlManagerScript = ((lvlmanagerscript) player.GetComponent("lvlmanagerscript"));
		touchTrigger = GameObject.Find("TouchTrigger");
		playerRender = ((playerrender) player.GetComponent("playerrender"));
		stateStore = (gameStateStore) Camera.main.GetComponent("gameStateStore");
		playerAudio = (playeraudio) player.GetComponent("playeraudio");
	}

}
