/*
 * Drives the in-level overlay UI: Start builds and places every WorldButton once, then each OnGUI
 * pass hides all of them and the ghost decorations, and re-shows only those of the current screen.
 * That screen is one of loading, two banner levels, level complete, pause, ghost shop or social
 * bonus. Screen choice rests on local flags (ghostMenu, socialMenu, busy, completeStatus,
 * socialChecked) and on the pause and loading flags held by gameStateStore. The ghost-point
 * balance lives in PlayerPrefs; store purchases, point spending and social posts all end in
 * addGhostMode. Store and social results arrive through callbacks that clear busy or pending flags
 * and set the status text the menus draw.
 */
using UnityEngine;
using System;
using System.Collections;

public class InGameMenuScript : MonoBehaviour
{
	/// <summary>
	/// Base skin whose button style backs most world buttons and the icon labels of the social
	/// menu.
	/// </summary>
	public GUISkin skin;
	
	/// <summary>
	/// Set to the newest instance in Start; nothing in this class clears it again.
	/// </summary>
	public static InGameMenuScript singleton = null;
	/// <summary>
	/// Product being bought. It is set before a points or store purchase and read again by
	/// addGhostPoints when the result arrives, so it has to stay unchanged while busy is true.
	/// </summary>
	private String productId = String.Empty;
	
	/// <summary>
	/// When not empty, this text replaces the Facebook row status in showSocialMenu; each press of
	/// that row clears it first.
	/// </summary>
	private String fbMsg = String.Empty;
	/// <summary>
	/// Same role for the Twitter row; twButtonFunc clears it on each press.
	/// </summary>
	private String twMsg = String.Empty;
	
	/// <summary>
	/// Chosen in Start from the Small, Big or IPad3 sets by screen height. The Center variants copy
	/// only the label style and recentre it.
	/// </summary>
	private GUISkin screenTextSkin;
	private GUISkin screenTextCenterSkin;
	private GUISkin screenTextHalfSize;
	private GUISkin screenTextHalfSizeCenter;
	private GUISkin screenTextMiddleSkin;
	private GUISkin screenTextMiddleSkinCenter;
	
	public GUISkin screenTextSkinBig;
	public GUISkin screenTextSkinSmall;
	public GUISkin screenTextSkinIPad3;
	
	public GUISkin screenTextHalfSizeBig;
	public GUISkin screenTextHalfSizeSmall;
	public GUISkin screenTextHalfSizeIPad3;
	
	public GUISkin screenTextMiddleSkinBig;
	public GUISkin screenTextMiddleSkinSmall;
	public GUISkin screenTextMiddleSkinIPad3;
	
	/// <summary>
	/// Medals drawn when earned; the Closed textures below are drawn in their place when not.
	/// </summary>
	public Texture finishMedal;
	public Texture starMedal;
	public Texture timeMedal;
	
	public Texture finishMedalClosed;
	public Texture starMedalClosed;
	public Texture timeMedalClosed;
	
	private LvlManagerSharpScript lvlManager;
	/// <summary>
	/// Spawned at the world origin by the checkpoint buttons in pauseMenu, which then unpause the
	/// game.
	/// </summary>
	public Transform killGizmoPrefab;
	
	/// <summary>
	/// Pixel distance that ten world units along x cover on screen, measured once in Start. It is
	/// static, so every instance shares one value.
	/// </summary>
	public static float screenSize10;
	
	private gameStateStore stateStore;
	private SoundBoxSharpScript soundBox;
	
	/// <summary>
	/// Each WorldButton wraps its gizmo object. The pause and complete gizmos are looked up by
	/// child name in Start; the others must be assigned in the inspector.
	/// </summary>
	private WorldButton playButton;
	public GameObject playButtonGizmo;
	
	private WorldButton ghostMenuButton;
	public GameObject ghostMenuButtonGizmo;
	private WorldButton ghostButton;
	public GameObject ghostButtonGizmo;
	private WorldButton getGhostButton;
	public GameObject getGhostButtonGizmo;
	private WorldButton getGhostx5Button;
	public GameObject getGhostx5ButtonGizmo;
	private WorldButton getGhostForMoneyButton;
	public GameObject getGhostForMoneyButtonGizmo;
	private WorldButton getGhostForMoneyx5Button;
	public GameObject getGhostForMoneyx5ButtonGizmo;
	private WorldButton getGhostForFreeButton;
	public GameObject getGhostForFreeButtonGizmo;
	private WorldButton getCoinsButton;
	public GameObject getCoinsButtonGizmo;
	private WorldButton turnGhostModeOnButton;
	public GameObject turnGhostModeOnButtonGizmo;
	
	
	/// <summary>
	/// Backing box of the pause menu; its offset in Start is copied onto every pause button.
	/// </summary>
	private WorldButton BgBox;
	public GameObject BgBoxGizmo;
	
	private WorldButton Bg;
	public GameObject BgGizmo;
	
	private WorldButton restartButton;
	public GameObject restartButtonGizmo;
	
	private WorldButton restartButtonText;
	public GameObject restartButtonTextGizmo;
	
	private WorldButton cpButton;
	public GameObject cpButtonGizmo;
	
	private WorldButton cpButtonText;
	public GameObject cpButtonTextGizmo;
	
	private WorldButton cpButtonNA;
	public GameObject cpButtonGizmoNA;
	
	private WorldButton cpButtonTextNA;
	public GameObject cpButtonTextGizmoNA;
	
	private WorldButton menuButton;
	public GameObject menuButtonGizmo;
	
	private WorldButton menuButtonText;
	public GameObject menuButtonTextGizmo;
	


	/// <summary>
	/// Backing box of the level-complete menu; its offset is copied onto its three buttons.
	/// </summary>
	private WorldButton BgBoxComplete;
	public GameObject BgBoxCompleteGizmo;
	
	private WorldButton restartComplete;
	public GameObject restartCompleteGizmo;
	
	private WorldButton menuComplete;
	public GameObject menuCompleteGizmo;
	
	private WorldButton nextComplete;
	public GameObject nextCompleteGizmo;
	
	private WorldButton soundButton;
	public GameObject soundButtonGizmo;
	
	private WorldButton musicButton;
	public GameObject musicButtonGizmo;
	
	/// <summary>
	/// Ghost-shop decorations. OnGUI turns them off every pass and showGhostMenu turns them back on
	/// only once the internet and store checks pass.
	/// </summary>
	public GameObject ghost_gg;
	public GameObject ghost_arrows;
	public GameObject ghost_evil;
	
	public Texture2D twitterTex;
	public Texture2D fbTex;
	
	/// <summary>
	/// Background of the Continue label in the social menu.
	/// </summary>
	public Texture2D socCancelButton;
	/// <summary>
	/// Icon drawn next to the "+1" status of each social row.
	/// </summary>
	public Texture2D socGhostIcon;
	
	/// <summary>
	/// True while a points or store purchase is in flight. Every buy path returns early while it is
	/// set, and the result callbacks clear it.
	/// </summary>
	private bool busy = false;
	/// <summary>
	/// Whether the pause overlay shows the ghost shop instead of the normal pause buttons.
	/// </summary>
	private bool ghostMenu = false;
	/// <summary>
	/// Raised by lvlCompleteMenu when the social bonus is due. While it is true on a device,
	/// showSocialMenu replaces the complete screen until Continue clears it.
	/// </summary>
	private bool socialMenu = false;
	
	/// <summary>
	/// Each network grants its bonus once per instance; the pending flags below block a second post
	/// until the first one resolves.
	/// </summary>
	private bool fbBonusDone = false;
	private bool twBonusDone = false;
	private bool twPostPending = false;
	private bool fbPostPending = false;
	private bool socialChecked = false;
	
	/// <summary>
	/// Makes the score reporting on completion run only on the first OnGUI pass that sees the level
	/// complete.
	/// </summary>
	private bool completeStatus = false;
	
	/// <summary>
	/// Plays track 0 on the sound box; every button press in this class goes through it.
	/// </summary>
	private void Play()
	{
		Play (0);
	}

	/// <summary>
	/// Does nothing when Start found no SoundBoxSharpScript on this object.
	/// </summary>
	private void Play(int track)
	{
		if (soundBox != null)
		{
			soundBox.Play(track);
		}
	}

	private void Stop()
	{
		if (soundBox != null)
		{
			soundBox.Stop();
		}
	}

