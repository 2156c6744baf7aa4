/*
 * Runs the options screen. Start picks text skins by screen height, builds centered copies of them
 * and a hidden back button, sizes the slider skin, and records the starting volumes. OnGUI draws a
 * title and two sliders that read and write gameStateStore's music and sound volumes directly and
 * apply them immediately. A back press saves the volumes and loads the Menu scene.
 */
using UnityEngine;

public class OptionsMenuCameraScript : MonoBehaviour {
	
	GUISkin screenTextSkin;
	GUISkin screenTextCenterSkin; 
	GUISkin screenTextHalfSize;
	GUISkin screenTextHalfSizeCenter;
	GUISkin screenTextTiny;
	GUISkin screenTextTinyCenter;
	
	
	public GUISkin screenTextSkinBig;
	public GUISkin screenTextSkinSmall;
	public GUISkin screenTextSkinIPad3;
	public GUISkin screenTextHalfSizeBig;
	public GUISkin screenTextHalfSizeSmall;
	public GUISkin screenTextHalfSizeIPad3;
	public GUISkin screenTextTinyBig;
	public GUISkin screenTextTinySmall;
	public GUISkin screenTextTinyIPad3;
	
	public GUISkin sliderSkin;
	
	WorldButton backButton;
	public GameObject backButtonGizmo;
	
	
	LvlManagerSharpScript lvlManager;
	
	/// <summary>
	/// These record the volumes as they were when the screen opened.
	/// </summary>
	float prevSound;
	float prevMusic;
	
	SoundBoxSharpScript soundBox;
	
	private void Play(){
		Play(0);
	}
	
	
	private void Play(int track){
		if(soundBox!=null){
			soundBox.Play(track);
		}
	}
	
	
	private void Stop(){
		if(soundBox!=null){
			soundBox.Stop();
		}
	}
	
	
	
	void Start () {
		soundBox = (SoundBoxSharpScript) gameObject.GetComponent("SoundBoxSharpScript");
		int maxHeight = 1500;
		// Screens under 550 px tall get Small skins, 550–1499 px get Big, and 1500 px or more get
		// IPad3. The main menu's cutoff is 600, so a 580 px screen uses Big here but Small there.
		if(Screen.height<550) {screenTextSkin = screenTextSkinSmall;
			screenTextHalfSize = screenTextHalfSizeSmall;
			screenTextTiny = screenTextTinySmall;}
		else if(Screen.height<maxHeight) {screenTextSkin = screenTextSkinBig;
			screenTextHalfSize = screenTextHalfSizeBig;
			screenTextTiny = screenTextTinyBig;}
		else {screenTextSkin = screenTextSkinIPad3;
			screenTextHalfSize = screenTextHalfSizeIPad3;
			screenTextTiny = screenTextTinyIPad3;}
		lvlManager = (LvlManagerSharpScript) gameObject.GetComponent("LvlManagerSharpScript");
		
		screenTextCenterSkin =  new GUISkin();
		screenTextCenterSkin.label = new GUIStyle(screenTextSkin.label);
		screenTextCenterSkin.label.alignment = TextAnchor.MiddleCenter;
		
		screenTextHalfSizeCenter =  new GUISkin();
		screenTextHalfSizeCenter.label = new GUIStyle(screenTextHalfSize.label);
		screenTextHalfSizeCenter.label.alignment = TextAnchor.MiddleCenter;
		
		screenTextTinyCenter =  new GUISkin();
		screenTextTinyCenter.label = new GUIStyle(screenTextTiny.label);
		screenTextTinyCenter.label.alignment = TextAnchor.MiddleCenter;
		
		backButton = new WorldButton (backButtonGizmo, new Rect(0, 0, 6, 4), new GUIStyle(screenTextCenterSkin.button),true);
		// Places the back button at x = width/1.5 and y = height/1.5.
		backButton.setScreenPosition(new Vector2(0+backButton.rect.width/1.5f,0+backButton.rect.height/1.5f*1));
		backButton.hide(true);
		
		// The thumb and track size follow screen height. A 768 px screen gives 51.2 px.
		sliderSkin.horizontalSliderThumb.fixedWidth = Screen.height/15f; 
		sliderSkin.horizontalSliderThumb.fixedHeight = Screen.height/15f;
		sliderSkin.horizontalSlider.fixedHeight = Screen.height/15f;
		
		
		prevSound=gameStateStore.soundVolume;prevMusic=gameStateStore.musicVolume;
		
	}
	
	void OnGUI() {
		
		AdViewer.hideBanner();
		backButton.hide(true);
		if(backButton.check()){
			saveVolumes();
			Play();
			Application.LoadLevel("Menu");
		}
		
		
		GUIStyle boxLabel =  new GUIStyle(screenTextCenterSkin.label);
		// Saves the skin's original text color before the title is recoloured, so the smaller
		// label style can reuse it.
		Color myTextColor = new Color(boxLabel.normal.textColor.r, boxLabel.normal.textColor.g, boxLabel.normal.textColor.b);
		boxLabel.normal.textColor = new Color(.5f,.7f,1f);
		GUI.Label(new Rect(0.25f*Screen.width, 0.05f*Screen.height, 0.5f*Screen.width, 0.1f*Screen.height), "Options", boxLabel);
		
		
		GUIStyle boxLabelSmall =  new GUIStyle(screenTextTinyCenter.label);
		boxLabelSmall.normal.textColor = new Color(.75f,.75f,.75f);
		GUIStyle boxLabelSmaller =  new GUIStyle(screenTextHalfSizeCenter.label);
		boxLabelSmaller.normal.textColor = myTextColor;
		// Each label sits a tenth of the screen above its slider. The music slider is at y = 0.35h
		// and the sound slider at 0.6h, which is 210 and 360 on a 600 px screen.
		GUI.Label(new Rect(Screen.width/4f, Screen.height/10f+Screen.height/4f-Screen.height/10f, Screen.width/2f, Screen.height/10f), "Music volume:", screenTextHalfSize.label);
		gameStateStore.musicVolume = GUI.HorizontalSlider(new Rect(Screen.width/4f, Screen.height/10f+Screen.height/4f, Screen.width/2f, Screen.height/10f), gameStateStore.musicVolume, 0, 1, sliderSkin.horizontalSlider, sliderSkin.horizontalSliderThumb);
		GUI.Label(new Rect(Screen.width/4f, Screen.height/10f+Screen.height/2f-Screen.height/10f, Screen.width/2f, Screen.height/10f), "Sound volume:", screenTextHalfSize.label);
		gameStateStore.soundVolume = GUI.HorizontalSlider(new Rect(Screen.width/4f, Screen.height/10f+Screen.height/2f, Screen.width/2f, Screen.height/10f), gameStateStore.soundVolume, 0, 1, sliderSkin.horizontalSlider, sliderSkin.horizontalSliderThumb);
		
		// The sliders write into gameStateStore on every call. Music volume refreshes live when
		// music is on, and this object's AudioSource takes the sound volume. Only saveVolumes
		// stores the values.
		if(gameStateStore.isMusic()) {MusicBoxSharpScript.getSingleton().refreshVolumeFactor();
		}
		audio.volume = gameStateStore.soundVolume;
		
	}
	
	
	/// <summary>
	/// Hands the current static volumes to gameStateStore.saveVolumes. The back button is the only
	/// caller.
	/// </summary>
	private void saveVolumes(){
		gameStateStore.saveVolumes(gameStateStore.musicVolume, gameStateStore.soundVolume);
	}
	
	
	
}
