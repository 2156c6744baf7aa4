/*
 * Attaches the player to a tilted bar and moves the player along it. Awake turns the bar's Z
 * rotation into a slide direction that never points upward. On trigger contact, collidePlayer
 * raycasts to find the touched face, and onPlayerCollision fixes a contact normal, makes this bar
 * the active object in playerphysics and sets the velocity. calculatePlayerPhysics then holds the
 * player at handDistance off the bar's line, moves the player either with acceleration or at a
 * constant speed, and releases the player once a ray no longer reaches layer 9. shoot launches the
 * player off the bar, and the init flag blocks attaching until initScriptData has finished.
 */
using System;
using UnityEngine;

[System.Serializable]
public partial class sliderscript : UnityEngine.MonoBehaviour
{
	public bool slideOnlyLeftSide;
	public bool slideOnlyRightSide;
	
	public UnityEngine.GameObject player;
	public playerphysics playerPhysics;
	
	public UnityEngine.Vector3 contactNormal;
	
	public UnityEngine.Vector3 slideDirection;
	public float length; // lossyScale.x
	public float width; // lossyScale.y
	public float handDistance = 3f;
	
	public float slideSpeed = 4f;

	/// <summary>
	/// Acceleration along the bar in slide mode; rough mode uses the fixed slideSpeed instead.
	/// </summary>
	public float slideA = 10f;
	public bool slide;
	
	public bool noBottomSlide;
	
	public playeraudio playerAudio;
	public UnityEngine.AudioClip[] defaultClips;
	public float[] defaultVolumes;
	public SoundBox soundBox;
	
	/// <summary>
	/// Stays 1 until initScriptData finishes; while it is 1, collidePlayer returns before
	/// attaching.
	/// </summary>
	public int init = 1;

	public virtual void Play()
	{
		this.Play(0);
	}
	
	public virtual void Play(int track)
	{
		if (!gameStateStore.isSound()) return;
		
		if (this.gameObject.GetComponent<AudioSource>() == null)
			this.gameObject.AddComponent("AudioSource");
		bool playDefault = false;
		
		if (this.soundBox == null)
			playDefault = true;
		else if (this.soundBox.clipRefs.Length == 0)
			playDefault = true;

		playDefault = true;
		if (!playDefault)
			this.soundBox.Play(track);
		else if (this.defaultClips != null && track < this.defaultClips.Length)
		{
			this.gameObject.GetComponent<AudioSource>().clip = this.defaultClips[track];
			// track has to be a valid index in both defaultClips and defaultVolumes; the clip
			// volume is scaled by the global sound volume.
			this.gameObject.GetComponent<AudioSource>().volume = this.defaultVolumes[track] * gameStateStore.soundVolume;
			this.gameObject.GetComponent<AudioSource>().Play();
		}
	}
	
	public virtual void Stop()
	{
		if (this.gameObject.GetComponent<AudioSource>() == null)
			return;
		if (this.soundBox != null)
			this.soundBox.Stop();
		else 
			this.gameObject.GetComponent<AudioSource>().Stop();
	}
	
	public virtual void Awake()
	{
		this.length = transform.lossyScale.x;
		this.width = transform.lossyScale.y;

		// The angle is negated and wrapped into [0, 360). For z = 30 this gives 330 and a
		// direction of about (0.866, -0.5).
		float roundZ = 360 - transform.eulerAngles.z;
		for (; roundZ < 0; roundZ += 360)
		{
		}

		roundZ %= 360;

		float sdX = UnityEngine.Mathf.Cos(roundZ * 3.14f / 180);
		float sdY = UnityEngine.Mathf.Sin(roundZ * 3.14f / 180);
		this.slideDirection = new UnityEngine.Vector3(sdX, sdY, 0f);
		// A direction with an upward component is reversed: z = 210 gives 150 and (-0.866, 0.5),
		// which flips to (0.866, -0.5). A horizontal bar keeps its direction.
		if (!(UnityEngine.Vector3.Dot(this.slideDirection, new UnityEngine.Vector3(0, 1, 0)) <= 0))
			this.slideDirection = this.slideDirection * -1;
		
		// The 3.14 approximation makes the vector slightly off unit length, so it is normalized
		// here.
		this.slideDirection.Normalize();
	}
	