	// Use this for initialization
	void Start ()
	{
		// Start must run before OnGUI, because OnGUI uses the buttons and skins built here without
		// checks.
		singleton = this;
		
		// Projects the world origin and the point (10,0,0) and takes the gap in x. For example,
		// screen x values 400 and 560 give 160; Abs keeps the value positive whichever way x maps.
		screenSize10 = Mathf.Abs(Camera.main.WorldToScreenPoint(Vector3.zero).x - Camera.main.WorldToScreenPoint(new Vector3(10f, 0f, 0f)).x);
		
		soundBox = (SoundBoxSharpScript)this.gameObject.GetComponent("SoundBoxSharpScript");

		
		// Heights under 550 use the Small skins, 550 to 1499 use Big, and 1500 or more use IPad3.
		// For example, 480 picks Small, 768 picks Big and 1536 picks IPad3.
		int minHeight = 550;
		int maxHeight = 1500;
		
		Debug.Log(Screen.height);
		
		if (Screen.height < minHeight)
		{
			Debug.Log("small");
			screenTextSkin = screenTextSkinSmall;
			screenTextHalfSize = screenTextHalfSizeSmall;
			screenTextMiddleSkin = screenTextMiddleSkinSmall;
			
		}
		else if (Screen.height < maxHeight)
		{
			Debug.Log("big");
			screenTextSkin = screenTextSkinBig;
			screenTextHalfSize = screenTextHalfSizeBig;
			screenTextMiddleSkin = screenTextMiddleSkinBig;
		}
		else
		{
			
			Debug.Log("ipad");
			screenTextSkin = screenTextSkinIPad3;
			screenTextHalfSize = screenTextHalfSizeIPad3;
			screenTextMiddleSkin = screenTextMiddleSkinIPad3;
		} 

		
		// The centred skins must come after the size choice because they copy its label style. A
		// fresh GUISkin and a copied GUIStyle keep the shared skin assets unchanged when the
		// alignment is set.
		screenTextCenterSkin = new GUISkin();
		screenTextCenterSkin.label = new GUIStyle(screenTextSkin.label);
		screenTextCenterSkin.label.alignment = TextAnchor.MiddleCenter;
		
		screenTextHalfSizeCenter = new GUISkin();
		screenTextHalfSizeCenter.label = new GUIStyle(screenTextHalfSize.label);
		screenTextHalfSizeCenter.label.alignment = TextAnchor.MiddleCenter;
		
		screenTextMiddleSkinCenter = new GUISkin();
		screenTextMiddleSkinCenter.label = new GUIStyle(screenTextMiddleSkin.label);
		screenTextMiddleSkinCenter.label.alignment = TextAnchor.MiddleCenter;
		
		
		// Pause, loading, timing and star counts all come from this component on the main camera;
		// OnGUI calls it unchecked, so it must be present.
		stateStore = (gameStateStore)Camera.main.GetComponent("gameStateStore");
		
		
		// Child lookups by exact name. If a child is renamed, Find returns null and .gameObject
		// throws here, so Start stops before any button is built.
		BgGizmo = transform.Find("BG").gameObject;
		BgBoxGizmo = transform.Find("BgBox").gameObject;
		
		restartButtonGizmo = transform.Find("RestartButton").gameObject;
		restartButtonTextGizmo = transform.Find("RestartButtonText").gameObject;
		
		cpButtonGizmo = transform.Find("CheckPointButton").gameObject;
		cpButtonTextGizmo = transform.Find("CheckPointButtonText").gameObject;
		
		menuButtonGizmo = transform.Find("MenuButton").gameObject;
		menuButtonTextGizmo = transform.Find("MenuButtonText").gameObject;
		
		
		BgBoxCompleteGizmo = transform.Find("BgBoxComplete").gameObject;
		
		restartCompleteGizmo = transform.Find("RestartButtonComplete").gameObject;
		
		menuCompleteGizmo = transform.Find("MenuButtonComplete").gameObject;
		
		nextCompleteGizmo = transform.Find("NextLvlButton").gameObject;
		
		soundButtonGizmo = transform.Find("SoundButton").gameObject;
		musicButtonGizmo = transform.Find("MusicButton").gameObject;
		
		
		lvlManager = (LvlManagerSharpScript)this.gameObject.GetComponent("LvlManagerSharpScript");

		
		// Centred at rect.width/2 + 12 in x and at Screen.height - 12 - rect.height/2 in y, at
		// depth -10.
		playButton = new WorldButton(playButtonGizmo, new Rect(0f, 0f, 2f, 2f), new GUIStyle(skin.button), false);
		playButton.setScreenPosition(new Vector2(12 + playButton.rect.width / 2, Screen.height - 12 - playButton.rect.height / 2), -10f);
		
		// Placed to the right of the play button at the same y. Its label shows the ghost-point
		// balance as "x N".
		ghostMenuButton = new WorldButton(ghostMenuButtonGizmo, new Rect(2.5f, 0f, 3f, 3f), new GUIStyle(screenTextHalfSizeCenter.label), true);
		ghostMenuButton.setScreenPosition(new Vector2(12 + playButton.rect.width + ghostMenuButton.rect.width, Screen.height - 12 - playButton.rect.height / 2), -10f);


		ghostMenuButton.text = "x " + getGhostModeNum().ToString();
		
		
		// The shop buttons size their rect from the gizmo's world scale, using half its height,
		// and start hidden; OnGUI hides them again each pass anyway.
		ghostButton= new WorldButton(ghostButtonGizmo, new Rect(0f, 0f, ghostButtonGizmo.transform.lossyScale.x, 0.5f * ghostButtonGizmo.transform.lossyScale.y), new GUIStyle(screenTextHalfSizeCenter.label), true);
		ghostButton.hide(true);
		ghostButton.text = "Ghost mode";
		
		getGhostButton= new WorldButton(getGhostButtonGizmo, new Rect(0.2f, 0.1f, getGhostButtonGizmo.transform.lossyScale.x, 0.5f * getGhostButtonGizmo.transform.lossyScale.y), new GUIStyle(screenTextHalfSize.label), true);
		getGhostButton.hide(true);
		getGhostButton.text = "x1     2 points";
		
		getGhostx5Button= new WorldButton(getGhostx5ButtonGizmo, new Rect(0.2f, 0.1f, getGhostx5ButtonGizmo.transform.lossyScale.x, 0.5f * getGhostx5ButtonGizmo.transform.lossyScale.y), new GUIStyle(screenTextHalfSize.label), true);
		getGhostx5Button.hide(true);
		getGhostx5Button.text = "x5    10 points";
		
		getGhostForFreeButton = new WorldButton(getGhostForFreeButtonGizmo, new Rect(0f, 0f, getGhostForFreeButtonGizmo.transform.lossyScale.x, 0.5f * getGhostForFreeButtonGizmo.transform.lossyScale.y), new GUIStyle(screenTextHalfSizeCenter.label), true);
		getGhostForFreeButton.hide(true);
		getGhostForFreeButton.text = "Ghost mode";
		
		getGhostForMoneyButton= new WorldButton(getGhostForMoneyButtonGizmo, new Rect(0.2f, 0.1f, getGhostForMoneyButtonGizmo.transform.lossyScale.x, 0.5f * getGhostForMoneyButtonGizmo.transform.lossyScale.y), new GUIStyle(screenTextHalfSize.label), true);
		getGhostForMoneyButton.hide(true);
		getGhostForMoneyButton.text = "x1     0.99$";
		
		getGhostForMoneyx5Button= new WorldButton(getGhostForMoneyx5ButtonGizmo, new Rect(0.2f, 0.1f, getGhostForMoneyx5ButtonGizmo.transform.lossyScale.x, 0.5f * getGhostForMoneyx5ButtonGizmo.transform.lossyScale.y), new GUIStyle(screenTextHalfSize.label), true);
		getGhostForMoneyx5Button.hide(true);
		getGhostForMoneyx5Button.text = "x5     3.99$";
		
		// Only the single-ghost label changes under doublePrice; the x5 label keeps its text.
		if (LvlManagerSharpScript.doublePrice)
		{
			getGhostForMoneyButton.text = "x1     1.99$";
		}
		
		getCoinsButton = new WorldButton(getCoinsButtonGizmo, new Rect(0f, 0f, getCoinsButtonGizmo.transform.lossyScale.x, 0.5f * getCoinsButtonGizmo.transform.lossyScale.y), new GUIStyle(screenTextHalfSizeCenter.label), true);
		getCoinsButton.hide(true);
		getCoinsButton.text = "Free\nPoints!"; 
		
		turnGhostModeOnButton = new WorldButton(turnGhostModeOnButtonGizmo, new Rect(0f, 0f, turnGhostModeOnButtonGizmo.transform.lossyScale.x, 0.5f * turnGhostModeOnButtonGizmo.transform.lossyScale.y), new GUIStyle(screenTextHalfSizeCenter.label), true);
		turnGhostModeOnButton.hide(true);
		turnGhostModeOnButton.text = "Turn on!";
		
		
		// Fixed 6 by 4 rect with an empty style, centred half a rect width in from the right edge
		// at the gizmo's own depth.
		soundButton = new WorldButton(soundButtonGizmo, new Rect(0f, 0f, 6f, 4f), new GUIStyle(), true);
		soundButton.setScreenPosition(new Vector2(Screen.width - soundButton.rect.width / 2, Screen.height - 5 - playButton.rect.height / 2), soundButtonGizmo.transform.position.z);
		soundButton.hide(true);
		
		musicButton = new WorldButton(musicButtonGizmo, new Rect(0f, 0f, 6f, 4f), new GUIStyle(), true);
		// The x works out to Screen.width - rect.width, so the music button is centred half a rect
		// width left of the sound button.
		musicButton.setScreenPosition(new Vector2(Screen.width - musicButton.rect.width * 0.5f - musicButton.rect.width / 2, Screen.height - 5 - playButton.rect.height / 2), musicButtonGizmo.transform.position.z);
		musicButton.hide(true);
		
		
		
		
		BgBox = new WorldButton(BgBoxGizmo, new Rect(0f, 0f, BgBoxGizmo.transform.lossyScale.x, BgBoxGizmo.transform.lossyScale.y), new GUIStyle(skin.button), false);
		BgBox.hide(true);
		
		Bg = new WorldButton(BgGizmo, new Rect(0f, 0f, BgGizmo.transform.lossyScale.x, BgGizmo.transform.lossyScale.y), new GUIStyle(skin.button), false);
		Bg.hide(true);
		
		// BgBox is moved so its centre sits 15 pixels plus half its width from the left edge,
		// keeping its screen y. The world offset this causes is then added to each pause button
		// below, so the group keeps its layout. z is zeroed so their depths stay.
		Vector3 p1 = BgBoxGizmo.transform.position;
		BgBox.setScreenPosition(new Vector2(15 + BgBox.rect.width / 2, Camera.main.WorldToScreenPoint(BgBox.transform.position).y), BgBox.transform.position.z);
		Vector3 p2 = BgBox.transform.position;
		
		Vector3 move = p2 - p1;
		move.z = 0f;
		
		
		restartButton = new WorldButton(restartButtonGizmo, new Rect(0f, 0f, restartButtonGizmo.transform.lossyScale.x, restartButtonGizmo.transform.lossyScale.y), new GUIStyle(skin.button), false);
		restartButton.hide(true);
		restartButtonGizmo.transform.position += move;
		
		restartButtonText = new WorldButton(restartButtonTextGizmo, new Rect(0f, 0f, restartButtonTextGizmo.transform.lossyScale.x, 0.4f * restartButtonTextGizmo.transform.lossyScale.y), new GUIStyle(skin.button), false);
		restartButtonText.hide(true);
		restartButtonTextGizmo.transform.position += move;
		
		cpButton = new WorldButton(cpButtonGizmo, new Rect(0f, 0f, cpButtonGizmo.transform.lossyScale.x, cpButtonGizmo.transform.lossyScale.y), new GUIStyle(skin.button), false);
		cpButton.hide(true);
		cpButtonGizmo.transform.position += move;
		
		cpButtonText = new WorldButton(cpButtonTextGizmo, new Rect(0f, 0f, cpButtonTextGizmo.transform.lossyScale.x, 0.3f * cpButtonTextGizmo.transform.lossyScale.y), new GUIStyle(skin.button), false);
		cpButtonText.hide(true);
		cpButtonTextGizmo.transform.position += move;
		
		
		// The NA pair is not looked up by name in Start, so both of its gizmos must come from the
		// inspector.
		cpButtonNA = new WorldButton(cpButtonGizmoNA, new Rect(0f, 0f, cpButtonGizmoNA.transform.lossyScale.x, cpButtonGizmoNA.transform.lossyScale.y), new GUIStyle(skin.button), false);
		cpButtonNA.hide(true);
		cpButtonGizmoNA.transform.position += move;
		
		cpButtonTextNA = new WorldButton(cpButtonTextGizmoNA, new Rect(0f, 0f, cpButtonTextGizmoNA.transform.lossyScale.x, 0.3f * cpButtonTextGizmoNA.transform.lossyScale.y), new GUIStyle(skin.button), false);
		cpButtonTextNA.hide(true);
		cpButtonTextGizmoNA.transform.position += move;
		
		menuButton = new WorldButton(menuButtonGizmo, new Rect(0f, 0f, menuButtonGizmo.transform.lossyScale.x, menuButtonGizmo.transform.lossyScale.y), new GUIStyle(skin.button), false);
		menuButton.hide(true);
		menuButtonGizmo.transform.position += move;
		
		menuButtonText = new WorldButton(menuButtonTextGizmo, new Rect(0f, 0f, menuButtonTextGizmo.transform.lossyScale.x, 0.4f * menuButtonTextGizmo.transform.lossyScale.y), new GUIStyle(skin.button), false);
		menuButtonText.hide(true);
		menuButtonTextGizmo.transform.position += move;
		
		
		BgBoxComplete = new WorldButton(BgBoxCompleteGizmo, new Rect(0f, 0f, BgBoxCompleteGizmo.transform.lossyScale.x, BgBoxCompleteGizmo.transform.lossyScale.y), new GUIStyle(skin.button), false);
		BgBoxComplete.hide(true);
		
		restartComplete = new WorldButton(restartCompleteGizmo, new Rect(0f, 0f, restartCompleteGizmo.transform.lossyScale.x, restartCompleteGizmo.transform.lossyScale.y), new GUIStyle(skin.button), false);
		restartComplete.hide(true);
		
		menuComplete = new WorldButton(menuCompleteGizmo, new Rect(0f, 0f, menuCompleteGizmo.transform.lossyScale.x, menuCompleteGizmo.transform.lossyScale.y), new GUIStyle(skin.button), false);
		menuComplete.hide(true);
		
		
		nextComplete = new WorldButton(nextCompleteGizmo, new Rect(0f, 0f, nextCompleteGizmo.transform.lossyScale.x, nextCompleteGizmo.transform.lossyScale.y), new GUIStyle(skin.button), false);
		nextComplete.hide(true);
		
		// Same move-and-copy step for the complete menu. The box is centred at half the screen
		// height, or at height/2.5 when lvlCompleteMenuOffset is set (768 gives 384 or 307.2), and
		// the shift is copied to its three buttons.
		Vector3 p3 = BgBoxCompleteGizmo.transform.position;
		
		if (!LvlManagerSharpScript.lvlCompleteMenuOffset)
		{
			BgBoxComplete.setScreenPosition(new Vector2(5 + BgBoxComplete.rect.width / 2, Screen.height / 2f), BgBoxComplete.transform.position.z);
		}
		else
		{
			BgBoxComplete.setScreenPosition(new Vector2(5 + BgBoxComplete.rect.width / 2, Screen.height/2.5f), BgBoxComplete.transform.position.z);
		}
		Vector3 p4 = BgBoxCompleteGizmo.transform.position;
		
		move = p4 - p3;
		move.z = 0f;
		
		restartCompleteGizmo.transform.position += move;
		menuCompleteGizmo.transform.position += move;
		nextCompleteGizmo.transform.position += move;
		
		// Decorations start off; only showGhostMenu turns them on.
		ghost_arrows.active = false;
		ghost_evil.active = false;
		ghost_gg.active = false;
		
		// Locations 0 to 3 each switch to their own music; any other id leaves the music as it is.
		locId = lvlManager.getCurrentLocId();
		switch(locId)
		{
		case 0:
			MusicBoxSharpScript.turnLoc0Music();
			break;

		case 1:
			MusicBoxSharpScript.turnLoc1Music();
			break;

		case 2:
			MusicBoxSharpScript.turnLoc2Music();
			break;
		
		case 3:
			MusicBoxSharpScript.turnLoc3Music();
			break;
		}
		
		// locId and lvlId are kept so OnGUI can match the two banner levels without asking the
		// manager each pass.
		lvlId = lvlManager.getCurrentLvlId();
		
		
		FadeScript.fadeOut();
		
		AdManagerAndroid.singleton.showBanner();
	}

