/*
 * Draws the time-ratings menu with immediate-mode GUI and routes taps on its world-anchored
 * buttons to leaderboard actions. Start picks a small or big skin set from the screen height,
 * builds centered label copies, finds the button objects and wraps each one in a WorldButton.
 * OnGUI then hides the banner, re-hides each button and draws the title on every call. Only while
 * ScoresMenuState.currentState is MainMenu does it poll each button with check(). A world tap
 * saves that world's time through LvlManagerSharpScript, marks it as the current location,
 * switches the shared state to LvlMenu and opens that world's leaderboard. The total and star
 * buttons report and open their own boards without changing state.
 */
using UnityEngine;

public class ScoresMenuSharpScript : MonoBehaviour {
    /// <summary>
    /// Active skins, set in Start from the Small or Big inspector variants below; the two Center
    /// skins are copies of these with centered labels, so these must be set first.
    /// </summary>
    private GUISkin screenTextSkin;
    private GUISkin screenTextCenterSkin;

    private GUISkin screenTextHalfSize;
    private GUISkin screenTextHalfSizeCenter;

    public GUISkin screenTextSkinBig;
    public GUISkin screenTextSkinSmall;

    public GUISkin screenTextHalfSizeBig;
    public GUISkin screenTextHalfSizeSmall;

    /// <summary>
    /// Each private WorldButton wraps the GameObject in the public field after it; the three world
    /// gizmos and the back gizmo are found by name in Start, replacing any inspector value.
    /// </summary>
    private WorldButton world1Button;
    public GameObject world1ButtonGizmo;

    private WorldButton world2Button;
    public GameObject world2ButtonGizmo;

    private WorldButton world3Button;
    public GameObject world3ButtonGizmo;

    private WorldButton backButton;
    public GameObject backButtonGizmo;

    /// <summary>
    /// These two gizmos are not looked up by name, so they must be assigned in the inspector before
    /// Start reads their scale.
    /// </summary>
    public GameObject stargameButtonGizmo;
    public GameObject totalscoresButtonGizmo;

    private WorldButton stargameButton;
    private WorldButton totalscoresButton;

    /// <summary>
    /// Fetched from this same GameObject in Start; every button action goes through it.
    /// </summary>
    LvlManagerSharpScript lvlManager;

     private SoundBoxSharpScript soundBox;

     /// <summary>
     /// Plays track 0 as the click sound.
     /// </summary>
     private void Play() {
		this.Play(0);
	}

	private void Play(int track) {
		// A missing SoundBoxSharpScript component only silences clicks instead of throwing.
		if(this.soundBox != null) this.soundBox.Play(track);
	}

	private void Stop() {
		if(this.soundBox != null) this.soundBox.Stop();
	}

	void Start() {
        this.soundBox = (SoundBoxSharpScript)this.gameObject.GetComponent("SoundBoxSharpScript");
        // Screens shorter than 550 pixels, for example 480 high, get the Small skins; 550 and
        // above get the Big ones.
        if(Screen.height < 550) {
             this.screenTextSkin = this.screenTextSkinSmall;
             this.screenTextHalfSize= this.screenTextHalfSizeSmall;
        } else {
            this.screenTextSkin = this.screenTextSkinBig;
            this.screenTextHalfSize = this.screenTextHalfSizeBig;
        }
            lvlManager = (LvlManagerSharpScript)this.gameObject.GetComponent("LvlManagerSharpScript");
            // The label is copied with new GUIStyle, so setting its alignment leaves the inspector
            // skin's label untouched.
            this.screenTextCenterSkin = new GUISkin();
            this.screenTextCenterSkin.label = new GUIStyle(this.screenTextSkin.label);
            this.screenTextCenterSkin.label.alignment = TextAnchor.MiddleCenter;

            this.screenTextHalfSizeCenter = new GUISkin();
            this.screenTextHalfSizeCenter.label = new GUIStyle(this.screenTextHalfSize.label);
            this.screenTextHalfSizeCenter.label.alignment = TextAnchor.MiddleCenter;


            // Name lookups override the inspector fields; if no object has one of these names, the
            // constructor calls below throw when they read its transform.
            world1ButtonGizmo = GameObject.Find("ScoresButton_World1");
            world2ButtonGizmo = GameObject.Find("ScoresButton_World2");
            world3ButtonGizmo = GameObject.Find("ScoresButton_World3");
            backButtonGizmo = GameObject.Find("MainMenuBackButton");


            // The rect size passed to WorldButton is the gizmo's world scale; for example, a gizmo
            // scaled 3 by 1 gives a 3 by 1 rect.
            this.world1Button = new WorldButton(world1ButtonGizmo, new Rect(0, 0, this.world1ButtonGizmo.transform.lossyScale.x, this.world1ButtonGizmo.transform.lossyScale.y), new GUIStyle(this.screenTextCenterSkin.button),false);
            this.world1Button.hide(true);

            this.world2Button = new WorldButton(world2ButtonGizmo, new Rect(0, 0, this.world2ButtonGizmo.transform.lossyScale.x, this.world2ButtonGizmo.transform.lossyScale.y), new GUIStyle(this.screenTextCenterSkin.button),false);
            this.world2Button.hide(true);

            this.world3Button = new WorldButton(world3ButtonGizmo, new Rect(0, 0, this.world3ButtonGizmo.transform.lossyScale.x, this.world3ButtonGizmo.transform.lossyScale.y), new GUIStyle(this.screenTextCenterSkin.button),false);
            this.world3Button.hide(true);

            // The back button uses a fixed 6 by 4 rect and the true flag, and is placed at its
            // size divided by 1.5 from the origin: 6/1.5 = 4 and 4/1.5 ≈ 2.67.
            this.backButton = new WorldButton(backButtonGizmo, new Rect(0, 0, 6.0f, 4.0f), new GUIStyle(this.screenTextCenterSkin.button), true);
        this.backButton.setScreenPosition(new Vector2(0 + this.backButton.rect.width/1.5f,
                                                      0 + this.backButton.rect.height/1.5f));
            this.backButton.hide(true);

            // The star and total buttons take the active skin's label style, not the center skin's
            // button style that the world buttons use.
            this.stargameButton = new WorldButton(stargameButtonGizmo, new Rect(0, 0, this.stargameButtonGizmo.transform.lossyScale.x, this.stargameButtonGizmo.transform.lossyScale.y), new GUIStyle(this.screenTextSkin.label),false);
            this.stargameButton.hide(true);

        this.totalscoresButton = new WorldButton(totalscoresButtonGizmo, new Rect(0, 0, this.totalscoresButtonGizmo.transform.lossyScale.x, this.totalscoresButtonGizmo.transform.lossyScale.y), new GUIStyle(this.screenTextSkin.label),false);
        this.totalscoresButton.hide(true); 
    }

