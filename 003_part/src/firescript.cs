/*
 * Fire hazard that sets the player burning on trigger contact and kills the player if the burn
 * lasts longer than burnTimeLimit seconds. Main must run first, because the physics step and the
 * collision handlers dereference the playerphysics, playerrender and SoundBox it looks up.
 * onPlayerCollision starts the countdown and marks the player's fireObj. FixedUpdate runs the
 * countdown down and calls die, or clears fireObj and stops the sound once playerphysics reports
 * the player is no longer burning. A lever toggles on, which only moves the object between its
 * placed z and camera z minus 100.
 */
using UnityEngine;
[System.Serializable]
public class firescript : MonoBehaviour
{
	public float burnTimeLimit = 10;
	public bool on = true;
	public Vector3 initPos;
	public playerphysics playerPhysics;
	public playerrender playerRender;
	public GameObject player;
	public bool burnCountOn = false;
	public float burnTime;
	public SoundBox soundBox = null;


	// play new sound or sound on track
	public virtual void Play() { Play(0); }
	public virtual void Play(int track)
	{
		if(!gameStateStore.isSound()) return;
		if(soundBox!=null) soundBox.Play(track);
	}

	public virtual void Stop()
	{
		if(soundBox!=null) soundBox.Stop();
	}
	public virtual void Awake()
	{
		// The placed position is saved before the object is moved, so FixedUpdate can restore its
		// depth; e.g. with the camera at z = -10 the object sits at z = -110 until FixedUpdate
		// puts back initPos.z while on is true.
		initPos = this.transform.position;
		float z = Camera.main.transform.position.z - 100;
		Vector3 pos = this.transform.position;
		pos.z = z;
		this.transform.position = pos;
	}
	public virtual void FixedUpdate()
	{
		if(!playerPhysics.isBurning&&playerPhysics.fireObj==this.gameObject)
		{
			playerPhysics.fireObj = null;
			Stop();
		}
		float z;
		
		if(on)
		{
			z = initPos.z;
			Vector3 pos = this.transform.position;
			pos.z = z;
			this.transform.position = pos;
		}	
		else
		{
			z = Camera.main.transform.position.z - 100;
			Vector3 pos = this.transform.position;
			pos.z = z;
			this.transform.position = pos;

		}
		if(!burnCountOn) return;
		if(!playerPhysics.isBurning) burnCountOn = false;

		float dt = Time.deltaTime;
		burnTime -= dt;
		// Example: with burnTimeLimit 10 and a fixed step of 0.02 s, die starts after roughly 500
		// steps of uninterrupted burning.
		if(burnTime>=0) return;
		burnCountOn = false;
		playerPhysics.StartCoroutine(playerPhysics.die());
	}
	public virtual void leverScenario(bool value)
	{
		// The value argument is ignored; each lever call flips the state.
		on = !on;
	}
	public virtual void reload(GameObject etalon)
	{
		burnCountOn = false;
		firescript fs = (firescript)etalon.GetComponent("firescript");
		this.on = fs.on;
	}
	public virtual void calculatePlayerPhysics()
	{
		
	}
	public virtual void shoot(Vector3 dir)
	{

	}
	public virtual void OnTriggerEnter (Collider other) {
		if(other.gameObject.tag != "Player") return;
		collidePlayer();
	}
	public virtual void OnTriggerStay (Collider other) {
		if(other.gameObject.tag != "Player") return;
		collidePlayer();
	}
	public virtual void collidePlayer()
	{
		// A default RaycastHit, so a zero normal and a zero distance are passed; onPlayerCollision
		// does not use them.
		RaycastHit hit = new RaycastHit();
		onPlayerCollision(hit.normal, hit.distance);
	}
	public virtual void onPlayerCollision(Vector3 normal, float distance)
	{
		// Only the first fire to touch a player who is not burning claims the player and sets the
		// timer; staying in the trigger does not reset burnTime.
		if(playerPhysics.isBurning) return;
		burnTime = burnTimeLimit;
		playerPhysics.isBurning = true;
		playerRender.setFireTailState(true);
		playerPhysics.fireObj = this.gameObject;
		burnCountOn = true;
		Play();
	}
	public virtual void initScriptData()
	{
		activeobjectinterface ao =  (activeobjectinterface)this.GetComponent("activeobjectinterface");
		ao.setActiveObjectId(18);
	}
	public virtual void Main()
	{
		player = GameObject.FindWithTag("Player");
		playerPhysics =  (playerphysics) player.GetComponent("playerphysics");
		playerRender =  (playerrender) player.GetComponent("playerrender");
		soundBox = (SoundBox)this.gameObject.GetComponent("SoundBox");
		initScriptData();
	}

}