	/// <summary>
	/// Runs for each GUI event, so everything is hidden first and each branch re-shows what it
	/// needs. Branch order sets priority: loading, then the 1-25 and 1-5 banner levels, then level
	/// complete, then normal play.
	/// </summary>
	void OnGUI ()
	{
		
		playButton.hide(true);
		ghostMenuButton.hide(true);
		soundButton.hide(true);
		musicButton.hide(true);
		
		
		BgBox.hide(true);
		Bg.hide(true);
		restartButton.hide(true);
		restartButtonText.hide(true);
		cpButton.hide(true);
		cpButtonText.hide(true);
		
		cpButtonNA.hide(true);
		cpButtonTextNA.hide(true);
		
		menuButton.hide(true);
		menuButtonText.hide(true);
		
		BgBoxComplete.hide(true);
		restartComplete.hide(true);
		menuComplete.hide(true);
		nextComplete.hide(true);
		

		
		ghostButton.hide(true);
		getGhostButton.hide(true);
		getGhostx5Button.hide(true);
		getGhostForMoneyButton.hide(true);
		getGhostForMoneyx5Button.hide(true);
		getGhostForFreeButton.hide(true);
		getCoinsButton.hide(true);
		turnGhostModeOnButton.hide(true);
		
		ghost_arrows.active = false;
		ghost_evil.active = false;
		ghost_gg.active = false;
		
		
		// While loading, only the background and the loading text are drawn, and no button is
		// checked.
		if (stateStore.isLoading())
		{
			loadingMenu();
			return;
		}
		
		//Pack 1 finish banner
		if (!LvlManagerSharpScript.noPack1FinishBanner && locId == 1 && lvlId == 25 && !stateStore.finishPack1BannerClicked)
		{
			// On level 1-25, until finishPack1BannerClicked is set, only the pause and ghost
			// controls run here. When the level is complete, this path draws nothing and returns,
			// so the complete menu never appears.
			if (!lvlManager.isLvlComplete())
			{
				// The play button toggles pause and always leaves the ghost shop. The ghost
				// counter only opens the shop while unpaused; it refreshes its count, sets
				// ghostMenu and pauses.
				if (playButton.check())
				{
					Play();
					stateStore.setPause(!stateStore.isPaused());
					ghostMenu = false;
				}
				if (!stateStore.isPaused())
				{
					if (ghostMenuButton.check())
					{
						Play();
						ghostMenuButton.text = "x " + getGhostModeNum().ToString();
						ghostMenu = true;
						stateStore.setPause(!stateStore.isPaused());
					}
				}
				
				if (stateStore.isPaused())
				{
					// The scores panel is drawn only over the plain pause menu, never over the
					// ghost shop.
					pauseMenu();
					if (!ghostMenu)
						showScores();
				}
			}
			return;
		}
		
		//Free points banner
		if (!LvlManagerSharpScript.noFreePointsBanner && locId == 1 && lvlId == 5 && !stateStore.freePointsBannerClicked)
		{
			// Same limited handling for level 1-5 until freePointsBannerClicked is set.
			if (!lvlManager.isLvlComplete())
			{
				if (playButton.check())
				{
					Play();
					stateStore.setPause(!stateStore.isPaused());
					ghostMenu = false;
				}
				if (!stateStore.isPaused())
				{
					if (ghostMenuButton.check())
					{
						Play();
						ghostMenuButton.text = "x " + getGhostModeNum().ToString();
						ghostMenu = true;
						stateStore.setPause(!stateStore.isPaused());
					}
				}
				
				if (stateStore.isPaused())
				{
					pauseMenu();
					if (!ghostMenu)
						showScores();
				}
			}
			return;
		}
		
		
		
		if (lvlManager.isLvlComplete())
		{
			// Reporting runs once, and only if the user approved the leaderboard service;
			// completeStatus is set either way so the check is not repeated.
			if (completeStatus == false)
			{
				if (OpenFeint.hasUserApprovedFeint)
				{
					lvlManager.saveLocTimeInGameCenter(locId);
					lvlManager.reportTotalScores();
				}
					
				completeStatus = true;
			}
			
			lvlCompleteMenu();
			return;
		}
		
		// Hides, once, the promo that the complete screen may have shown; lvlCompleteMenu sets
		// promoHidden back to false when it shows the promo.
		if (promoHidden == false)
		{
			PromoWrapper.hidePromo();
			promoHidden = true;
		}
		
		// Normal play: the same pause and ghost toggles as in the banner branches, followed by the
		// pause overlay.
		if (playButton.check())
		{
			Play();
			stateStore.setPause(!stateStore.isPaused());
			ghostMenu = false;
		}
		
		if (!stateStore.isPaused())
		{
			if (ghostMenuButton.check())
			{
				Play();
				ghostMenuButton.text = "x " + getGhostModeNum().ToString();
				ghostMenu = true;
				
				stateStore.setPause(!stateStore.isPaused());
			}
		}

		
		if (stateStore.isPaused())
		{
			pauseMenu();
			if (!ghostMenu)
				showScores();
		}
	}
	