	/// <summary>
	/// Unity calls this for several GUI events per frame, so the ad hide and each hide(true) repeat
	/// on every call.
	/// </summary>
	void OnGUI() {
        AdViewer.hideBanner();
        world1Button.hide(true);
        world2Button.hide(true);
        world3Button.hide(true);
        backButton.hide(true);
        totalscoresButton.hide(true);
        stargameButton.hide(true);

		// The title spans the middle half of the width, from 25% to 75%, and 15% of the height
		// starting 5% down; on an 800x600 screen the rect is (200, 30, 400, 90).
		GUI.Label(new Rect( 0.25f * Screen.width, 0.05f * Screen.height, 0.5f * Screen.width, 0.15f * Screen.height), "Time ratings", this.screenTextCenterSkin.label );

        // Buttons are polled only in MainMenu; a world tap switches to LvlMenu and this script
        // never sets it back, so further taps are ignored while the state stays LvlMenu.
        if(ScoresMenuState.currentState == ScoresMenuState.StateEnum.MainMenu){
                    if(this.backButton.check()){
                         
                         this.Play();
                        // LoadLevel does not return early, so the checks below still run for this
                        // GUI call.
                        Application.LoadLevel("Menu");
                    }
                    // Order for each world: report its time, mark it current, leave MainMenu, then
                    // open the leaderboard under the name the level manager supplies. Worlds 2 and
                    // 3 repeat this with their own id and name.
                    if(this.world1Button.check()){
                         
                         this.Play();
                        
                        lvlManager.saveLocTimeInGameCenter(1);
                        lvlManager.setCurrentLocId(1);
                        ScoresMenuState.currentState = ScoresMenuState.StateEnum.LvlMenu;
                        OpenFeint.LaunchDashboardWithLeaderboardID(lvlManager.getWorld1OFName());
                    }
                    if(this.world2Button.check()){
                         
                         this.Play();
                        lvlManager.saveLocTimeInGameCenter(2);
                        lvlManager.setCurrentLocId(2);
                        ScoresMenuState.currentState = ScoresMenuState.StateEnum.LvlMenu;
                        OpenFeint.LaunchDashboardWithLeaderboardID(lvlManager.getWorld2OFName());
                    }
                    if(this.world3Button.check()){
                         
                         this.Play();
                        lvlManager.saveLocTimeInGameCenter(3);
                        lvlManager.setCurrentLocId(3);
                        ScoresMenuState.currentState = ScoresMenuState.StateEnum.LvlMenu;
                        OpenFeint.LaunchDashboardWithLeaderboardID(lvlManager.getWorld3OFName());
                    }
                    // The total and star buttons report and open their boards but leave the state
                    // in MainMenu, so they can be tapped again.
                    if(this.totalscoresButton.check()){
                         
                         this.Play();
                        
                        lvlManager.reportTotalScores();
                        OpenFeint.LaunchDashboardWithLeaderboardID(lvlManager.getTotalScoresOFName());
                        
                    }
                    if(this.stargameButton.check()){
                         
                         this.Play();
                        
                        lvlManager.reportStarGame();
                        
                        OpenFeint.LaunchDashboardWithLeaderboardID(lvlManager.getStarGameOFName());
                    }
        }
    }
}
