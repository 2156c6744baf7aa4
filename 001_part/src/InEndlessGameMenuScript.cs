/*
 * Runs the in-game overlay for the endless star mode: an info screen before the first start, a
 * play/pause button, a pause menu with restart and menu buttons, a loading screen, and the running
 * score. Start picks text skins by screen height and builds world-space buttons from child
 * objects, with all of them hidden. Each OnGUI pass hides everything, then re-shows only what the
 * current pause, loading or started state needs. Update shows score milestones and grants
 * ghost-mode uses. The score is the collected star count times 10.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System;


public class InEndlessGameMenuScript : MonoBehaviour {
	public GameObject floatTextPrefab;
	
	public GUISkin skin;
	
	private GUISkin screenTextSkin;
	private GUISkin screenTextCenterSkin;
	private GUISkin screenTextHalfSize;
	private GUISkin screenTextHalfSizeCenter;
	
	public GUISkin screenTextSkinBig;
	public GUISkin screenTextSkinSmall;
	public GUISkin screenTextSkinIPad3;
	
	public GUISkin screenTextHalfSizeBig;
	public GUISkin screenTextHalfSizeSmall;
	public GUISkin screenTextHalfSizeIPad3;
	
	
	private WorldButton playButton;
	public GameObject playButtonGizmo;
	
	private WorldButton BgBox;
	public GameObject BgBoxGizmo;
	
	private WorldButton Bg;
	public GameObject BgGizmo;
	
	private WorldButton menuButton;
	public GameObject menuButtonGizmo;
	
	private WorldButton restartButton;
	public GameObject restartButtonGizmo;

	private WorldButton ghostIconButton;
	public GameObject ghostIcon;
	
	public Texture2D littleStarTex;
	public Texture2D bigStarTex;
	public Texture2D ghostTex;

	private WorldButton info_startButton;
	public GameObject info_startButtonGizmo;
	
	
	gameStateStore stateStore;
	LvlManagerSharpScript lvlManager;
	
	private float infoFieldXOffset;
	private float infoFieldYOffset;
	private float infoFieldStep;
	
	/// <summary>
	/// Set once restart or menu is pressed, so Update stops checking milestones while the level
	/// reloads.
	/// </summary>
	private bool stopCheckScores = false;

	private int ghostsAdded = 0;
	
	SoundBoxSharpScript soundBox;
	
	/// <summary>
	/// Static, so its value is shared by all instances and outlives any one of them; it decides
	/// whether a paused game shows the info screen or the pause menu.
	/// </summary>
	public static bool started = false;
	
	private void Play() {
		Play (0);
	}
	
	
	/// <summary>
	/// The sound component is looked up in Start and may be missing, in which case every Play and
	/// Stop does nothing.
	/// </summary>
	private void Play(int track) {
		if (soundBox != null)
			soundBox.Play (track);
	}
	
	
	private void Stop() {
		if (soundBox != null)
			soundBox.Stop ();
	}
	
	void Start () {
		
		soundBox = (SoundBoxSharpScript)gameObject.GetComponent("SoundBoxSharpScript");
		
		// Screen heights below 550 use the small skins, heights below this limit use the big ones,
		// and taller screens use the IPad3 ones; a 1080-pixel screen gets the big skins.
		int maxHeight = 1500;
		
		if (Screen.height < 550) {
			screenTextSkin = screenTextSkinSmall;
			screenTextHalfSize = screenTextHalfSizeSmall;
		} else
			if (Screen.height < maxHeight) {
				screenTextSkin = screenTextSkinBig;
				screenTextHalfSize = screenTextHalfSizeBig;
			} else {
				screenTextSkin = screenTextSkinIPad3;
				screenTextHalfSize = screenTextHalfSizeIPad3;
			}
		
		// The label styles are copied before being centered, so the shared skins keep their own
		// alignment.
		screenTextCenterSkin = new GUISkin ();
		screenTextCenterSkin.label = new GUIStyle (screenTextSkin.label);
		screenTextCenterSkin.label.alignment = TextAnchor.MiddleCenter;
		
		screenTextHalfSizeCenter = new GUISkin ();
		screenTextHalfSizeCenter.label = new GUIStyle (screenTextHalfSize.label);
		screenTextHalfSizeCenter.label.alignment = TextAnchor.MiddleCenter;
		
		stateStore = (gameStateStore)Camera.main.GetComponent("gameStateStore");
		lvlManager = (LvlManagerSharpScript)gameObject.GetComponent("LvlManagerSharpScript");
		
		BgGizmo = transform.FindChild ("BG").gameObject;
		BgBoxGizmo = transform.Find ("BgBoxEndless").gameObject;
		playButtonGizmo = transform.Find ("PlayPauseButton").gameObject;
		menuButtonGizmo = transform.Find ("MenuButtonEndless").gameObject;
		restartButtonGizmo = transform.Find ("RestartButtonEndless").gameObject;

		playButton = new WorldButton (playButtonGizmo,
		                              new Rect (0f, 0f, 2f, 2f),
		                              new GUIStyle (skin.button),
		                              false);

		
		float reffScreenH = 0.85f;
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			reffScreenH = 0.85f;
		}
		playButton.setScreenPosition (new Vector2 (15 + playButton.rect.width / 2, reffScreenH * Screen.height - 15 - playButton.rect.height / 2), -10);

		infoFieldXOffset = 15;
		
		// World-to-screen y counts up from the bottom, and GUI y counts down from the top, so this
		// is the play button's distance from the top in GUI space. It must come after the play
		// button is placed.
		infoFieldYOffset = Screen.height - Camera.main.WorldToScreenPoint (playButtonGizmo.transform.position).y;
		
		// Info rows are spaced 1.2 play-button heights apart.
		infoFieldStep = 1.2f * playButton.rect.height;

		BgBox = new WorldButton (BgBoxGizmo,
		                         new Rect (0, 0, BgBoxGizmo.transform.lossyScale.x, BgBoxGizmo.transform.lossyScale.y),
		                         new GUIStyle(skin.button),
		                       false);
		BgBox.hide (true);
		Bg = new WorldButton (BgGizmo,
		                      new Rect (0, 0, BgGizmo.transform.lossyScale.x, BgGizmo.transform.lossyScale.y),
		                      new GUIStyle (skin.button),
		                      false);

		// The background box is moved to the screen center. Its x/y shift, with z zeroed, is then
		// applied to the restart and menu buttons so they keep their places relative to the box.
		Vector3 startPos = BgBoxGizmo.transform.position;
		BgBox.setScreenPosition (new Vector2 (Screen.width / 2f, 0.5f * Screen.height), BgBox.transform.position.z);
		Vector3 finalPos = BgBox.transform.position;

		Vector3 sizeDW = finalPos - startPos;
		sizeDW.z = 0;

		restartButton = new WorldButton (restartButtonGizmo,
		                                 new Rect (0, 0, restartButtonGizmo.transform.lossyScale.x, restartButtonGizmo.transform.lossyScale.y),
		                                 new GUIStyle (skin.button),
		                                 false);
		restartButton.hide (true);

		restartButtonGizmo.transform.position += sizeDW;

		menuButton = new WorldButton (menuButtonGizmo,
		                              new Rect (0, 0, menuButtonGizmo.transform.lossyScale.x, menuButtonGizmo.transform.lossyScale.y),
		                              new GUIStyle (skin.button),
		                              false);
		menuButton.hide (true);
		
		menuButtonGizmo.transform.position += sizeDW;	

		ghostIconButton = new WorldButton (ghostIcon,
                                           new Rect (2.5f, 0, 3, 3),
                                           new GUIStyle(screenTextHalfSizeCenter.label),
                                           true);
		// The y value turns a GUI-space row, 2.5 steps below the info offset, back into screen
		// space, which counts from the bottom.
		ghostIconButton.setScreenPosition (new Vector2 (15 + ghostIconButton.rect.width / 4, Screen.height - (infoFieldYOffset + 2.5f * infoFieldStep)), -10);
		ghostIconButton.text = "x " + getGhostModeNum ();
		ghostIconButton.hide (true);
		
		info_startButton = new WorldButton (info_startButtonGizmo,
		                              new Rect (0, 0, info_startButtonGizmo.transform.lossyScale.x, 0.3f * info_startButtonGizmo.transform.lossyScale.y),
		                              new GUIStyle (screenTextHalfSizeCenter.label),
		                              true);
		info_startButton.hide (true);
		info_startButton.text = "Start!";
		info_startButton.hide (true);
		
		// Everything starts hidden; OnGUI shows controls again only when their state needs them.
		playButton.hide (true);
		BgBox.hide (true);
		restartButton.hide (true);
		menuButton.hide (true);
		ghostIconButton.hide (true);
		info_startButton.hide (true);

		MusicBoxSharpScript.turnLoc0Music ();
		
		
		AdViewer.autoRefresh(true);
		AdViewer.showBannerTopCenter();
		AdManagerAndroid.singleton.checkBanner(true);
		AdManagerAndroid.singleton.showBanner ();			
	}
	
	private void addGhostMode (int num) {
		// With no stored value the count reads as 1, so the first grant stores 2.
		PlayerPrefs.SetInt (LvlManagerSharpScript.ghostModeNumKey, PlayerPrefs.GetInt (LvlManagerSharpScript.ghostModeNumKey, 1) + num);
	}

	private int getGhostModeNum () {
		return PlayerPrefs.GetInt (LvlManagerSharpScript.ghostModeNumKey, 1);
	}

	private void infoMenu () {
		
		Bg.hide (false);
		
		// Track 0 is the button sound and track 4 is the start cue. Setting started here means the
		// game is no longer forced into pause every GUI pass.
		if (info_startButton.check ()) {
			
			Play();
			FloatText.showText(floatTextPrefab, "Start!");
			
			Play (4);
			
			started = true;
			
			stateStore.setPause (false);
			
		}		



		// The sum text is right-aligned in a box ending at 0.53 of the screen width, and the
		// multiplier is left-aligned from 0.56, so the two halves meet near the center.
		GUIStyle ghostModeSum = new GUIStyle (screenTextHalfSizeCenter.label);
		ghostModeSum.alignment = TextAnchor.MiddleRight; 
		GUIStyle ghostModeMul = new GUIStyle (screenTextHalfSizeCenter.label);
		ghostModeMul.alignment = TextAnchor.MiddleLeft; 
		
		// The legend matches checkScoresNum: 10 points per small star, and one ghost use for every
		// 10000 points.
		GUI.Label(new Rect(0, 0.25f * Screen.height, 1f * Screen.width, 0.1f * Screen.height), 
		          new GUIContent(" = 10 scores", littleStarTex), 
		          screenTextHalfSizeCenter.label);
		GUI.Label(new Rect(0, 0.35f * Screen.height, 1f * Screen.width, 0.15f * Screen.height), 
		          new GUIContent(" =  50 scores", bigStarTex), 
		          screenTextHalfSizeCenter.label);
		GUI.Label (new Rect (0.03f * Screen.width, 0.5f * Screen.height, 0.5f * Screen.width, 0.12f * Screen.height), 
		           "10 000 scores  = ", 
		           ghostModeSum);
		GUI.Label (new Rect (0.56f * Screen.width, 0.50f * Screen.height, 0.5f * Screen.width, 0.12f * Screen.height), 
		           new GUIContent (" x 1", ghostTex), 
		           ghostModeMul);


	}

	void OnGUI () {

		// Until the start button is pressed, pause is re-applied on every GUI pass.
		if (!started) {
			stateStore.setPause (true);
		}



		// Every control is hidden first on each pass; the branches below re-show only the ones the
		// current state uses.
		playButton.hide (true);
		BgBox.hide (true);
		Bg.hide (true);

		restartButton.hide (true);
		menuButton.hide (true);

		ghostIconButton.hide (true);

		info_startButton.hide (true);

		// The pause toggle works only after the game has started, so before that the info screen
		// cannot be dismissed this way.
		if ((started) && (playButton.check ())) {
			
			Play ();
			
			stateStore.setPause (!stateStore.isPaused ());
			
		}		
		
		
		// Both menus return early, so the death-score save, loading check and score HUD below run
		// only while the game is unpaused.
		if (stateStore.isPaused ()) {
			if (started)
				pauseMenu ();
			else
				infoMenu ();
			return;
		}

		
		// A positive value means a run ended with that score. Setting it to -1 afterwards makes
		// sure it is saved only once.
		if (gameStateStore.afterStarGameDeathScores > 0) {
			saveStarRecordAfterDeath (gameStateStore.afterStarGameDeathScores);		
			gameStateStore.afterStarGameDeathScores = -1;
		}

		
		// While loading, only the loading label is drawn and the score HUD is skipped.
		if (stateStore.isLoading ()) {
			loadingMenu ();
			return;
		}

		ghostIconButton.text = "x " + getGhostModeNum ();

		if (ghostIconButton.check ()) {
		}

		// The score row sits one info step below the play button's top offset.
		string scoresString = "Scores: " + stateStore.getCollectedStarNum () * 10;
		GUI.Label(new Rect(infoFieldXOffset, infoFieldYOffset + 1 * infoFieldStep, 0.4f * Screen.width, 0.1f * Screen.height), scoresString, screenTextHalfSize.label);

	
	}
	
	void loadingMenu () {
		Bg.hide (false);
		
		GUI.Label(new Rect(0.25f * Screen.width, 0.25f * Screen.height, 
		                   0.50f * Screen.width, 0.5f * Screen.height), 
		          "Loading...", 
		          screenTextCenterSkin.label);
	}
	
	void pauseMenu () {
		// Restart and menu follow the same steps: block milestone checks, save the current score
		// (which also resets the milestone flags), then reload the level or load the Menu scene.
		if (restartButton.check()) {
			//in pause !!!
			
			Play ();
			
			stateStore.setLoading(true);
			
			int scoresNum = stateStore.getCollectedStarNum () * 10;
			
			stopCheckScores = true;
			saveStarRecordAfterDeath (scoresNum);
			
			lvlManager.reloadLvl();
		}
		
		if (menuButton.check()) {
			
			Play ();
			
			stateStore.setLoading(true);
			
			int scoresNum = stateStore.getCollectedStarNum () * 10;
			
			stopCheckScores = true;
			saveStarRecordAfterDeath (scoresNum);
			
			Application.LoadLevelAsync("Menu");
		}
		
		BgBox.hide (false);
		Bg.hide (false);

		float singleButtonHeight = 1 * playButton.rect.height;
		
		// Pause-menu rows start slightly above the top of the screen and are placed in play-button
		// heights: the title at 1, the score at 4 and the record at 5.6, each 1.5 heights tall.
		float beginVHeight = -0.04f;
		
		GUI.Label (new Rect (0.25f * Screen.width, Screen.height * beginVHeight + 1 * playButton.rect.height, 
		                     0.5f * Screen.width, 1.5f * singleButtonHeight), 
		           "Star Game", 
		           screenTextCenterSkin.label);
		
		string scoresString = "Scores: " + stateStore.getCollectedStarNum () * 10;
		GUI.Label (new Rect (0.25f * Screen.width, Screen.height * beginVHeight + 4 * playButton.rect.height, 
		                     0.5f * Screen.width, 1.5f * singleButtonHeight), scoresString, screenTextCenterSkin.label);
		
		
		string recordString = "Record: " + lvlManager.getStarGameRecord();	
		GUI.Label (new Rect (0.25f * Screen.width, Screen.height * beginVHeight + 5.6f * playButton.rect.height, 
		                     0.5f * Screen.width, 1.5f * singleButtonHeight), recordString, screenTextCenterSkin.label);
	}



	void Update () {
		// Milestones are checked every frame until stopCheckScores is set.
		if (!stopCheckScores) {
			checkScoresNum ();
		}
	}

	/// <summary>
	/// One flag per threshold below makes each message appear only once per run;
	/// saveStarRecordAfterDeath clears them all.
	/// </summary>
	bool range1IsDone = false;
	bool range2IsDone = false;
	bool range3IsDone = false;
	bool range4IsDone = false;
	bool range5IsDone = false;
	bool range6IsDone = false;
	bool range7IsDone = false;
	bool range8IsDone = false;
	bool range9IsDone = false;
	bool range10IsDone = false;
	bool range11IsDone = false;
	bool range12IsDone = false;

	/// <summary>
	/// Score thresholds, in points, for the milestone messages, checked in ascending order.
	/// </summary>
	int range1 = 100;
	int range2 = 500;
	int range3 = 1000;
	int range4 = 1500;
	int range5 = 2000;
	int range6 = 3000;
	int range7 = 5000;
	int range8 = 7500;
	int range9 = 10000;
	int range10 = 15000;
	int range11 = 25000;
	int range12 = 50000;

	private void checkScoresNum () {
		int currentScores = stateStore.getCollectedStarNum () * 10;
		// The ghost threshold rises by 10000 after each grant: 10000, then 20000, and so on. At
		// most one use is granted per call, even if the score jumps past several thresholds.
		if (currentScores >= 10000 + ghostsAdded * 10000) {
			ghostsAdded++;
			addGhostMode(1);
		}
		// The checks are independent, so a score that jumps past several thresholds in one frame
		// shows all of their messages in that frame.
		if ((currentScores >= range1) && !range1IsDone) {
			playRandomAchievement();
			FloatText.showText (floatTextPrefab, "Nice start!");
			range1IsDone = true;
		}
		if ((currentScores >= range2) && !range2IsDone) {
			playRandomAchievement();
			FloatText.showText (floatTextPrefab, "Good try!");
			range2IsDone = true;
		}
		if ((currentScores >= range3) && !range3IsDone) {
			playRandomAchievement();
			FloatText.showText (floatTextPrefab, "Awesome!");
			range3IsDone = true;
		}
		if ((currentScores >= range4) && !range4IsDone) {
			playRandomAchievement();
			FloatText.showText (floatTextPrefab, "Unstoppable!");
			range4IsDone = true;
		}
		if ((currentScores >= range5) && !range5IsDone) {
			playRandomAchievement();
			FloatText.showText (floatTextPrefab, "Godlike!");
			range5IsDone = true;
		}
		if ((currentScores >= range6) && !range6IsDone) {
			playRandomAchievement();
			FloatText.showText (floatTextPrefab, "x_X");
			range6IsDone = true;
		}
		if ((currentScores >= range7) && !range7IsDone) {
			playRandomAchievement();
			FloatText.showText (floatTextPrefab, "Unbelievable!");
			range7IsDone = true;
		}
		if ((currentScores >= range8) && !range8IsDone) {
			playRandomAchievement();
			FloatText.showText (floatTextPrefab, "One more!..");
			range8IsDone = true;
		}
		if ((currentScores >= range9) && !range9IsDone) {
			playRandomAchievement();
			FloatText.showText (floatTextPrefab, "Ghost point achieved!");
			range9IsDone = true;
		}
		if ((currentScores >= range10) && !range10IsDone) {
			playRandomAchievement();
			FloatText.showText (floatTextPrefab, "Mad ninja!");
			range10IsDone = true;
		}
		if ((currentScores >= range11) && !range11IsDone) {
			playRandomAchievement();
			FloatText.showText (floatTextPrefab, "Crazy!!");
			range11IsDone = true;
		}
		if ((currentScores >= range12) && !range12IsDone) {
			playRandomAchievement();
			FloatText.showText (floatTextPrefab, "You are the champion!");
			range12IsDone = true;
		}
	}

	private void playRandomAchievement() {
		int seedScale = 5;
		int minSeed = 1;
		float randomCoef = UnityEngine.Random.Range (0f, 10f);
		// The float is rounded to 0 to 10, reduced modulo 5 and shifted by 1, so the track is 1 to
		// 5. For example, 7.6 rounds to 8, 8 % 5 = 3, and 3 + 1 gives track 4.
		int seed = (int)Mathf.Round (randomCoef) % seedScale + minSeed;
		Play (seed);
	}

	private void saveStarRecordAfterDeath (int record) {

		// The milestone flags and the ghost counter are cleared so the next run can earn them
		// again.
		range1IsDone = false;
		range2IsDone = false;
		range3IsDone = false;
		range4IsDone = false;
		range5IsDone = false;
		range6IsDone = false;
		range7IsDone = false;
		range8IsDone = false;
		range9IsDone = false;
		range10IsDone = false;
		range11IsDone = false;
		range12IsDone = false;

		ghostsAdded = 0;

		// The value reported below is read back from the level manager rather than taken from the
		// argument, so Game Center gets whatever record the manager holds after this call.
		lvlManager.setStarGameRecord (record);
		// The score is reported only when the Game Center player is authenticated; otherwise it is
		// only stored locally through the level manager.
		if (GameCenter.IsAuthenticated) {			
			GameCenter.ReportScore (lvlManager.getStarGameRecord (),
			                        lvlManager.getStarGameLBName ());
		}
	}
}