	private bool promoHidden = false;
	
	/// <summary>
	/// Shows only the full background and a label over the middle half of the screen. For example,
	/// 1024x768 gives a 512x384 box at (256,192).
	/// </summary>
	private void loadingMenu()
	{
		Bg.hide(false);
		GUI.Label(new Rect(0.25f * Screen.width, 0.25f *Screen.height, 0.5f * Screen.width, 0.5f * Screen.height), "Loading...", screenTextCenterSkin.label);

	}
	
	/// <summary>
	/// Draws the pause-screen stats. Its rows are spaced in multiples of playButton.rect.height
	/// from 6% of the screen height, and a right column starts at 56% of the width.
	/// </summary>
	private void showScores()
	{
		float temp = 1f * playButton.rect.height;
		
		float startratio2 = 0.06f;
		
		float result = lvlManager.getLvlTimeRecord(lvlManager.getCurrentLocId(), lvlManager.getCurrentLvlId());
		
		// "{0:#.00}" gives two decimals and drops a leading zero: 12.5 shows as "12.50" and 0.5 as
		// ".50".
		string restxt = "Best time: " + string.Format("{0:#.00}",(result));
		
		string namestr = "Level " + lvlManager.getCurrentLocId() + "-" + lvlManager.getCurrentLvlId();	
		
		// A negative record is shown as dashes instead of a number.
		if (result < 0)
		{
			restxt = "Best time: --";
		}
		
		string timeStr = "Current time: " + string.Format("{0:#.00}",(stateStore.getLvlTime())) + " sec";
		string starsStr = "Stars: " + stateStore.getCollectedStarNum() + "/" + stateStore.getMaxStarNum();
		string currScores = string.Empty;
		
		// currScores is always empty here, so the line ends in trailing spaces.
		string scorestxt = timeStr + "     " + starsStr + "      " + currScores;
		
		GUI.Label(new Rect(20, 0.15f * Screen.height, Screen.width, temp), scorestxt, screenTextHalfSize.label);
		
		// For a width of 1024 the column starts at 573.44. Each medal is a sixth of the width
		// (about 170.7) and steps by 0.75 of that (128), so neighbours overlap.
		float medaloffset = Screen.width * 0.56f;
		
		GUI.Label(new Rect(medaloffset, Screen.height * startratio2 + 1f * playButton.rect.height, 0.4f * Screen.width, 1.2f * temp), namestr, screenTextCenterSkin.label);
		GUI.Label(new Rect(0.92f * medaloffset, Screen.height * startratio2 + 2f * playButton.rect.height, 0.49f * Screen.width, temp), restxt + " sec", screenTextHalfSizeCenter.label);
		
		float size1a = Screen.width / 6f;
		float size2a = Screen.width / 10f;
		
		Texture mytex;
		
		// The medal state comes from the level manager's stored flags, not from the current run.
		if (lvlManager.isFinishMedal())
		{
			mytex = finishMedal;
		}
		else
		{
			mytex = finishMedalClosed;
		}
		
		GUI.Label(new Rect(medaloffset + 0f * size1a, Screen.height * startratio2 + 3f * playButton.rect.height , size1a, size1a), mytex);
		
		if (lvlManager.isStarMedal())
		{
			mytex = starMedal;
		}
		else
		{
			mytex = starMedalClosed;
		}
		
		GUI.Label(new Rect(medaloffset + 0.75f * size1a, Screen.height * startratio2 + 3f * playButton.rect.height , size1a, size1a), mytex);
		
		if (lvlManager.isTimeMedal())
		{
			mytex = timeMedal;
		}
		else
		{
			mytex = timeMedalClosed;
		}
		GUI.Label(new Rect(medaloffset + 1.5f * size1a, Screen.height * startratio2 + 3f * playButton.rect.height , size1a, size1a ), mytex);
		
		
		// A legend of small open medals with their rules; the time rule rounds the beat time, so
		// 45.6 shows as 46.
		GUI.Label(new Rect(medaloffset + 1f * size1a/8, Screen.height * startratio2 + 5f * playButton.rect.height , size2a, size2a), finishMedal);
		GUI.Label(new Rect(0.8f * size2a + medaloffset + 1f * size1a/8, Screen.height * startratio2 + 5.3f * playButton.rect.height , 0.4f * Screen.width, temp), " - Complete level", screenTextHalfSize.label);
		
		GUI.Label(new Rect(medaloffset + 1f * size1a/8, Screen.height * startratio2 + 6.1f * playButton.rect.height, size2a, size2a), starMedal);
		GUI.Label(new Rect(0.8f * size2a + medaloffset + 1f * size1a/8, Screen.height * startratio2 + 6.4f * playButton.rect.height, 0.4f * Screen.width, temp), " - Collect all stars", screenTextHalfSize.label);
		
		GUI.Label(new Rect(medaloffset + 1f * size1a/8, Screen.height * startratio2 + 7.2f * playButton.rect.height, size2a, size2a), timeMedal);
		GUI.Label(new Rect(0.8f * size2a + medaloffset + 1f * size1a/8, Screen.height * startratio2 + 7.5f * playButton.rect.height, 0.4f * Screen.width, temp), " - Finish in " + (int)(Mathf.Round(lvlManager.getBeatTime())) + " sec", screenTextHalfSize.label);
	}
	
	/// <summary>
	/// Drawn instead of the complete screen while socialMenu is set. Each network row is an icon
	/// label plus an invisible button three button-sizes wide laid over the icon and its status, so
	/// a tap on either part fires the handler.
	/// </summary>
	private void showSocialMenu()
	{
		Bg.hide(false);
		GUI.Label(new Rect(0, 0.1f * Screen.height, Screen.width, 0.2f * Screen.height), "You've won a bonus!\nTell your friends about the game and get ghost point for free!\nJust tap the button:", new GUIStyle(screenTextHalfSizeCenter.label));
		
		// Sizes come from world units converted to pixels, so the layout scales with the camera.
		float btnsize = WorldButton.worldSize2ScrSize(3f);
		float btnoffsetSmall = WorldButton.worldSize2ScrSize(1f);
		
		// The left edge is half the width minus one button minus half the gap, which places the
		// icon and gap around the centre.
		float btnstartX = 0.5f * Screen.width - btnsize - 0.5f * btnoffsetSmall;
		float btnstartY = 0.33f * Screen.height;
		
		GUIStyle saveSkin = new GUIStyle(skin.button);
		saveSkin.normal.background = fbTex;
		
		GUI.Label(new Rect(btnstartX, btnstartY, btnsize, btnsize), string.Empty, saveSkin);
		
		GUIContent fbStatus = new GUIContent(" +1", socGhostIcon);
		
		// Status priority: "Wait.." while a post is pending, otherwise "Thanks!" once done. Any
		// non-empty message overrides both.
		if (fbPostPending)
		{
			fbStatus = new GUIContent("Wait..");
		}
		else if (fbBonusDone)
		{
			fbStatus = new GUIContent("Thanks!");
		}
		
		if (fbMsg != "")
		{
			fbStatus = new GUIContent(fbMsg);
		}
		
		GUI.Label(new Rect(btnstartX + btnsize, btnstartY, WorldButton.worldSize2ScrSize(8f), btnsize), fbStatus, screenTextHalfSizeCenter.label); 
		
		if (GUI.Button(new Rect(btnstartX, btnstartY, 3 * btnsize, btnsize), string.Empty, skin.button))
		{
			Play();
			fbButtonFunc();
		}
		
		saveSkin.normal.background = twitterTex;
		
		GUI.Label(new Rect(btnstartX, btnstartY + btnsize + btnoffsetSmall, btnsize, btnsize), string.Empty, saveSkin);
		
		GUIContent twStatus = new GUIContent(" +1", socGhostIcon);
		
		if (twPostPending)
		{
			twStatus = new GUIContent("Wait..");
		}
		else if (twBonusDone)
		{
			twStatus = new GUIContent("Thanks!");
		}
		
		if (twMsg != "")
		{
			twStatus = new GUIContent(twMsg);
		}
		
		GUI.Label(new Rect(btnstartX + btnsize, btnstartY + btnsize + btnoffsetSmall, WorldButton.worldSize2ScrSize(8f), btnsize), twStatus, screenTextHalfSizeCenter.label); 
		
		if (GUI.Button(new Rect(btnstartX, btnstartY + btnsize + btnoffsetSmall, 3 * btnsize, btnsize), string.Empty, skin.button))
		{
			Play();
			twButtonFunc();
		}
		
		
		float cancelSize = WorldButton.worldSize2ScrSize(5f);
		
		saveSkin.normal.background = socCancelButton;
		saveSkin.font = screenTextHalfSizeCenter.label.font;
		
		// The label is drawn 1.5 cancel sizes square, but its button covers only one button
		// height, starting 0.3 cancel sizes above the label's lower area.
		GUI.Label(new Rect(0.5f * Screen.width - 0.75f * cancelSize, btnstartY + 3f * btnsize - 0.75f * cancelSize, 1.5f * cancelSize, 1.5f * cancelSize), "Continue", saveSkin);
		
		if (GUI.Button(new Rect(0.5f * Screen.width - 0.75f * cancelSize, btnstartY + 3f * btnsize - 0.3f * cancelSize, 1.5f * cancelSize, 1f * btnsize), string.Empty, skin.button))
		{
			Play();
			// Clearing socialMenu lets the next pass draw the normal complete screen.
			socialMenu = false;
		}
		
		// Refreshes the counter so a point added by a social bonus shows at once; the result of
		// check() is ignored here.
		ghostMenuButton.text = "x " + getGhostModeNum().ToString();
		ghostMenuButton.check();
	}
	
