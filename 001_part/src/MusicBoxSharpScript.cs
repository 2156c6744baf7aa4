using UnityEngine;

/// <summary>
/// The music player. Only one instance is kept, as with BundleManager: the first survives scene
/// loads and later copies destroy themselves in Awake. It plays the menu or a world's track and
/// follows gameStateStore's music switch and volume.
/// </summary>
public class MusicBoxSharpScript : MonoBehaviour {

	[System.NonSerialized]
	public static MusicBoxSharpScript singleton;

	public AudioClip menuMusic;
	public AudioClip loc0Music;
	public AudioClip loc1Music;
	public AudioClip loc2Music;
	public AudioClip loc3Music;

	public virtual void Awake() {
		if (singleton != null) {
			DestroyImmediate(gameObject);
		} else {
			DontDestroyOnLoad(gameObject);
			singleton = (MusicBoxSharpScript) gameObject.GetComponent("MusicBoxSharpScript");
		}
	}

	void Start() {
		// The saved volumes are read once, when the game starts.
		gameStateStore.initVolumes();
		audio.loop = true;
		refreshVolumeFactor();
	}

	public static MusicBoxSharpScript getSingleton() {
		return singleton;
	}

	public static void turnMenuMusic() { turnMusic(singleton == null ? null : singleton.menuMusic); }
	public static void turnLoc0Music() { turnMusic(singleton == null ? null : singleton.loc0Music); }
	public static void turnLoc1Music() { turnMusic(singleton == null ? null : singleton.loc1Music); }
	public static void turnLoc2Music() { turnMusic(singleton == null ? null : singleton.loc2Music); }
	public static void turnLoc3Music() { turnMusic(singleton == null ? null : singleton.loc3Music); }

	// A track already playing goes on without restarting.
	static void turnMusic(AudioClip clip) {
		if (singleton == null || clip == null)
			return;
		AudioSource source = singleton.audio;
		if (source.clip == clip && source.isPlaying)
			return;
		source.clip = clip;
		source.Play();
		singleton.refreshVolumeFactor();
	}

	public virtual void volumeOn() {
		audio.volume = gameStateStore.musicVolume;
	}

	public virtual void volumeOff() {
		audio.volume = 0;
	}

	public virtual void refreshVolumeFactor() {
		if (gameStateStore.isMusic())
			volumeOn();
		else
			volumeOff();
	}
}