	public virtual void calculatePlayerPhysics()
	{
		// The player is snapped back onto the hanging line before this step's movement.
		this.player.transform.position = this.calculatePlayerPos();
		
		if (this.slide)
			this.slidePhysics();
		else
			this.roughPhysics();
			
		// Losing contact stops the sound and releases the player.
		if (!this.checkTouch())
		{
			this.Stop();
			this.playerPhysics.setActiveObject(null);
		}
	}
	
	public virtual void slidePhysics()
	{	
		// player.speed ^= type3.slideDirection
		this.playerPhysics.setPlayerV(UnityEngine.Vector3.Project(this.playerPhysics.getPlayerV(), this.slideDirection));
		// player.speed += type3.slideDirection * type3.slideA * dt
		UnityEngine.Vector3 slideV = this.slideDirection * this.slideA * UnityEngine.Time.deltaTime;
		// Velocity is first reduced to its component along the bar, then grows by slideA * dt, for
		// example 10 * 0.02 = 0.2 per step.
		this.playerPhysics.setPlayerV(this.playerPhysics.getPlayerV() + slideV);
		// player.position += player.speed * dt
		UnityEngine.Vector3 appendPos = this.playerPhysics.getPlayerV() * UnityEngine.Time.deltaTime;
		this.player.transform.position = this.player.transform.position + appendPos;
	}
	
	public virtual void roughPhysics()
	{
		// Rough mode ignores incoming speed and moves at a steady 4 units per second down the bar.
		this.playerPhysics.setPlayerV(this.slideDirection * slideSpeed);
		// player.position += player.speed * dt
		UnityEngine.Vector3 appendPos = this.playerPhysics.getPlayerV() * UnityEngine.Time.deltaTime;
		this.player.transform.position = this.player.transform.position + appendPos;
	}
	
	public virtual UnityEngine.Vector3 calculatePlayerPos()
	{
		// type3.normal * type3.handDistance + type3.projectPlayerPos()
		UnityEngine.Vector3 resultPos = this.player.transform.position - this.transform.position;
		// The player's offset from the bar centre is projected onto the slide line and then pushed
		// out along contactNormal. With the bar at the origin, direction (1,0,0), normal (0,1,0)
		// and the player at (2,5,0), the result is (2,3,0).
		resultPos = UnityEngine.Vector3.Project(resultPos, this.slideDirection);
		resultPos += this.transform.position;
		resultPos += this.contactNormal * this.handDistance;
		return resultPos;
	}
	
	public virtual bool checkTouch()
	{
		bool resTouch = true;
		
		UnityEngine.RaycastHit hit;
		hit = default(UnityEngine.RaycastHit);
		
		int oldLayer = this.gameObject.layer;// траволатор
		int layerMask = 512;
		this.gameObject.layer = 9;
		// The ray starts 5 units out along the normal and points back at the bar, with range
		// handDistance * 100 = 300. Any layer-9 collider counts, and the bar is moved onto layer 9
		// only for this test.
		if (!UnityEngine.Physics.Raycast(this.player.transform.position + 5.0f * this.contactNormal, -1.0f * this.contactNormal, out hit, this.handDistance * 100 , layerMask)) // дистанция для фиксации
			resTouch = false;
		this.gameObject.layer = oldLayer;
		
		return resTouch;
	}
	
	public virtual void shoot(UnityEngine.Vector3 dir)
	{
		float shootPower = 28;
		// Launching is refused when dir points into the bar, that is, against the normal.
		if (!(UnityEngine.Vector3.Dot(dir, this.contactNormal) >= 0))
			return;
		// выстрел в направлении нормали, только если player летел в сторону НОРМАЛИ
		this.player.transform.position = this.player.transform.position + this.contactNormal * 0.30f;
		float speedScaler = shootPower;
		dir.Normalize();
		this.playerPhysics.setPlayerV(speedScaler * dir);
		this.playerPhysics.setActiveObject(null);
		
		this.Play(1);
	}
	
	public virtual void OnTriggerEnter(UnityEngine.Collider other)
	{
		if (other.gameObject.tag != "Player")
			return;
		
		this.collidePlayer();
	}
	