	/// <summary>
	/// Draws the level-complete screen. On the first pass it updates the PlayerPrefs counters that
	/// decide the social bonus and the promo or ad. It then checks the restart, menu and next
	/// buttons, each of which sets loading, and draws medals, bonuses and scores.
	/// </summary>
	private void lvlCompleteMenu()
	{
		bool preventAd = false;
		
		// socialChecked keeps the counters below from advancing more than once per completion in
		// this instance.
		if (socialChecked == false)
		{
			socialChecked = true;
			
			// The completion count only grows. The first bonus fires once it passes
			// firstSocialBonus; for example, a limit of 3 fires on the 4th completion. The count
			// then resets to 0 and socfirstbonus switches later checks to secondSocialBonus.
			int socFinishNum = PlayerPrefs.GetInt("socfinishnum", 0) + 1;
			
			PlayerPrefs.SetInt("socfinishnum", socFinishNum);
			
			if (PlayerPrefs.GetInt("socfirstbonus", 0) == 0)
			{
				if (socFinishNum > LvlManagerSharpScript.firstSocialBonus)
				{
					PlayerPrefs.SetInt("socfinishnum", 0);
				
					PlayerPrefs.SetInt("socfirstbonus", 1);
					socialMenu = true;
				}
			}
			else
			{
				if (socFinishNum > LvlManagerSharpScript.secondSocialBonus)
				{
					PlayerPrefs.SetInt("socfinishnum", 0);
				
					PlayerPrefs.SetInt("socfirstbonus", 1);
					socialMenu = true;
				}
			}
			
			
			
			// The first trigger comes at the 7th completion and later ones at every 5th. A trigger
			// resets the count, hides the promo and loads the ad banner unless noAd is set;
			// otherwise the promo is shown below.
			int bannerCount = PlayerPrefs.GetInt("alfabannerfinishnum", 0) + 1;
			
			PlayerPrefs.SetInt("alfabannerfinishnum", bannerCount);
			
			if (PlayerPrefs.GetInt("alfabannerfirst", 0) == 0)
			{
				if (bannerCount >= 7)
				{
					PromoWrapper.hidePromo();
					promoHidden = true;
					
					preventAd = true;
					PlayerPrefs.SetInt("alfabannerfirst", 1);
					PlayerPrefs.SetInt("alfabannerfinishnum", 0);
					
					TorlafenBinding._TorlafenStopBanner(false);
					if (!LvlManagerSharpScript.noAd)
						ACAndroidAPI.loadBanner();
				}
			}
			else
			{
				if (bannerCount >= 5)
				{
					PromoWrapper.hidePromo();
					promoHidden = true;
					
					preventAd = true;
					PlayerPrefs.SetInt("alfabannerfirst", 1);
					PlayerPrefs.SetInt("alfabannerfinishnum", 0);
					
					TorlafenBinding._TorlafenStopBanner(false);
					if (!LvlManagerSharpScript.noAd)
						ACAndroidAPI.loadBanner();
				}
			}
			
			// The promo rect uses one of two fixed sets chosen by a screen height under 700.
			if (preventAd == false)
			{
				if (Screen.height < 700)
				{
					PromoWrapper.initPromo(354f,195f,56f,56f);
				}
				else
				{
					PromoWrapper.initPromo(757f,470f,127f,127f);
				}
				PromoWrapper.showPromo();
				promoHidden = false;
			}
		}
		
		
		
		// The social screen only takes over on iPhone and Android; elsewhere the flag stays set
		// but has no effect.
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
		{
			if (socialMenu)
			{
				PromoWrapper.hidePromo();
				promoHidden = true;
				showSocialMenu();
				return;
			}
		}
		
		int lid = lvlManager.getCurrentLocId();
		int lvl = lvlManager.getCurrentLvlId();
		
		// The buttons are checked before the screen is drawn. Each sets loading, so the next OnGUI
		// pass shows only loadingMenu.
		if (restartComplete.check())
		{
			Play();
			PromoWrapper.hidePromo();
			promoHidden = true;
			
			lvlManager.reloadLvl();
			stateStore.setLoading(true);
		}
		
		if (menuComplete.check())
		{
			Play();
			
			PromoWrapper.hidePromo();
			promoHidden = true;
			
			Resources.UnloadUnusedAssets();
			Application.LoadLevelAsync("Menu");
			stateStore.setLoading(true);
		}
		
		if (nextComplete.check())
		{
			Play();
			
			PromoWrapper.hidePromo();
			promoHidden = true;
			
			Resources.UnloadUnusedAssets();
			lvlManager.loadNextLvl();
			stateStore.setLoading(true);
		}
		
		BgBoxComplete.hide(false);
		Bg.hide(false);
		float temp = 1.5f * playButton.rect.height;
		
		float startratio2 = 0.23f;
		
		float xoffset = Screen.width * 0.56f;
		
		float curoffset = Screen.width / 8f;
		
		float size2 = Screen.width / 10f;
		
		Texture mytex;
		
		int curStarNum = stateStore.getCollectedStarNum();
		int maxStarNum = stateStore.getMaxStarNum();
		
		
		string namestr = "Level " + lid + "-" + lvl;
		
		GUI.Label(new Rect(0.25f * Screen.width, 0.025f * Screen.height, 0.5f * Screen.width, temp), namestr, screenTextCenterSkin.label);
		
		// Offset mode moves the medal row from 23% down to 33% of the height and the bonus lines
		// further down.
		if (LvlManagerSharpScript.lvlCompleteMenuOffset)
		{
			startratio2 = 0.33f;
		}
		else
		{
			startratio2 = 0.23f;
		}
		
		int bonus = 0;
		int starBonus = 0;
		
		// A horizontal shift of 3% of the width, or -1% on Android. For 1024 that is 30.72 or
		// -10.24.
		float complteteMenuOffset = 0.03f * Screen.width;
		
		if (Application.platform == RuntimePlatform.Android)
		{
			complteteMenuOffset = -0.01f * Screen.width;
		}
			
		// The two branches differ only in startratio2 and in the y of the two bonus lines
		// (0.39/0.46 of the height versus 0.49/0.56).
		if (LvlManagerSharpScript.lvlCompleteMenuOffset == false)
		{
			if (lvlManager.isFinishMedal())
			{
				mytex = finishMedal;
			}
			else
			{
				mytex = finishMedalClosed;
			}
			
			// Medal x is shift - 0.5c + W/4 + k*c for k = -0.75, 0 and 0.75. With W=1024, c=128
			// and shift 30.72, that gives 126.72, 222.72 and 318.72.
			GUI.Label(new Rect(complteteMenuOffset - 0.5f * curoffset + Screen.width / 4f - 0.75f * curoffset, Screen.height * startratio2 , curoffset, curoffset), mytex);
			
			if (curStarNum == maxStarNum)
			{
				mytex = starMedal;
			}
			else
			{
				mytex = starMedalClosed;
			}
			GUI.Label(new Rect(complteteMenuOffset - 0.5f * curoffset + Screen.width / 4f + 0f * curoffset, Screen.height * startratio2 , curoffset, curoffset), mytex);
			
			// The time medal needs a run time no greater than the beat time (a tie counts) and
			// ghost mode off.
			if ((lvlManager.getBeatTime(lid,lvl) >= stateStore.getLvlTime()) && (gameStateStore.ghostMode == false))
			{
				mytex = timeMedal;
			}
			else
			{
				mytex = timeMedalClosed;
			}
			GUI.Label(new Rect(complteteMenuOffset - 0.5f * curoffset + Screen.width / 4f + 0.75f * curoffset , Screen.height * startratio2 , curoffset, curoffset ), mytex);
			
			// The time bonus is forced to 0 in ghost mode, and its text says so instead of showing
			// the time.
			bonus = lvlManager.getCurrentTimeBonus(lid, lvl);
			
			if (gameStateStore.ghostMode)
			{
				bonus = 0;
			}
			
			
			string timeBonus = "Time bonus: " + (bonus) + " (" + string.Format("{0:#.00}",(stateStore.getLvlTime())) + " sec)";
			if (gameStateStore.ghostMode)
			{
				timeBonus = "Time bonus: ghost mode";
			}
			
			GUI.Label(new Rect(complteteMenuOffset, 0.39f * Screen.height, 0.5f * Screen.width, temp), timeBonus, screenTextHalfSizeCenter.label);
			
			// finishBonus is always given, plus starBonus when every star was collected. For
			// example, 5 of 5 stars adds both.
			starBonus = LvlManagerSharpScript.finishBonus;
			if (curStarNum == maxStarNum)
			{
				starBonus += LvlManagerSharpScript.starBonus;
			}
			
			string starBonusTxt = "Star bonus & finish: " + (starBonus) + " (" + stateStore.getCollectedStarNum() + "/" + stateStore.getMaxStarNum() + ")";
			GUI.Label(new Rect(complteteMenuOffset, 0.46f * Screen.height, 0.5f * Screen.width, temp), starBonusTxt, screenTextHalfSizeCenter.label);
			
		}
		else
		{
			if (lvlManager.isFinishMedal())
			{
				mytex = finishMedal;
			}
			else
			{
				mytex = finishMedalClosed;
			}
			
			GUI.Label(new Rect( complteteMenuOffset - 0.5f * curoffset + Screen.width / 4f - 0.75f * curoffset, Screen.height * startratio2 , curoffset, curoffset), mytex);
			
			if (curStarNum == maxStarNum)
			{
				mytex = starMedal;
			}
			else
			{
				mytex = starMedalClosed;
			}
			GUI.Label(new Rect( complteteMenuOffset - 0.5f * curoffset + Screen.width / 4f + 0f * curoffset, Screen.height * startratio2 , curoffset, curoffset), mytex);
			
			if ((lvlManager.getBeatTime(lid ,lvl) >= stateStore.getLvlTime()) && (gameStateStore.ghostMode == false))
			{
				mytex = timeMedal;
			}
			else
			{
				mytex = timeMedalClosed;
			}
			GUI.Label(new Rect( complteteMenuOffset - 0.5f * curoffset + Screen.width / 4f + 0.75f * curoffset, Screen.height * startratio2 , curoffset, curoffset ), mytex);
			
			bonus = lvlManager.getCurrentTimeBonus(lid, lvl);
			if (gameStateStore.ghostMode)
			{
				bonus = 0;
			}
			
			string timeBonus = "Time bonus: " + (bonus) + " (" + string.Format("{0:#.00}",(stateStore.getLvlTime())) + " sec)";
			if (gameStateStore.ghostMode)
			{
				timeBonus = "Time bonus: ghost mode";
			}
			GUI.Label(new Rect(complteteMenuOffset, 0.49f * Screen.height, 0.5f * Screen.width, temp), timeBonus, screenTextHalfSizeCenter.label);
			
			starBonus = LvlManagerSharpScript.finishBonus;
			if (curStarNum == maxStarNum)
			{
				starBonus += LvlManagerSharpScript.starBonus;
			}
			
			string starBonusTxt = "Star bonus & finish: " + (starBonus) + " (" + stateStore.getCollectedStarNum() + "/" + stateStore.getMaxStarNum() + ")";
			GUI.Label(new Rect(complteteMenuOffset, 0.56f * Screen.height, 0.5f * Screen.width, temp), starBonusTxt, screenTextHalfSizeCenter.label);
			
		}
		
		// The shown score is the time bonus plus the star and finish bonus; the best result is
		// read from the manager.
		string curscoresstr = "Scores: " + (bonus + starBonus).ToString();
		string recscoresstr = "Best result: " + lvlManager.getLvlScores(lid, lvl).ToString();
		
		float startScores = 0f;
		
		// On iPhone the two score lines move up by one button height.
		if (Application.platform == RuntimePlatform.IPhonePlayer)
			startScores = -1f;
		
		
		
		GUI.Label(new Rect(0.99f * xoffset, Screen.height * startratio2 + startScores * playButton.rect.height , 0.5f * Screen.width, 1.2f * temp), curscoresstr, screenTextMiddleSkinCenter.label);
		GUI.Label(new Rect(0.99f * xoffset, Screen.height * startratio2 + (startScores + 2f) * playButton.rect.height, 0.5f * Screen.width, 1.2f * temp), recscoresstr, screenTextMiddleSkinCenter.label);
	}
	
