/*
 * Lever-driven gate whose child GateGrate is shown while the gate is closed and hidden while it is
 * opened. Main must run first to set playerPhysics, because Start registers the gate with
 * playerphysics' reload list, and reload copies opened from a reference object. FixedUpdate
 * reapplies the grate state on each physics step, so leverScenario only has to flip opened and
 * play the sound. Player contact has no effect.
 */
using UnityEngine;
[System.Serializable]
public class gatescript : MonoBehaviour
{
	public bool opened;
	public playerphysics playerPhysics;
	public GameObject player;
	public GameObject gateGrate;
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
	
	public virtual void Start()
	{
		// Needs playerPhysics already set; it is assigned only in Main.
		playerPhysics.addReloadObject(this.transform.transform.gameObject);
	}
	public virtual void reload(GameObject etalon)
	{
		// Assumes the reference object carries a gatescript.
		gatescript gs = (gatescript)etalon.GetComponent("gatescript");
		this.opened = gs.opened;
	}
	public virtual void Awake()
	{
		gateGrate = this.transform.Find("GateGrate").gameObject;	
		// The grate stays hidden until the first FixedUpdate sets it from opened.
		gateGrate.active = false;
	}
	public virtual void FixedUpdate()
	{
		if(opened)	gateGrate.active = false;
		else gateGrate.active = true;
		
	}
	public virtual void leverScenario(bool value)
	{
		// The value argument is ignored; each call toggles the gate.
		opened = !opened;
		Play();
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
		RaycastHit hit = new RaycastHit();
		onPlayerCollision(hit.normal, hit.distance);
	}
	public virtual void onPlayerCollision(Vector3 normal, float distance)
	{
	}
	public virtual void initScriptData()
	{
		activeobjectinterface ao =  (activeobjectinterface)this.GetComponent("activeobjectinterface");
		ao.setActiveObjectId(13);
	}
	public virtual void Main()
	{
		player = GameObject.FindWithTag("Player");
		playerPhysics =  (playerphysics) player.GetComponent("playerphysics");
		soundBox = (SoundBox)this.gameObject.GetComponent("SoundBox");
		initScriptData();
		
	}
}
