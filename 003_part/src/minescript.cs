/*
 * Acts as a hazard: when the tagged player touches this object's trigger, raycasts confirm that
 * the player reached this object's surface. A sound then plays, and either the player dies or the
 * block construction is reloaded. Main must run first to find the player, its physics and audio
 * components, the saw default clips and a SoundBox. initScriptData then runs one check while init
 * is still 1, so that check reports nothing.
 */
using UnityEngine;

[System.Serializable]
public class minescript : MonoBehaviour
{
	public bool reloadDeath;
	public float downP = 0.5f;
	public float sleepV = 9;
	public float shootV = 25;
	public playerphysics playerPhysics;
	public GameObject player;
	public Vector3 lastContactNormal;
	public Transform collisionBlowPrefab;
	public ParticleEmitter emitter;
	public float emitterTime;
	public SawMoovingScript sawMoovingScript;
	public bool isGhost;
	public playeraudio playerAudio;
	public AudioClip[] defaultClips;
	public float[] defaultVolumes;
	public SoundBox soundBox;
	public int init = 1;
	
	public void Play()
	{
		Play(0);
	}
	

	public void Play(int track)
	{
		if (!gameStateStore.isSound())
		{
			return;
		}
		if (audio == null)
		{
			gameObject.AddComponent("AudioSource");
		}
		// sboxReady is true when there is no SoundBox or it holds no clip references, and that
		// case plays the default clips on this object's own AudioSource.
		bool sboxReady = false;
		if (soundBox == null)
		{
			sboxReady = true;
		}
		else if (soundBox.clipRefs.Length == 0)
		{
			sboxReady = true;
		}
		if (!sboxReady)
		{
			soundBox.Play(track);
		}
		else if (defaultClips != null && (track < defaultClips.Length))
		{
			audio.clip = defaultClips[track];
			audio.volume = defaultVolumes[track] * gameStateStore.soundVolume;
			audio.Play();
		}
	}
		
	public void Stop()
	{
		if (audio == null)
		{
			return;
		}
		if (soundBox != null)
		{
			soundBox.Stop();
		}
		else
		{
			audio.Stop();
		}
			
	}
	public void reload(GameObject etalon)
	{
		transform.position = etalon.transform.position;
		
		if (isGhost)
		{
			return;
		}
		
		SawMoovingScript etalonScript;
		etalonScript = (SawMoovingScript)etalon.GetComponent("SawMoovingScript");
		sawMoovingScript.stop = etalonScript.stop;
	}

	public void leverScenario(bool value)
	{
	 	if (sawMoovingScript != null)
   		{
   			sawMoovingScript.stop = !sawMoovingScript.stop;
		}
	}

	public void calculatePlayerPhysics()
	{
	}

	public void shoot(Vector3 dir)
	{
	}

	public void OnTriggerEnter (Collider other) 
	{
		if (other.gameObject.tag != "Player")
		{
			return;
		}
		collidePlayer();
	}

	public void OnTriggerStay (Collider other) 
	{
		if (other.gameObject.tag != "Player")
		{
			return;
		}
		collidePlayer(); 
	}

	public void collisionEffects () // dummy
	{
	}

	public void collidePlayer() 
	{
		RaycastHit hit;
		int group;
		int backgroundlayer = 9;
		int layerMask = 1 << backgroundlayer;
		group = gameObject.layer;

		// Puts this object on layer 9 during the casts so the layer-9 mask can hit it; the
		// original layer is restored right after.
		gameObject.layer = 9;
		bool hitting = false;
		// Four rays are tried in order until one hits: from the player toward this object, from
		// the player along its velocity, then both directions again from the previous position
		// with 20 times the reach. With the object 2 units away the reach is 2.5 for the first two
		// rays and 40.5 for the last two.
		if (Physics.Raycast (player.transform.position, transform.position - player.transform.position, out hit, (transform.position - player.transform.position).magnitude + 0.5f, layerMask))
		{
			hitting = true;
		}
		else if (Physics.Raycast (player.transform.position, playerPhysics.getPlayerV(), out hit, (transform.position - player.transform.position).magnitude + 0.5f, layerMask))
		{
			hitting = true;
		}
		else if (Physics.Raycast (playerPhysics.getPrevPos(), transform.position - player.transform.position, out hit, 20 * (transform.position - player.transform.position).magnitude + 0.5f, layerMask))
		{
			hitting = true;
		}
		else if (Physics.Raycast (playerPhysics.getPrevPos(), playerPhysics.getPlayerV(), out hit, 20 * (transform.position - player.transform.position).magnitude + 0.5f, layerMask))
		{
			hitting = true;
		}
		gameObject.layer = group;
		if (!hitting)
		{
			return;
		}

		// A hit on other layer-9 geometry means something lies between the player and this object,
		// so no contact is reported.
		if (hit.collider.gameObject != gameObject)
		{
			return;
		}
		if (hit.normal == Vector3.zero)
		{
		    playerPhysics.setActiveObject(null);
		}
		else
		{
		    // A positive dot product means the player is moving along the normal, away from the
		    // surface, so the hit is ignored.
		    if (Vector3.Dot(hit.normal, playerPhysics.getPlayerV()) > 0)
		    {
		    	return;
		    }
		    if (init == 1)
		    {
		    	return;
		    }
		    onPlayerCollision(hit.normal, hit.distance);
		}
	}
	
	public void onPlayerCollision(Vector3 normal, float distance) 
	{
	    if (playerPhysics.isDead()) return;
	    Play();
	    // reloadDeath chooses a reload of the block construction instead of a death; the die
	    // coroutine is started on the player physics component.
	    if (reloadDeath) playerPhysics.reloadBlockConstruction();
	    else {
	        playerPhysics.setActiveObject(transform.gameObject);
	        playerPhysics.StartCoroutine(playerPhysics.die());
	    }
	}

	public void initScriptData()
    {
        activeobjectinterface aid = (activeobjectinterface)GetComponent("activeobjectinterface");
		aid.setActiveObjectId(7);
		collidePlayer();
		init = 0;
   	}

	public void Main()
	{
		player = GameObject.FindWithTag("Player");
		playerPhysics = (playerphysics)player.GetComponent("playerphysics");
		playerAudio = (playeraudio)player.GetComponent("playeraudio");
		defaultClips = playerAudio.sawDefaultClips;
		defaultVolumes = playerAudio.sawDefaultVolumes;
		soundBox = (SoundBox)gameObject.GetComponent("SoundBox");
		initScriptData();
	}
	
}