	/// <summary>
	/// Placeholder defaults that Start overwrites from the level manager.
	/// </summary>
	private int lvlId = 1;
	private int locId = 1;
	
	/// <summary>
	/// Shows the sound, music and background buttons on every paused pass. While ghostMenu is set,
	/// the ghost shop replaces the rest of the pause menu.
	/// </summary>
	private void pauseMenu()
	{
		musicButton.hide(false);
		soundButton.hide(false);
		Bg.hide(false);
		
		if (ghostMenu)
		{
			showGhostMenu();
			// Set on every pass while the shop is drawn.
			globalVariablesScript.ghostMenuShown = true;
			return;
		}
		
		// Inside the pause menu the ghost counter switches to the shop without changing the pause
		// state.
		if (ghostMenuButton.check())
		{
			Play();
			ghostMenuButton.text = "x " + getGhostModeNum().ToString();
			ghostMenu = true;
		}
		
		// Each action has an icon button and a text button that do the same thing.
		if (restartButton.check())
		{
			Play();
			lvlManager.reloadLvl();
			stateStore.setLoading(true);
		}
		if (restartButtonText.check())
		{
			Play();
			lvlManager.reloadLvl();
			stateStore.setLoading(true);
		}
		// With a checkpoint, either button spawns killGizmoPrefab and unpauses. Without one, the
		// NA buttons only play the click.
		if (stateStore.isCheckPoint())
		{
			if (cpButton.check())
			{
				Play();
				Transform temp = Instantiate(killGizmoPrefab, Vector3.zero, Quaternion.identity) as Transform;
				stateStore.setPause(false);
			}
			if (cpButtonText.check())
			{
				Play();
				Transform temp = Instantiate(killGizmoPrefab, Vector3.zero, Quaternion.identity) as Transform;
				stateStore.setPause(false);
			}
		}
		else
		{
			if (cpButtonNA.check())
			{
				Play();
			}
			if (cpButtonTextNA.check())
			{
				Play();
			}
		}
		
		if (menuButton.check())
		{
			Play();
			Resources.UnloadUnusedAssets();
			stateStore.setLoading(true);
			Application.LoadLevelAsync("Menu");
		}
		if (menuButtonText.check())
		{
			Play();
			Resources.UnloadUnusedAssets();
			stateStore.setLoading(true);
			Application.LoadLevelAsync("Menu");
		}
		BgBox.hide(false);
	}
	
	/// <summary>
	/// Status line (price needed, loading, purchase result) appended to the shop message.
	/// </summary>
	private String addLine = String.Empty;
	
	/// <summary>
	/// Draws the ghost shop. It checks internet access and then the selected store (code 2 or 1)
	/// and shows a message instead of the shop when either fails. On success it shows the intro and
	/// balance, then handles the turn-on, points and store buttons, each guarded by busy.
	/// </summary>
	private void showGhostMenu()
	{
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			GUI.Label(new Rect(0, 0.4f * Screen.height, Screen.width, 0.3f * Screen.height), "No internet connection.", screenTextMiddleSkinCenter.label);
			return;
		}
		
		if ((LvlManagerSharpScript.android_store_code == 2) && (!GooglePlayIABWrapper.singleton.isStoreAvaible()))
		{
			GUI.Label(new Rect(0, 0.4f * Screen.height, Screen.width, 0.3f * Screen.height), "Google Play store is not avaible.", screenTextMiddleSkinCenter.label);
			return;
		}
		
		if ((LvlManagerSharpScript.android_store_code == 1) && (!AmazonIAPWrapper.singleton.isStoreAvaible()))
		{
			GUI.Label(new Rect(0, 0.4f * Screen.height, Screen.width, 0.3f * Screen.height), "Amazon store is not avaible.", screenTextMiddleSkinCenter.label);
			return;
		}
		
		ghost_arrows.active = true;
		ghost_evil.active = true;
		ghost_gg.active = true;
		
		int points = 0;
		
		// The points balance is read only on iPhone or Android and is 0 elsewhere.
		if (Application.platform == RuntimePlatform.IPhonePlayer ||  Application.platform == RuntimePlatform.Android)
		{
			points = TorlafenBinding._TorlafenGetCoinsNum();
		}
		
		bool firstGhostMode = false;
		
		// Until FirstGhost is stored as 1, only the intro and the turn-on button are offered.
		if (PlayerPrefs.GetInt("FirstGhost", 0) == 0)
		{
			firstGhostMode = true;
		}
				
		String intro = "You can fly and pass through the walls in ghost mode!\nTurn it on and you'll be immortal for a one level!\n";
		// The balance line is added only when points are available, and the first-time screen
		// drops the status line as well.
		String message = intro + addLine;
		if (lvlManager.isPointsAvaible())
		{
			message = intro + "You have " + points +" points" + "\n" + addLine;
		}
		
		if (firstGhostMode)
		{
			message = intro;
		}
		
		GUI.Label(new Rect(0, 0.07f * Screen.height, Screen.width, 0.3f * Screen.height), message, screenTextHalfSizeCenter.label);
		
		
		
		
		
		// Closes the shop by toggling pause and returns. ghostMenu stays true until the play
		// button clears it.
		if (ghostMenuButton.check())
		{
			Play();
			ghostMenuButton.text = "x " + getGhostModeNum().ToString();
			stateStore.setPause(!stateStore.isPaused());
			return;
		}

		if (firstGhostMode)
		{
			firstGhostMenu();
			return;
		}
		
		if (turnGhostModeOnButton.check())
		{
			Play();
			turnGhostModeOn();
			ghostMenuButton.text = "x " + getGhostModeNum().ToString();
		}

		// The points buttons work only when points are available; busy blocks a second purchase
		// while one is in flight.
		if (lvlManager.isPointsAvaible() && getGhostx5Button.check())
		{
			Play();
			if (busy == true)
			{
				return;
			}
			productId = LvlManagerSharpScript.ghostX5Id;
			tryToBuyItemForPoints();
		}
		
		if (lvlManager.isPointsAvaible() && getGhostButton.check())
		{
			Play();
			if (busy == true)
			{
				return;
			}
			productId = LvlManagerSharpScript.ghostId;
			tryToBuyItemForPoints();
		}
		
		// The store buttons do not depend on isPointsAvaible; the banner call is made before the
		// purchase starts.
		if (getGhostForMoneyx5Button.check())
		{
			Play();
			if (busy)
			{
				return;
			}
			TorlafenBinding._TorlafenStopBanner(true);
			
			tryToBuyItem(LvlManagerSharpScript.ghostX5Id);
		}
		
		if (getGhostForMoneyButton.check())
		{
			Play();
			if (busy)
			{
				return;
			}

			TorlafenBinding._TorlafenStopBanner(true);

			tryToBuyItem(LvlManagerSharpScript.ghostId);
		}
		
