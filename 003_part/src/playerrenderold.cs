/*
 * Renders the player sprite and is driven once per physics step. It reads the velocity from
 * playerphysics, picks the visible face mesh from speed and ghost mode, flips the body texture and
 * the hand and bandana positions to match horizontal facing, and rotates the whole transform when
 * spin mode is on. The body field always points at the face currently shown, so face swaps and UV
 * flips act on that object. Main has to run first: it looks up every part by tag or name and then
 * calls init, which records the base hand and bandana positions that handUpdate returns to on
 * every call.
 */
using UnityEngine;

[System.Serializable]
public partial class playerrenderold : UnityEngine.MonoBehaviour
{
	public playerphysics playerPhysics;
	public UnityEngine.GameObject player;
	public UnityEngine.GameObject tail;
	public UnityEngine.GameObject waterTail;
	public UnityEngine.GameObject fireTail;
	public UnityEngine.GameObject ghostTail;
	/// <summary>
	/// Last velocity that was not zero; it keeps the sprite facing the same way while the player
	/// stands still.
	/// </summary>
	public UnityEngine.Vector3 lastNonZeroV = UnityEngine.Vector3.zero;
	public bool mirrorTex;
	public UnityEngine.Vector2[] normalUV = new UnityEngine.Vector2[]{new UnityEngine.Vector2(0f, 0f), new UnityEngine.Vector2(1f, 0f), new UnityEngine.Vector2(0f, 1f), new UnityEngine.Vector2(1f, 1f)};
	/// <summary>
	/// Same four vertices as normalUV with u swapped between 0 and 1, which flips the texture
	/// horizontally.
	/// </summary>
	public UnityEngine.Vector2[] mirrorUV = new UnityEngine.Vector2[]{new UnityEngine.Vector2(1f, 0f), new UnityEngine.Vector2(0f, 0f), new UnityEngine.Vector2(1f, 1f), new UnityEngine.Vector2(0f, 1f)};

	public UnityEngine.Vector3 closeHandCrd = UnityEngine.Vector3.zero;
	public UnityEngine.Vector3 farHandCrd = UnityEngine.Vector3.zero;
	public UnityEngine.Vector3 tailBandanaCrd = UnityEngine.Vector3.zero;

	public bool SpinMode;

	public UnityEngine.GameObject body;
	public UnityEngine.GameObject closeHand;
	public UnityEngine.GameObject farHand;
	public UnityEngine.GameObject tailBandana;
	public lvlmanagerscript lvlManagerScript;
	public UnityEngine.GameObject defaultFace;
	public UnityEngine.GameObject yellFace;
	public UnityEngine.GameObject madFace;
	public UnityEngine.GameObject ghostFace;

	public UnityEngine.Vector3 playerV = UnityEngine.Vector3.zero;

	public float funAngle;
	public float funAngleSpeed = 3777f;

	// погремушка в руке
	public UnityEngine.Vector3 shakeHandOffset = UnityEngine.Vector3.zero;

	/// <summary>
	/// Only x is used as the half-width of the idle hand oscillation; y follows from x in
	/// handUpdate.
	/// </summary>
	private UnityEngine.Vector3 shakeHandLimit = new UnityEngine.Vector3(0.02f, 0.05f, 0f);
	private float shakeHandSpeed = 0.1f;

	public bool ghostAlready = false;

	public virtual void FixedUpdate()
	{
		// This step's velocity snapshot, read later by texUpdate and handUpdate.
		this.playerV = this.playerPhysics.getPlayerV();
		
		playerphysics playerPhysicsObj = this.playerPhysics;
		UnityEngine.GameObject aObject = playerPhysicsObj.getActiveObject();
		// With no active object the angle is reset to 0 every step, so in spin mode it never
		// builds past one step's increment; with a 0.02 s step that is 3777 * 0.02 ≈ 75.5 degrees.
		if (aObject == null)
			this.setFunAngle(0);
		
		this.texUpdate();
		
		if (SpinMode)
		{
			this.funAngle += this.funAngleSpeed * UnityEngine.Time.deltaTime;
			// A single subtraction keeps the angle within (0, 360] only while one step adds less
			// than 360, which holds for this speed when steps are shorter than about 0.095 s.
			if (!(this.funAngle <= 360))
				this.funAngle -= 360;
		}
		
		// The rotation is around Z only, using the negated angle.
		this.transform.eulerAngles = new UnityEngine.Vector3(0f, 0f, -this.funAngle);
	}


