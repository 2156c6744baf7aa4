[System.Serializable]
public partial class portalscript : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Destination object; while it is null the portal never teleports.
	/// </summary>
	public UnityEngine.GameObject target;
	public bool on = true;
	public bool ownEuler;
	public playerphysics playerPhysics;
	public UnityEngine.GameObject player;
	public UnityEngine.GameObject portalPS;
	public SoundBox soundBox;

	public virtual void Play()
	{
		this.Play(0);
	}
	
	public virtual void Play(int track)
	{
		if (!gameStateStore.isSound()) return;
		if (this.soundBox != null)
			this.soundBox.Play(track);
	}
	
	public virtual void Stop()
	{
		if (this.soundBox != null)
			this.soundBox.Stop();
	}
	
	public virtual void reload(UnityEngine.GameObject etalon)
	{
		portalscript portalScriptEtalon = (portalscript)etalon.GetComponent(typeof(portalscript));
		this.on = portalScriptEtalon.on;
	}
	
	/// <summary>
	/// The lever value is ignored; every call toggles the portal.
	/// </summary>
	public virtual void leverScenario(bool value)
	{
		this.on = !this.on;
	}
	
	public virtual void Start()
	{
	}
	
	public virtual void Awake()
	{
		this.portalPS = transform.Find("PortalPS").gameObject;
		// The particle child starts hidden; FixedUpdate then keeps its visibility equal to on.
		this.portalPS.SetActive(false);
		
		// Rotation is cleared unless ownEuler is set, and depth is fixed at z = 0.15.
		if (!this.ownEuler)
			this.transform.eulerAngles = UnityEngine.Vector3.zero;
		float z = 0.15f;
		UnityEngine.Vector3 position = transform.position;
		position.z = z;
		this.transform.position = position;
	}
	
	public virtual void findChildren()
	{
	}
	
	public virtual void FixedUpdate()
	{
		if (this.on)
			this.portalPS.SetActive(true);
		else
			this.portalPS.SetActive(false);
	}
	
	public virtual void calculatePlayerPhysics()
	{
	}
	
	public virtual void shoot(UnityEngine.Vector3 dir)
	{
	}
	
	public virtual void OnTriggerEnter(UnityEngine.Collider other)
	{
		if (other.gameObject.tag != "Player")
			return;
		
		this.collidePlayer();
	}
	
	public virtual void OnTriggerStay(UnityEngine.Collider other)
	{
		// Stay calls collidePlayer as well, so a teleport is attempted on every physics step the
		// player overlaps the trigger.
		if (other.gameObject.tag != "Player")
			return;
		
		this.collidePlayer();
	}
	
	public virtual void collidePlayer()
	{
		UnityEngine.RaycastHit hit;
		// A default hit has zero normal and distance; onPlayerCollision does not read either.
		hit = default(UnityEngine.RaycastHit);
		this.onPlayerCollision(hit.normal, hit.distance);
	}
	
	public virtual void onPlayerCollision(UnityEngine.Vector3 normal, float distance)
	{
		if (this.target == null)
			return;
		if (!this.on)
			return;
		
		UnityEngine.Vector3 rayDir = new UnityEngine.Vector3(0f, 0f, -1f);
		// The ray starts at z = 1 at the player's x and y and points toward -z, with length 5,
		// through the portal's plane.
		UnityEngine.Vector3 rayStart = new UnityEngine.Vector3(this.player.transform.position.x, this.player.transform.position.y, 1f);
		float rayLength = 5.0f;
		// 512 is 1 << 9, so only colliders on layer 9 are tested; the portal is moved onto that
		// layer just for the raycast and restored right after on both branches.
		int rayLayermask = 512;
		
		int oldLayer = this.gameObject.layer;
		this.gameObject.layer = 9; // траволатор
		

		UnityEngine.RaycastHit hit;
		hit = default(UnityEngine.RaycastHit);
		bool rayColl = UnityEngine.Physics.Raycast(rayStart, rayDir, out hit, rayLength, rayLayermask);
		
		if (!rayColl)
		{
			this.gameObject.layer = oldLayer;
		}
		else
		{
			this.gameObject.layer = oldLayer;
			// Teleport happens only when the first layer-9 collider on the ray is this portal.
			if (hit.collider.gameObject != this.transform.gameObject)
				return;
			
			// The player is detached from any object it was riding before being moved.
			this.playerPhysics.setActiveObject(null);
			
			float PLAYER_SPEED_MOVE_PORTAL = 1.5f; // скорость перехода
			UnityEngine.Vector3 playerVector = this.playerPhysics.getPlayerV();
			// The exit point is the target plus 1.5 units in the travel direction; a velocity of
			// (0, -8, 0) places the player 1.5 below the target. A zero velocity normalizes to
			// zero, so the player lands exactly on the target.
			playerVector.Normalize();
			playerVector *= PLAYER_SPEED_MOVE_PORTAL;
			
			this.player.transform.position = this.target.transform.position + playerVector;
			
			this.Play();
		}
	}
	
	public virtual void initScriptData()
	{
		activeobjectinterface activeScript = (activeobjectinterface)this.GetComponent(typeof(activeobjectinterface));
		// Registers this object with id 15 on its active-object component.
		activeScript.setActiveObjectId(15);
	}
	
	public virtual void Main()
	{
		this.player = UnityEngine.GameObject.FindWithTag("Player");
		this.playerPhysics = (playerphysics)this.player.GetComponent("playerphysics");
		
		this.soundBox = (SoundBox)this.gameObject.GetComponent("SoundBox");
		
		this.initScriptData();
	}
}
