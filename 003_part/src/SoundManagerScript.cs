using UnityEngine;

/// <summary>
/// The clip registry that SoundBox and playeraudio ask by name. Only one instance is kept, as with
/// BundleManager: the first survives scene loads and later copies destroy themselves in Awake.
/// </summary>
[System.Serializable]
public class SoundManagerScript : MonoBehaviour {
	
	[System.NonSerialized]
	public static SoundManagerScript singleton;
	
	// The three lists are index-aligned: a clip's name, the clip and its volume.
	public string[] clipNames = new string[0];
	public AudioClip[] clips = new AudioClip[0];
	public float[] volumes = new float[0];
	
	public virtual void Awake(){
		if(singleton != null){
			DestroyImmediate(gameObject);
		}else{
			DontDestroyOnLoad(gameObject);
			singleton = (SoundManagerScript) gameObject.GetComponent("SoundManagerScript");
		}
	}
	
	/// <summary>
	/// -1 when the name is unknown; getClip and getVolume then give null and 0.
	/// </summary>
	public virtual int getIndex(string clipName){
		return System.Array.IndexOf(clipNames, clipName);
	}
	
	public virtual AudioClip getClip(int index){
		if(index < 0 || index >= clips.Length) return null;
		return clips[index];
	}
	
	public virtual float getVolume(int index){
		if(index < 0 || index >= volumes.Length) return 0;
		return volumes[index];
	}
}
