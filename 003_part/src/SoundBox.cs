using UnityEngine;

[System.Serializable]
public class SoundBox : MonoBehaviour
{
	public string[] clipNames;
	public int[] clipRefs;
	public AudioClip[] clips;
	public string[] comments;
	public float[] volumes;
	public bool useIndex;
	public bool manualSet;
	float defaultVolume;
	public bool manualLoop;
	/// <summary>
	/// Without useIndex, clipRefs is rebuilt from clipNames through the sound manager; volumes and
	/// clips match clipRefs in length unless they are set by hand (manualSet).
	/// </summary>
	public virtual void Start ()
	{
		if (audio == null) {
			return;
		}
		audio.loop = false;
		if (manualLoop) {
			audio.loop = true;
		}
		defaultVolume = audio.volume;
		if (!useIndex) {
			clipRefs = new int[(clipNames.Length)];
		}
		// Clips and volumes set by hand (manualSet) are kept.
		if (!manualSet) {
			volumes = new float[(clipRefs.Length)];
			clips = new AudioClip[(volumes.Length)];
		}
		// Empty lists leave clips and volumes as default arrays sized to clipRefs.
		if (clipRefs.Length == 0 && useIndex || (manualSet || !useIndex && clipNames.Length == 0)) {
			return;
		}
		var i = 0;
		i = 0;
		while (i < (clipRefs.Length)) {
			if (!useIndex) {
				clipRefs [i] = SoundManagerScript.singleton.getIndex ((clipNames [i]));
			}
			clips [i] = (SoundManagerScript.singleton.getClip ((clipRefs [i])));
			volumes [i] = (SoundManagerScript.singleton.getVolume ((clipRefs [i])));
			i++;
		}
	}

	public virtual void Play ()
	{
		Play (0);
	}

	public virtual void Play (int track)
	{
		if (!gameStateStore.isSound ()) {
			return;
		}
		if (audio == null) {
			return;
		}
		// Out-of-range tracks are ignored; negative tracks are not checked.
		if (track > clips.Length - 1) {
			return;
		}
		var volume = defaultVolume;
		// A zero stored volume falls back to the AudioSource's starting volume; the result is
		// scaled by the global sound volume.
		if (volumes.Length - 1 >= track && volumes [track] != 0) {
			volume = volumes [track];
		}
		audio.volume = volume * gameStateStore.soundVolume;
		audio.clip = clips [track];
		audio.Play ();
	}
	
	public virtual void Stop ()
	{
		if (audio == null) {
			return;
		}
		audio.Stop ();
	}

	public virtual void Main ()
	{
	}
}