	public virtual void texUpdate()
	{
		if (this.playerV != UnityEngine.Vector3.zero)
			this.lastNonZeroV = this.playerV;
		// A positive dot with -X means the last movement had negative x, so the mirrored UVs are
		// used; x of exactly zero keeps the normal texture. setMirrorTex also calls handUpdate, so
		// the hands are repositioned every step from here.
		if (!(UnityEngine.Vector3.Dot(this.lastNonZeroV, new UnityEngine.Vector3(-1, 0, 0)) <= 0))
			this.setMirrorTex(true);
		else
			this.setMirrorTex(false);
		
		// The face is chosen again every step. Speed 0 gives the default face, speeds in (0, 30]
		// give the yell face and anything above 30 gives the mad face; for example 12 gives yell
		// and 45 gives mad.
		this.setFace(this.defaultFace); // default face
		if (!(this.playerV.magnitude <= 0))
		{
			if (!(this.playerV.magnitude <= 30.0f))
				this.setFace(this.madFace); // mad face
			else
				this.setFace(this.yellFace); // yell face
		}

        // Ghost mode overrides whichever face was picked above.
        if (gameStateStore.ghostMode)
            this.setFace(this.ghostFace); // ghost face

        // ghostAlready makes each change into or out of ghost mode toggle the ghost tail and the
        // hands only once, not on every step.
        if (gameStateStore.ghostMode && ghostAlready == false)
        {
            ghostTail.SetActive(true);
            ghostAlready = true;
            closeHand.SetActive(false);
            farHand.SetActive(false);
        }
            

        if (gameStateStore.ghostMode == false && ghostAlready == true)
        {
            ghostTail.SetActive(false);
            ghostAlready = false;
            closeHand.SetActive(true);
            farHand.SetActive(true);
        }
    }


	public virtual void setFace(object face)
	{
		// The previous face is hidden before body is reassigned; the argument has to be a
		// GameObject that has a Renderer, or the cast and GetComponent fail.
		this.body.GetComponent<Renderer>().enabled = false;
		this.body = (UnityEngine.GameObject)face;
		this.body.GetComponent<Renderer>().enabled = true;
	}


	public virtual void handUpdate()
	{
		// Hands trail opposite to the motion: a velocity of (10, 0, 0) shifts them by (-0.5, 0,
		// 0).
		UnityEngine.Vector3 handOffset = -this.playerV * 0.05f;
		
		if (handOffset.magnitude == 0) // погремушка в руке
		{
			// With no motion the offset moves along x at 0.1 units per second and reverses at
			// ±0.02, so the hands shake back and forth.
			this.shakeHandOffset.x = this.shakeHandOffset.x + (UnityEngine.Time.deltaTime * this.shakeHandSpeed);
			
			if (!(this.shakeHandOffset.x <= this.shakeHandLimit.x))
			{
				this.shakeHandOffset.x = this.shakeHandLimit.x;
				this.shakeHandSpeed = this.shakeHandSpeed * -1.0f;
			}
			
			if (!(this.shakeHandOffset.x >= -this.shakeHandLimit.x))
			{
				this.shakeHandOffset.x = -this.shakeHandLimit.x;
				this.shakeHandSpeed = this.shakeHandSpeed * -1.0f;
			}
			
			// y is tied to x with a factor of 3 and a sign set by facing, so the shake runs along
			// a diagonal that mirrors with the sprite.
			if (this.mirrorTex)
				this.shakeHandOffset.y = 3.0f * this.shakeHandOffset.x;
			else
				this.shakeHandOffset.y = -3.0f * this.shakeHandOffset.x;
			
			handOffset = this.shakeHandOffset;
		}
		// The offset is flattened so the hands keep their depth.
		handOffset.z = 0;
		
		// Parts are reset to their captured base positions first, so neither the mirroring nor the
		// offset builds up across calls.
		this.closeHand.transform.localPosition = this.closeHandCrd;
		this.farHand.transform.localPosition = this.farHandCrd;
		this.tailBandana.transform.localPosition = this.tailBandanaCrd;
		
		// Base x positions are negated about the body's origin; the offset is added afterward, so
		// it is not mirrored a second time. The bandana is mirrored but gets no offset.
		if (this.mirrorTex) // MIRROR
		{
			float closeHandNewX = this.closeHand.transform.localPosition.x * -1;
			UnityEngine.Vector3 closeHandPos = this.closeHand.transform.localPosition;
			closeHandPos.x = closeHandNewX;
			this.closeHand.transform.localPosition = closeHandPos;
			
			float farHandNewX = this.farHand.transform.localPosition.x * -1;
			UnityEngine.Vector3 farHandPos = this.farHand.transform.localPosition;
			farHandPos.x = farHandNewX;
			this.farHand.transform.localPosition = farHandPos;
			
			float tailBandanaNewX = this.tailBandana.transform.localPosition.x * -1;
			UnityEngine.Vector3 tailBandanaPos = this.tailBandana.transform.localPosition;
			tailBandanaPos.x = tailBandanaNewX;
			this.tailBandana.transform.localPosition = tailBandanaPos;
		}
		
		this.closeHand.transform.localPosition = this.closeHand.transform.localPosition + handOffset;
		this.farHand.transform.localPosition = this.farHand.transform.localPosition + handOffset;
	}


