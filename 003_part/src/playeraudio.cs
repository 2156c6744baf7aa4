/*
 * Plays the player's sounds and, at Start, resolves clip and volume tables by name through the
 * SoundManagerScript singleton. The player's own tracks come from clipNames, or from preset
 * clipRefs when useIndex is set, and Start plays track 0 once they are loaded. The wall, saw,
 * glide and wood default tables are filled for other objects to copy, as minescript does with the
 * saw set. Each default clip and volume array must be at least as long as its name array.
 */
using UnityEngine;

[System.Serializable]
public class playeraudio : MonoBehaviour
{
	
	public string[] clipNames;
	public string[] wallDefaultClipNames;
	public AudioClip[] wallDefaultClips;
	public float[] wallDefaultVolumes;
	
	public string[] sawDefaultClipNames;
	public AudioClip[] sawDefaultClips;
	public float[] sawDefaultVolumes;
	
	public string[] glideDefaultClipNames;
	public AudioClip[] glideDefaultClips;
	public float[] glideDefaultVolumes;

	public string[] woodDefaultClipNames;
	public AudioClip[] woodDefaultClips;
	public float[] woodDefaultVolumes;

	public AudioClip[] sliderDefaultClips;
	public AudioClip[] flyDefaultClips;
	public AudioClip[] stickyDefaultClips;
	public AudioClip[] starDefaultClips;
	
	public AudioClip startSound;
	public float startSoundVolume;
	public AudioClip dieSound;
	public float dieSoundVolume;
	
	public int[] clipRefs;
	public AudioClip[] clips;
	public string[] comments;
	public float[] volumes;
	public bool useIndex = false;
	public bool manualSet = false;

	private float defaultVolume;

	public bool manualLoop = false;

	public playerphysics playerPhysics;
	public GameObject player;
	public void Start ()
	{
		if (audio == null)
		{
			return;
		}
    	audio.loop = false;
    	if (manualLoop)
    	{
    		audio.loop = true;
    	}
    	// Captured before any track sets the volume, so Play can fall back to it.
    	defaultVolume = audio.volume;
		if (!useIndex)
		{
        	// With useIndex off, clipRefs is rebuilt from the names; with it on, the preset
        	// indices are used as they stand.
        	clipRefs = new int[clipNames.Length];
		}
        // Clips and volumes set by hand (manualSet) are kept.
        if (!manualSet)
        {
        	volumes = new float[clipRefs.Length];
        	clips = new AudioClip[volumes.Length];
        }
        // Returning here also skips resolving the default clip sets below.
        if ((clipRefs.Length == 0 && useIndex) || manualSet || (!useIndex && clipNames.Length == 0))
        {
        	return;
        }
        int i;
        for (i = 0; i < clipRefs.Length; i++)
        {
        	if (!useIndex)
        	{
		   		clipRefs[i] = SoundManagerScript.singleton.getIndex(clipNames[i]); 
			}
			clips[i] = SoundManagerScript.singleton.getClip(clipRefs[i]);
			volumes[i] = SoundManagerScript.singleton.getVolume(clipRefs[i]);
		}
		Play(0);
		int index = 0;
		for (i = 0; i < wallDefaultClipNames.Length; i++)
		{
			index = SoundManagerScript.singleton.getIndex(wallDefaultClipNames[i]);
			wallDefaultClips[i] = SoundManagerScript.singleton.getClip(index);
			wallDefaultVolumes[i] = SoundManagerScript.singleton.getVolume(index);
		}

		for (i = 0; i < sawDefaultClipNames.Length; i++)
		{
			index = SoundManagerScript.singleton.getIndex(sawDefaultClipNames[i]);
			sawDefaultClips[i] = SoundManagerScript.singleton.getClip(index);
			sawDefaultVolumes[i] = SoundManagerScript.singleton.getVolume(index);
		}
		
		for (i = 0; i < glideDefaultClipNames.Length; i++)
		{
			index = SoundManagerScript.singleton.getIndex(glideDefaultClipNames[i]);
			glideDefaultClips[i] = SoundManagerScript.singleton.getClip(index);
			glideDefaultVolumes[i] = SoundManagerScript.singleton.getVolume(index);
		}
		for (i = 0; i < woodDefaultClipNames.Length; i++)
		{
			index = SoundManagerScript.singleton.getIndex(woodDefaultClipNames[i]);
			woodDefaultClips[i] = SoundManagerScript.singleton.getClip(index);
			woodDefaultVolumes[i] = SoundManagerScript.singleton.getVolume(index);
		}
	}
		
	public void Play(int track)
	{
		if (!gameStateStore.isSound())
		{
			return;
		}
		if (audio == null)
		{
			return;
		}
    	// Tracks past the end of clips are ignored.
    	if (track > clips.Length-1)
    	{
    		return;
    	}
		float vol = defaultVolume;
    	// A zero or missing volume falls back to the volume captured at Start; with volumes {0,
    	// 0.8}, track 0 uses that default and track 1 uses 0.8.
    	if (volumes.Length-1 >= track && volumes[track] != 0)
    	{
    		vol = volumes[track];
    	}
    	audio.volume = vol;
    	audio.clip = clips[track];
		audio.Play();
	}
		
	public void Stop()
	{
		audio.Stop();
			
	}
	
	public void Main()
	{
		player = GameObject.FindWithTag("Player");
		playerPhysics = (playerphysics)player.GetComponent("playerphysics");
	}
	
}