		// Opens an external page in the browser.
		if (lvlManager.isPointsAvaible() && getCoinsButton.check())
		{
			Play();
			Application.OpenURL("http://points.example");
		}
		
	}
	
	/// <summary>
	/// Buys ghost points with points. The price is 2 for ghostId, 10 for ghostX5Id and 2 for any
	/// other id. A short balance sets a message and clears busy; for example, 7 points for x5 gives
	/// "You need 10 points". Otherwise it requests the deduction, and busy stays set until an
	/// ACEventHandler result arrives.
	/// </summary>
	private void tryToBuyItemForPoints()
	{
		if (busy == true)
		{
			return;
		}
		
		busy = true;
		
		int points = 0;
		if (Application.platform == RuntimePlatform.IPhonePlayer ||  Application.platform == RuntimePlatform.Android)
		{
			points = TorlafenBinding._TorlafenGetCoinsNum();
		}
		
		int lprice = 2;
		
		if (productId == LvlManagerSharpScript.ghostId)
		{
			lprice = 2;
		}
		
		if (productId == LvlManagerSharpScript.ghostX5Id)
		{
			lprice = 10;
		}
		
		
		if (points < lprice)
		{
			addLine = "You need " + lprice + " points";
			busy = false;
			return;
		}
		Debug.Log("try to ghost for points l5");
		
		addLine = "Loading...";
		TorlafenBinding._TorlafenMinusCoins(lprice);
	}
	
	/// <summary>
	/// Deduction confirmed: credits the ghost points for productId and ends the busy state.
	/// </summary>
	void pointsMinusSuccsess()
	{
		addGhostPoints();
		busy = false;
	}
	
	/// <summary>
	/// Deduction refused: shows the failure text and ends the busy state without credit.
	/// </summary>
	void pointsMinusFailed()
	{
		addLine = "Purchase failed.";
		busy = false;
	}
	
	/// <summary>
	/// The points-deduction callbacks are attached only while the object is enabled, and each
	/// subscription here has a matching removal in OnDisable.
	/// </summary>
	void OnEnable()
	{
		ACEventHandler.AM_MINUS_TOKENS_SUCCESS_EVENT += pointsMinusSuccsess;
		ACEventHandler.AM_MINUS_TOKENS_FAILED_EVENT += pointsMinusFailed;
	}
	
	void OnDisable()
	{
		ACEventHandler.AM_MINUS_TOKENS_SUCCESS_EVENT -= pointsMinusSuccsess;
		ACEventHandler.AM_MINUS_TOKENS_FAILED_EVENT -= pointsMinusFailed;
	}
	
	/// <summary>
	/// Starts a store purchase: code 1 goes to the Amazon wrapper and code 2 to the Google Play
	/// wrapper. For any other code no request is made.
	/// </summary>
	private void tryToBuyItem(String itemId)
	{
		Debug.Log("jjjjjjj Click!!!");
		
		if (busy == true)
		{
			return;
		}
		busy = true;
		
		addLine = "Loading...";
		productId = itemId;
		
		if (LvlManagerSharpScript.android_store_code == 1)
		{
			AmazonIAPWrapper.singleton.tryToPurchaseItem(productId);
		}
		else  if (LvlManagerSharpScript.android_store_code == 2)
		{
			GooglePlayIABWrapper.singleton.tryToPurchaseItem(productId);
		}
	}
	
	/// <summary>
	/// Each store result handler clears busy and replaces the status line, so the shop accepts a
	/// new purchase.
	/// </summary>
	private void purchaseCancelled(String error)
	{
		Debug.Log("purchase cancelled with error: " + error);
		addLine = "Purchase cancelled.";
		busy = false;
	}
	
	private void productListRequestFailed(String error)
	{
		Debug.Log("productListRequestFailed: " + error);
		addLine = "Can't buy this item.";
		busy = false;
	}

	public void purchaseFailed(String error)
	{
		Debug.Log("purchase failed with error: " + error);
		addLine = "Purchase failed.";
		busy = false;
	}

	/// <summary>
	/// addGhostPoints replaces this message with the count it added.
	/// </summary>
	public void purchaseSuccessful()
	{
		addLine = "Purchase successful!";
		addGhostPoints();
		busy = false;
	}

	/// <summary>
	/// Maps productId to 1 or 5 ghost points; any other id adds 0 and leaves the status line empty.
	/// </summary>
	private void addGhostPoints()
	{
		int num = 0;
		
		if (productId == LvlManagerSharpScript.ghostId)
		{
			num = 1;
		} 
		
		if (productId == LvlManagerSharpScript.ghostX5Id)
		{
			num = 5;
		}
		
		addGhostMode(num);
		ghostMenuButton.text = "x " + getGhostModeNum().ToString();
		
		addLine = String.Empty;
		
		if (num == 1)
		{
			addLine = num + " ghost point added!";
		}
		
		if (num == 5)
		{
			addLine = num + " ghost points added!";
		}
	}

	/// <summary>
	/// FirstGhost is stored before turnGhostModeOn runs, so the intro screen is left behind even if
	/// that call refuses.
	/// </summary>
	private void firstGhostMenu()
	{
		if (turnGhostModeOnButton.check())
		{
			Play();
			PlayerPrefs.SetInt("FirstGhost", 1);
			turnGhostModeOn();
			ghostMenuButton.text = "x " + getGhostModeNum().ToString();
		}

	}
	
	/// <summary>
	/// Refuses when ghost mode is already on or the balance is under 1. Otherwise it spends one
	/// point, sets the shared ghostMode flag, toggles pause (unpausing from the shop) and leaves
	/// the shop.
	/// </summary>
	private void turnGhostModeOn()
	{
		if (gameStateStore.ghostMode == true)
		{
			addLine = "You're in ghost mode already!";
			return;
		}
		
		if (getGhostModeNum() < 1)
		{
			addLine = "You need at least 1 ghost point to turn the ghost mode on!";
			return;
		}
		
		addGhostMode(-1);
		gameStateStore.ghostMode = true;
		stateStore.setPause(!stateStore.isPaused());
		ghostMenu = false;
	}
	
	/// <summary>
	/// Both this method and getGhostModeNum treat a missing key as 1. On a fresh install the
	/// counter shows "x 1", and buying 5 stores 6.
	/// </summary>
	private void addGhostMode(int num)
	{
		PlayerPrefs.SetInt(LvlManagerSharpScript.ghostModeNumKey, PlayerPrefs.GetInt(LvlManagerSharpScript.ghostModeNumKey, 1) + num);
	}
	
	private int getGhostModeNum()
	{
		return PlayerPrefs.GetInt(LvlManagerSharpScript.ghostModeNumKey, 1);
	}

	/// <summary>
	/// Facebook bonus flow. Without a valid session it subscribes to both login results and asks
	/// for four permissions on the current platform. With a valid session it posts at once. The
	/// no-internet check only sets the message.
	/// </summary>
	private void fbButtonFunc()
	{
		TorlafenBinding._TorlafenStopBanner(true);
		
		fbMsg = "";
		if (iPhoneSettings.internetReachability == iPhoneNetworkReachability.NotReachable)
		{
			fbMsg = "No internet connection!";
			return;
		}
		
		bool isFacebookSessionValid = false;
		
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			isFacebookSessionValid = FacebookBinding.isSessionValid();
		}
		
		if (Application.platform == RuntimePlatform.Android)
		{
			isFacebookSessionValid = FacebookAndroid.isSessionValid();
		}
				
		if (isFacebookSessionValid == false)
		{
			FacebookManager.loginSucceededEvent += fbWaitForSuccessLogginSlot;
			FacebookManager.loginFailedEvent += fbWaitForFailedLogginSlot;
			
			String [] temp = new String[4];
			temp[0] = "publish_actions";
			temp[1] = "user_games_activity";
			temp[2] = "publish_stream";
			temp[3] = "photo_upload";
			
			
			if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				FacebookBinding.loginWithRequestedPermissions(temp);
			}
			
			if (Application.platform == RuntimePlatform.Android)
			{
				FacebookAndroid.loginWithRequestedPermissions(temp);
			}
			
			
		}
		else
		{
			fbPost();
		}
	}
	
	/// <summary>
	/// Login failed: it removes both login handlers and restores the banner, yet still posts if a
	/// session turns out to be valid.
	/// </summary>
	private void fbWaitForFailedLogginSlot(String error)
	{
		TorlafenBinding._TorlafenStopBanner(false);

		Debug.Log("FB Logging failed with error: " + error);
		FacebookManager.loginSucceededEvent -= fbWaitForSuccessLogginSlot;
		FacebookManager.loginFailedEvent -= fbWaitForFailedLogginSlot;
		
		bool isFacebookSessionValid = false;
		
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			isFacebookSessionValid = FacebookBinding.isSessionValid();
		}
		
		if (Application.platform == RuntimePlatform.Android)
		{
			isFacebookSessionValid = FacebookAndroid.isSessionValid();
		}
		
		if (isFacebookSessionValid )
		{
			fbPost();
		}
	}

	/// <summary>
	/// Login succeeded: it removes both handlers, initialises with fbId and checks the session
	/// again. The banner is restored only when no post follows, since fbPost restores it itself.
	/// </summary>
	private void fbWaitForSuccessLogginSlot()
	{
		Debug.Log("FB Logging success");
		FacebookManager.loginSucceededEvent -= fbWaitForSuccessLogginSlot;
		FacebookManager.loginFailedEvent -= fbWaitForFailedLogginSlot;
		
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			FacebookBinding.init(LvlManagerSharpScript.fbId);
		}
		
		if (Application.platform == RuntimePlatform.Android)
		{
			FacebookAndroid.init(LvlManagerSharpScript.fbId);
		}
		
		bool isFacebookSessionValid = false;
		
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			isFacebookSessionValid = FacebookBinding.isSessionValid();
		}
		
		if (Application.platform == RuntimePlatform.Android)
		{
			isFacebookSessionValid = FacebookAndroid.isSessionValid();
		}
		
		if (isFacebookSessionValid)
		{
			fbPost();
		}
		else
		{
			TorlafenBinding._TorlafenStopBanner(false);
		}
	}
	
	/// <summary>
	/// Returns early once the bonus is done or while a post is pending. The post call gets
	/// completionHandler, which only logs; fbSuccessPost then runs straight after the request is
	/// issued and grants the point.
	/// </summary>
	private void fbPost()
	{
		Debug.Log("fbPost");
		TorlafenBinding._TorlafenStopBanner(false);

		if ((fbBonusDone == true) || (fbPostPending == true))
		{
			return;
		}
		
		fbPostPending = true;
		
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			Facebook.instance.postMessageWithLinkAndLinkToImage("I've got " + lvlManager.getTotalScores() + " scores in Golden Ninja!", "http://itunes.apple.com/us/app/golden-ninja-free/id511513380?ls=1&mt=8", "Golden Ninja!", "https://p.twimg.com/Ayp-en1CMAAPrQN.png", "Download it for free!", completionHandler);
		}
		
		if (Application.platform == RuntimePlatform.Android)
		{
			Facebook.instance.postMessageWithLinkAndLinkToImage("I've got " + lvlManager.getTotalScores() + " scores in Golden Ninja!", LvlManagerSharpScript.freeAppUrl, "Golden Ninja!", "https://p.twimg.com/Ayp-en1CMAAPrQN.png", "Download it for free!", completionHandler);
		}
		
		fbSuccessPost();
	}
	
	/// <summary>
	/// Clears pending, adds one ghost point and marks the Facebook bonus done.
	/// </summary>
	private void fbSuccessPost()
	{
		Debug.Log("fbPostSucc");
		fbPostPending = false;
		addGhostMode(1);
		fbBonusDone = true;
	}
	
	/// <summary>
	/// Clears the pending flag without granting a point.
	/// </summary>
	private void fbFailedPost(String error)
	{
		Debug.Log("fbPostFailed");
		fbPostPending = false;
	}

	/// <summary>
	/// Logs the error if there is one, otherwise logs the result object.
	/// </summary>
	void completionHandler(string error, object result)
	{
		if (error != null)
		{
			Debug.LogError(error);
		}
		else
		{
			ResultLogger.logObject(result);
		}
	}
	

	/// <summary>
	/// Twitter bonus flow. When not logged in, it subscribes to the login events of both the iOS
	/// and Android managers whatever the platform, then opens the login dialog for the current one.
	/// When logged in, it posts at once.
	/// </summary>
	private void twButtonFunc()
	{
		TorlafenBinding._TorlafenStopBanner(true);
		
		twMsg = "";
		
		if (iPhoneSettings.internetReachability == iPhoneNetworkReachability.NotReachable)
		{
			twMsg = "No internet connection!";
			twPostPending = false;
			
			return;
		}
		
		{
			bool isTwLogged = false;
			
			if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				isTwLogged = TwitterBinding.isLoggedIn();
			}
			
			if (Application.platform == RuntimePlatform.Android)
			{
				isTwLogged = TwitterAndroid.isLoggedIn();
			}
			
			if (isTwLogged == false)
			{
			
				TwitterManager.loginSucceededEvent += twWaitForSuccessLogginSlot;
				TwitterManager.loginFailedEvent += twWaitForFailedLogginSlot;
			
				TwitterAndroidManager.loginDidSucceedEvent += twWaitForSuccessLogginSlotAndroid;
				TwitterAndroidManager.loginDidFailEvent += twWaitForFailedLogginSlot;
				
				if (Application.platform == RuntimePlatform.IPhonePlayer)
				{
					TwitterBinding.showOauthLoginDialog();
				}
				
				if (Application.platform == RuntimePlatform.Android)
				{
					TwitterAndroid.showLoginDialog();	
				}
			}
			else
			{
				twPost();
			}
		}
	}
	
	/// <summary>
	/// Shared failure slot for both managers; it removes all four login subscriptions so the next
	/// press starts clean.
	/// </summary>
	private void twWaitForFailedLogginSlot(String error)
	{
		Debug.Log("tw auth failed");
		TwitterManager.loginSucceededEvent -= twWaitForSuccessLogginSlot;
		TwitterManager.loginFailedEvent -= twWaitForFailedLogginSlot;
		
		TwitterAndroidManager.loginDidSucceedEvent -= twWaitForSuccessLogginSlotAndroid;
		TwitterAndroidManager.loginDidFailEvent -= twWaitForFailedLogginSlot;
	}

	/// <summary>
	/// iOS success slot: it removes all four login handlers and posts if the login check now
	/// passes, otherwise it restores the banner.
	/// </summary>
	private void twWaitForSuccessLogginSlot()
	{
		Debug.Log("tw auth succ");
		TwitterManager.loginSucceededEvent -= twWaitForSuccessLogginSlot;
		TwitterManager.loginFailedEvent -= twWaitForFailedLogginSlot;
		
		TwitterAndroidManager.loginDidSucceedEvent -= twWaitForSuccessLogginSlotAndroid;
		TwitterAndroidManager.loginDidFailEvent -= twWaitForFailedLogginSlot;		
		
		Debug.Log("tw try start couratine");
		
		
		bool isTwLogged = false;
		
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			isTwLogged = TwitterBinding.isLoggedIn();
		}
		
		if (Application.platform == RuntimePlatform.Android)
		{
			isTwLogged = TwitterAndroid.isLoggedIn();
		}
		
		Debug.Log("tw logged" + isTwLogged);
		
		
		
		if (isTwLogged)
		{
			twPost();
		}
		else
		{
			TorlafenBinding._TorlafenStopBanner(false);
		}
	}
	
	/// <summary>
	/// Android success slot; it has the same steps and takes the message argument that the Android
	/// event passes.
	/// </summary>
	private void twWaitForSuccessLogginSlotAndroid(String msg)
	{
		Debug.Log("tw auth succ");
		TwitterManager.loginSucceededEvent -= twWaitForSuccessLogginSlot;
		TwitterManager.loginFailedEvent -= twWaitForFailedLogginSlot;
		
		TwitterAndroidManager.loginDidSucceedEvent -= twWaitForSuccessLogginSlotAndroid;
		TwitterAndroidManager.loginDidFailEvent -= twWaitForFailedLogginSlot;		
		
		Debug.Log("tw try start couratine");
		
		
		bool isTwLogged = false;
		
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			isTwLogged = TwitterBinding.isLoggedIn();
		}
		
		if (Application.platform == RuntimePlatform.Android)
		{
			isTwLogged = TwitterAndroid.isLoggedIn();
		}
		
		Debug.Log("tw logged" + isTwLogged);
		
		
		
		if (isTwLogged)
		{
			twPost();
		}
		else
		{
			TorlafenBinding._TorlafenStopBanner(false);
		}
	}

	/// <summary>
	/// Waits the given number of seconds, then calls twPost.
	/// </summary>
	private IEnumerator twPostWithDelay(float delay)
	{
		Debug.Log("tw waitfor couratine");
		yield return new WaitForSeconds(delay);
		twPost();
	}
	
	/// <summary>
	/// Returns early once the bonus is done or while a post is pending. Otherwise it subscribes the
	/// post result handlers of both managers, sets pending and posts a status update with the total
	/// score.
	/// </summary>
	private void twPost()
	{
		Debug.Log("tw post method");
		TorlafenBinding._TorlafenStopBanner(false);

		if ((twBonusDone == true) || (twPostPending == true))
		{
			return;
		}
		
		TwitterManager.postSucceededEvent += twPostSuccess;
		TwitterManager.postFailedEvent += twPostFailed;
		
		TwitterAndroidManager.requestSucceededEvent += twPostSuccessAndroid;
		TwitterAndroidManager.requestFailedEvent += twPostFailed;
		
		twPostPending = true;
		
		Debug.Log("U: Twitter try to post!");
		
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			TwitterBinding.postStatusUpdate("I've got " + lvlManager.getTotalScores() + " scores in Golden Ninja! http://tinyurl.com/c6w2ymm ");
		}
		
		if (Application.platform == RuntimePlatform.Android)
		{
			TwitterAndroid.postUpdate("I've got " + lvlManager.getTotalScores() + " scores in Golden Ninja! " +LvlManagerSharpScript.shortLinkOnFreeVersion +" ");
		}
	}
	
	/// <summary>
	/// iOS post success: it removes the post handlers, clears pending, adds one ghost point and
	/// marks the Twitter bonus done.
	/// </summary>
	private void twPostSuccess()
	{
		Debug.Log("U: Twitter post success event!");
		
		
		
		TwitterManager.postSucceededEvent -= twPostSuccess;
		TwitterManager.postFailedEvent -= twPostFailed;
		
		TwitterAndroidManager.requestSucceededEvent -= twPostSuccessAndroid;
		TwitterAndroidManager.requestFailedEvent -= twPostFailed;
		
		twPostPending = false;
		
		
		
		addGhostMode(1);
		
		twBonusDone = true;	
	}
	
	/// <summary>
	/// Android post success; it has the same steps, and its object argument is not read.
	/// </summary>
	private void twPostSuccessAndroid(object o)
	{
		Debug.Log("U: Twitter post success event!");
		
		
		
		TwitterManager.postSucceededEvent -= twPostSuccess;
		TwitterManager.postFailedEvent -= twPostFailed;
		
		TwitterAndroidManager.requestSucceededEvent -= twPostSuccessAndroid;
		TwitterAndroidManager.requestFailedEvent -= twPostFailed;
		
		
		twPostPending = false;
		
		
		
		addGhostMode(1);
		
		twBonusDone = true;	
	}

	/// <summary>
	/// Clears the pending flag without granting a point and removes the iOS post subscriptions.
	/// </summary>
	private void twPostFailed(String error)
	{
		Debug.Log("U: Twitter post failed event!");
		twPostPending = false;
		
		TwitterManager.postSucceededEvent -= twPostSuccess;
		TwitterManager.postFailedEvent -= twPostFailed;
	}
}