	public virtual void OnTriggerStay(UnityEngine.Collider other)
	{
		if (other.gameObject.tag != "Player")
			return;
		
		// While this bar is already the active object, overlap does not attach the player again.
		if (this.playerPhysics.getActiveObject() == this.transform.gameObject)
			return;
		
		this.collidePlayer();
	}
	
	public virtual void collidePlayer()
	{	
		UnityEngine.RaycastHit hit;
		hit = default(UnityEngine.RaycastHit);
		
		// все точки столкновению, кроме траволатора
		int oldLayer = this.gameObject.layer;
		int layerMask = 512;
		this.gameObject.layer = 9;
		
		// The loop is run once as a chain of attempts. Four rays, from the current and the
		// previous position, toward the bar centre and along the velocity, are tried until one
		// hits. Each has range 20 times the distance to the centre plus 0.5. If none hits, the
		// layer is restored and nothing happens.
		for (; ; ) {
			if (UnityEngine.Physics.Raycast(this.player.transform.position, this.transform.position - this.player.transform.position, out hit, 20 * (this.transform.position - this.player.transform.position).magnitude + 0.5f, layerMask))
								break;
			if (UnityEngine.Physics.Raycast(this.player.transform.position, this.playerPhysics.getPlayerV(), out hit, 20 * (this.transform.position - this.player.transform.position).magnitude + 0.5f, layerMask))
				break;
			if (UnityEngine.Physics.Raycast(this.playerPhysics.getPrevPos(), this.transform.position - this.player.transform.position, out hit, 20 * (this.transform.position - this.player.transform.position).magnitude + 0.5f, layerMask))
				break;
			if (UnityEngine.Physics.Raycast(this.playerPhysics.getPrevPos(), this.playerPhysics.getPlayerV(), out hit, 20 * (this.transform.position - this.player.transform.position).magnitude + 0.5f, layerMask))
				break;
			
			this.gameObject.layer = oldLayer;
			return;
		}
		this.gameObject.layer = oldLayer;
		
		// совпадение точек соприкосновения
		if (hit.collider.gameObject != ( this.gameObject ))
			return;
		
		// A zero normal releases the player.
		if (hit.normal == UnityEngine.Vector3.zero)
		{
			this.playerPhysics.setActiveObject(null);
			return;
		}
		
		// edge normal
		if (!(UnityEngine.Vector3.Dot(hit.normal, this.playerPhysics.getPlayerV()) <= 0))
			return;
		
		// The call made from initScriptData ends here, because init is cleared only after it
		// returns.
		if (this.init == 1)
			return;
		
		// Sound plays only when this call newly attaches the player, not when the player was
		// already attached.
		var wasAttached = false;
		if (this.playerPhysics.getActiveObject() == this.gameObject)
			wasAttached = true;
		
		this.onPlayerCollision(hit.normal, hit.distance);
		
		if ((this.playerPhysics.getActiveObject() == this.gameObject) && !wasAttached)
			this.Play();
	}