	public virtual void setMirrorTex(object value)
	{
		// value has to be a boxed bool.
		this.mirrorTex = (bool)value;
		
		MeshFilter meshFilter = (MeshFilter)this.body.GetComponent(typeof(MeshFilter));
		UnityEngine.Mesh bodyMesh = meshFilter.mesh;
		// The body mesh needs four vertices in the same order as these UV arrays for the
		// assignment to fit.
		if (this.mirrorTex)
			bodyMesh.uv = this.mirrorUV;
		else
			bodyMesh.uv = this.normalUV;
		
		this.handUpdate();
	}


	public virtual void init()
	{
		// Base positions come from the scene layout at this moment, so init must run after the
		// hands and bandana have been found.
		this.closeHandCrd = this.closeHand.transform.localPosition;
		this.farHandCrd = this.farHand.transform.localPosition;
		this.tailBandanaCrd = this.tailBandana.transform.localPosition;
		
		this.setTailState(true);
		this.setWaterTailState(false);
		this.setFireTailState(false);
	}


	public virtual void switchSpinMode()
	{
		this.SpinMode = !this.SpinMode;
	}


	public virtual void setFunAngle(object value)
	{
		// Convert.ToSingle accepts boxed ints as well as floats, so callers can pass 0.
		this.funAngle = System.Convert.ToSingle(value);
	}
	
	public virtual void setTailState(object state)
	{
		bool tailState = (bool)state;
		this.tail.SetActive(tailState);
	}
	
	public virtual void setWaterTailState(object state)
	{
		bool waterTailState = (bool)state;
		this.waterTail.SetActive(waterTailState);
	}
	
	public virtual void setFireTailState(object state)
	{
		bool fireTailState = (bool)state;
		this.fireTail.SetActive(fireTailState);
	}
	
	public virtual void Main()
	{
		this.player = UnityEngine.GameObject.FindWithTag("Player");
		this.playerPhysics = (playerphysics)this.player.GetComponent("playerphysics");
		// transform.Find returns null for a missing child, so .gameObject would then throw.
		this.tail = this.player.transform.Find("Tail").gameObject;
		this.waterTail = this.player.transform.Find("WaterTail").gameObject;
		this.fireTail = this.player.transform.Find("FireTail").gameObject;
        
        this.ghostTail = this.player.transform.Find("GhostTail").gameObject;
        this.ghostTail.SetActive(false);

		// фейсы
		this.defaultFace = UnityEngine.GameObject.Find("DefaultFace");
		// Every face starts hidden; setFace shows whichever one is selected first.
		this.defaultFace.GetComponent<Renderer>().enabled = false;
		this.yellFace = UnityEngine.GameObject.Find("YellFace");
		this.yellFace.GetComponent<Renderer>().enabled = false;
		this.madFace = UnityEngine.GameObject.Find("MadFace");
		this.madFace.GetComponent<Renderer>().enabled = false;
        this.ghostFace = UnityEngine.GameObject.Find("GhostFace");
        this.ghostFace.GetComponent<Renderer>().enabled = false;

        // The default face starts as the body, so the first setFace hides it and then shows the
        // chosen face.
        this.body = this.defaultFace;

		// руки
		this.closeHand = UnityEngine.GameObject.Find("CloseHand");
		this.farHand = UnityEngine.GameObject.Find("FarHand");
		
		this.tailBandana = UnityEngine.GameObject.Find("TailBandana");
		
		this.lvlManagerScript = (lvlmanagerscript)this.player.GetComponent("lvlmanagerscript");
		
		this.init();
	}
}