	public virtual void onPlayerCollision(UnityEngine.Vector3 normal, float distance)
	{
		normal.Normalize();

		float ANGLE_BORDER = 5 * 3.14f / 180;

		// The normal is turned to oppose the velocity.
		if (!(UnityEngine.Vector3.Dot(this.playerPhysics.getPlayerV(), normal) <= 0))
			normal *= -1;
		
		// A normal within 5 degrees of the slide line, in either direction, belongs to an end of
		// the bar and is replaced by the perpendicular (-y, x); for direction (1, 0) that gives
		// (0, 1).
		if (UnityEngine.Mathf.Abs(UnityEngine.Mathf.Acos(UnityEngine.Vector3.Dot(slideDirection, normal))) < ANGLE_BORDER ||
			!(UnityEngine.Mathf.Abs(3.14f - UnityEngine.Mathf.Acos(UnityEngine.Vector3.Dot(slideDirection, normal))) >= ANGLE_BORDER))
			normal = new UnityEngine.Vector3(-slideDirection.y, slideDirection.x);

		// With noBottomSlide, a normal that points downward bounces the player instead of
		// attaching.
		if (this.noBottomSlide && !(UnityEngine.Vector3.Dot(normal, new UnityEngine.Vector3(0, -1, 0)) <= 0))
			this.noBottomCollision(normal);
		else {
			
			// For one-sided bars, a normal within 5 degrees of the excluded horizontal side is
			// reversed.
			if (this.slideOnlyLeftSide && !(UnityEngine.Mathf.Abs(UnityEngine.Mathf.Acos(UnityEngine.Vector3.Dot(new UnityEngine.Vector3(1, 0, 0), normal))) >= ANGLE_BORDER))
				normal *= -1;
			if (this.slideOnlyRightSide && !(UnityEngine.Mathf.Abs(UnityEngine.Mathf.Acos(UnityEngine.Vector3.Dot(new UnityEngine.Vector3(-1, 0, 0), normal))) >= ANGLE_BORDER))
				normal *= -1;
				
			this.contactNormal = normal;
			this.playerPhysics.setActiveObject(this.gameObject);
			if (!this.slide)
				this.playerPhysics.setPlayerV(this.slideDirection * slideSpeed);
			else
				this.playerPhysics.setPlayerV(UnityEngine.Vector3.Project(this.playerPhysics.getPlayerV(), this.slideDirection));


			// If contact holds, attaching is done. Otherwise a 1-unit step along the bar is tried:
			// if that still has no contact, the step is undone and the player released.
			if (this.checkTouch())
				return;
			
			float stepDist = 1f;
			this.player.transform.position = this.player.transform.position + this.slideDirection * stepDist;
			if (!this.checkTouch())
			{
				this.player.transform.position = (this.player.transform.position - this.slideDirection * stepDist);
				
				this.playerPhysics.setActiveObject(null);
			}
			else
			{
				stepDist = 0.1f;
				
				int dj = 0;
				// Steps of 0.1 are taken up to 20 times until contact; if it never returns, all
				// steps are undone and the player released.
				for (; !this.checkTouch() && dj < 20; dj++)
					this.player.transform.position = this.player.transform.position + this.slideDirection * stepDist;
				
				if(dj > 19)
				{
					this.player.transform.position = this.player.transform.position - this.slideDirection * stepDist * dj;
					
					this.playerPhysics.setActiveObject(null);
				}
			}
		}
	}
	
	public virtual void noBottomCollision(UnityEngine.Vector3 normal)
	{
		UnityEngine.Vector3 playerNewV = this.playerPhysics.getPlayerV();
		UnityEngine.Vector3 pnormVector = UnityEngine.Vector3.Project(playerNewV, normal);
		// The velocity is reflected across the surface and then halved. V = (2, 6, 0) with normal
		// (0, -1, 0) projects to (0, 6, 0), reflects to (2, -6, 0) and ends at (1, -3, 0); the
		// player is also moved 0.1 along the normal.
		UnityEngine.Vector3 offset = -2.0f * pnormVector;
		playerNewV += offset;
		playerNewV *= 0.5f;
		this.playerPhysics.setPlayerV(playerNewV);
		this.player.transform.position = this.player.transform.position + normal * 0.10f;
	}
	
	public virtual void initScriptData()
	{
		activeobjectinterface activeScript = (activeobjectinterface)this.GetComponent(typeof(activeobjectinterface));
		// Registers id 11 and shoot type 3 on the active-object component.
		activeScript.setActiveObjectId(11);
		activeScript.setShootType(3);
		
		// при сохранении на checkpoint (загрузке) || не активное при этом
		this.collidePlayer();
		
		this.init = 0;
	}
	
	public virtual void Main()
	{
		this.player = UnityEngine.GameObject.FindWithTag("Player");
		this.playerPhysics = (playerphysics)this.player.GetComponent("playerphysics");
		
		this.playerAudio = (playeraudio)this.player.GetComponent("playeraudio");
		// The default clips and volumes are taken from the player's glide arrays.
		this.defaultClips = this.playerAudio.glideDefaultClips;
		this.defaultVolumes = this.playerAudio.glideDefaultVolumes;
		this.soundBox = (SoundBox)this.gameObject.GetComponent("SoundBox");
	  
		this.initScriptData();
	}
}
