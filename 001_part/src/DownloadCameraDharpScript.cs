/*
 * Drives a download screen for additional content held by BundleManager.singleton. Start builds
 * fonts, buttons, progress-bar geometry and screen rects from world gizmo objects, and reads once
 * whether the bundle is already cached. Each OnGUI pass first deactivates everything through
 * hide(). It then draws one state: nothing while the game menu shows; automatic loading when
 * content is cached; "Loading..." while a level loads; otherwise the start, progress or ready
 * view, chosen from the singleton's download and ready() state. The one-shot flags make the cached
 * path start the download and schedule showGameMenuState only once.
 */
using UnityEngine;
using System.Collections;

public class DownloadCameraDharpScript : MonoBehaviour
{
    public GUISkin skin;
    /// <summary>
    /// The size in megabytes is used only for the progress text. The initial progressText is
    /// replaced in Start by generateProgressText(-1).
    /// </summary>
    public float fileSize = 20f;
    private string progressText = "-- / 20mb";

    private string errText = string.Empty;

    private GUISkin screenTextSkin;
    private GUISkin screenTextCenterSkin;
    private GUISkin screenTextHalfSize;
    private GUISkin screenTextHalfSizeCenter;
    private GUISkin screenTextMiddleSkin;
    private GUISkin screenTextMiddleSkinCenter;

    
    
    public GUISkin screenTextSkinBig;
    public GUISkin screenTextSkinSmall;

    public GUISkin screenTextHalfSizeBig;
    public GUISkin screenTextHalfSizeSmall;

    public GUISkin screenTextMiddleSkinBig;
    public GUISkin screenTextMiddleSkinSmall;


    public GameObject startButtonGizmo;
    public GameObject playButtonGizmo;


    public GameObject startButtonHiddenGizmo;
    public GameObject stopButtonGizmo;


    public GameObject progressBarGizmo;
    public GameObject infoBarGizmo;

    private WorldButton startButton;
    private WorldButton stopButton;
    private WorldButton playButton;


    public GameObject progress;
    /// <summary>
    /// progressMaxScale is the bar's full world width, and progressX is its left edge, from which
    /// the bar grows.
    /// </summary>
    private float progressMaxScale;
    private float progressX;

    private Rect infoRect;
    private Rect errRect;


    private LvlManagerSharpScript lvlManager;


    public GameObject errMarker;


    /// <summary>
    /// contentAlreadyCached is read once in Start. The other two flags make the first-time actions
    /// of cachedLoadingMenu run once each.
    /// </summary>
    private bool contentAlreadyCached;
    private bool firstTimeCachedDownload = true;
    private bool firstTimeReady = true;

    public GameObject bg;


#region SoundBoxScript
    private void Play()
    {
        Play(0);
    }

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

    private SoundBoxSharpScript soundBox;
#endregion

    private void Start()
    {
        initFonts();

        soundBox = (SoundBoxSharpScript) gameObject.GetComponent("SoundBoxSharpScript");

        startButton = new WorldButton(startButtonGizmo, new Rect(0, 0, startButtonGizmo.transform.lossyScale.x, startButtonGizmo.transform.lossyScale.y), new GUIStyle(skin.button), false);
        startButton.hide(true);

        stopButton = new WorldButton(stopButtonGizmo, new Rect(0, 0, stopButtonGizmo.transform.lossyScale.x, stopButtonGizmo.transform.lossyScale.y), new GUIStyle(skin.button), false);
        stopButton.hide(true);

        playButton = new WorldButton(playButtonGizmo, new Rect(0, 0, playButtonGizmo.transform.lossyScale.x, playButtonGizmo.transform.lossyScale.y), new GUIStyle(skin.button), false);
        playButton.hide(true);

        // The left edge is the centre minus half the width; for example, a centre at 0 with width
        // 4 gives -2.
        progressMaxScale = progress.transform.lossyScale.x;
        progressX = progress.transform.position.x - progressMaxScale * 0.5f;

        Transform t = infoBarGizmo.transform;
        // This is the info bar's top-left corner in world space: x minus half the width, y plus
        // half the height. Screen y has its origin at the bottom and GUI y at the top, hence
        // Screen.height - y.
        Vector3 point = t.position - new Vector3(t.lossyScale.x * 0.5f, -t.lossyScale.y * 0.5f);
        Vector3 screenPoint = Camera.main.WorldToScreenPoint(point);
        infoRect = new Rect(screenPoint.x, Screen.height - screenPoint.y, WorldButton.worldSize2ScrSize(t.lossyScale.x), WorldButton.worldSize2ScrSize(t.lossyScale.y));

        Vector3 screenPoint_ = Camera.main.WorldToScreenPoint(errMarker.transform.position);
        // The error rect starts at the marker's position and is 1.2 times the info bar's width
        // with the same height.
        errRect = new Rect(screenPoint_.x, Screen.height - screenPoint_.y, WorldButton.worldSize2ScrSize(1.2f * t.lossyScale.x), WorldButton.worldSize2ScrSize(t.lossyScale.y));

        hide();
        generateProgressText(-1);

        lvlManager = (LvlManagerSharpScript) gameObject.GetComponent("LvlManagerSharpScript");

        if (BundleManager.singleton.bundleCached())
        {
            contentAlreadyCached = true;
        }

        // This runs after hide() has switched bg off, so cached content keeps the background
        // visible from the start.
        if (contentAlreadyCached)
        {
            bg.active = true;
        }

        BundleManager.singleton.showGameMenuState = true;
    }

    /// <summary>
    /// OnGUI calls this on every pass, so each state reactivates only the objects it needs.
    /// </summary>
    private void hide()
    {
        progressBarGizmo.active = false;
        infoBarGizmo.active = false;
        progress.active = false;
        startButtonHiddenGizmo.active = false;
        bg.active = false;

        startButton.hide(true);
        stopButton.hide(true);
        playButton.hide(true);
    }

    /// <summary>
    /// Reactivates the same five objects that hide() switches off, but leaves the buttons hidden.
    /// </summary>
    private void unhide()
    {
        progressBarGizmo.active = true;
        infoBarGizmo.active = true;
        progress.active = true;
        startButtonHiddenGizmo.active = true;
        bg.active = true;
    }



	void OnGUI()
	{
        // OnGUI runs for several events per frame, and each pass starts from everything hidden.
        hide();

        // While the bundle manager reports the game menu as shown, this screen draws nothing.
        if (BundleManager.singleton.showGameMenu())
        {
            return;
        }

        if (contentAlreadyCached)
        {
            cachedLoadingMenu();
            return;
        }


        if (lvlManager.isLoading())
        {
            loadingMenu();
            return;
        }


        bg.active = true;

        GUI.Label (new Rect (0, Screen.height * 0.1f, Screen.width, Screen.height * 0.15f), "Download addition content.", screenTextCenterSkin.label);
        
        if (!BundleManager.singleton.ready())
        {
            // This label uses the text computed in the previous pass, because generateProgressText
            // runs further down.
            GUI.Label(infoRect, progressText, screenTextHalfSizeCenter.label);
        }


        // errText is only ever overwritten here, never cleared, so a bundle error stays on screen
        // and keeps triggering the stop test in displayProgress.
        if (BundleManager.singleton.err != null)
        {
            errText = BundleManager.singleton.err;
        }
        
        GUI.Label(errRect, errText, screenTextMiddleSkinCenter.label);



        generateProgressText(-1);


        // There are three states. No download object shows the start screen. A ready bundle shows
        // the ready screen with the full size, "20.0 / 20.0 mb" for the default fileSize.
        // Otherwise the download is in progress: at 0.35 progress the text is 20 × 0.35 = "7.0 /
        // 20.0 mb".
        if (BundleManager.singleton.download == null)
        {
            displayStartScreen();
        }
        else if (BundleManager.singleton.ready())
        {
            displayReadyScreen();
            generateProgressText(fileSize);
        }
        else
        {
            displayProgress();
            // download is tested again because displayProgress may have called stopDownload in
            // between.
            if (BundleManager.singleton.download != null)
            {
                generateProgressText(fileSize * BundleManager.singleton.download.progress);
            }
        }
    }

    /// <summary>
    /// On the first call this starts loading and the download. Once the bundle first reports ready,
    /// a coroutine sets showGameMenuState after a short delay. On that pass the else branch is
    /// skipped, so no loading label is drawn.
    /// </summary>
    private void cachedLoadingMenu()
    {
        if (firstTimeCachedDownload)
        {
            firstTimeCachedDownload = false;

            lvlManager.setMenuLoadingStatus(true);
            hide();
            loadingMenu();
            StartDownload();
        }

        if (BundleManager.singleton.ready() && firstTimeReady)
        {
            firstTimeReady = false;
            StartCoroutine(loadingScreenInit());
        }
        else if (lvlManager.isLoading())
        {
            loadingMenu();
            return;
        }
    }

    void displayReadyScreen()
    {
        progressBarGizmo.active = true;
        infoBarGizmo.active = true;
        progress.active = true;

        // Centring the bar at progressX plus half its scale keeps its left edge fixed. With max 4,
        // edge -2 and progress 0.5, the scale is 2 and the centre is -1, so the bar spans -2 to 0.
        float progressScale = progressMaxScale * BundleManager.singleton.download.progress;
        progress.transform.position = new Vector3(progressX + 0.5f * progressScale, progress.transform.position.y, 0);
        progress.transform.localScale = new Vector3(progressScale, progress.transform.localScale.y, 1);


        startButtonHiddenGizmo.active = true;

        if (playButton.check())
        {
            Play();
            
            lvlManager.setMenuLoadingStatus(true);
            hide();
            loadingMenu();
            StartCoroutine(loadingScreenInit());

        }
    }

    /// <summary>
    /// Waits 0.1 seconds before setting showGameMenuState, so the "Loading..." label drawn on the
    /// press gets at least that long on screen.
    /// </summary>
    private System.Collections.IEnumerator loadingScreenInit()
    {
        yield return new WaitForSeconds(0.1f);
        BundleManager.singleton.showGameMenuState = true;
    }

    void loadingMenu()
    {
        bg.active = true;
        GUI.Label (new Rect(Screen.width * 0.25f, Screen.height * 0.25f, Screen.width * 0.5f, Screen.height * 0.5f), "Loading...", screenTextCenterSkin.label);
    }
	

    void displayStartScreen()
    {
        progressBarGizmo.active = true;
        infoBarGizmo.active = true;

        // The null test keeps a second press from starting another download.
        if (startButton.check() && BundleManager.singleton.download == null)
        {
            StartDownload();
            Play();
        }
    }

    void displayProgress()
    {
        progressBarGizmo.active = true;
        infoBarGizmo.active = true;
        progress.active = true;

        float tmp = BundleManager.singleton.download.progress;
        // Progress below 0.1 is shown as 0.1, so the bar is never thinner than a tenth: 0.03 gives
        // a scale of 0.4 when the maximum is 4.
        if (tmp < 0.1f)
        {
            tmp = 0.1f;
        }
        float progressScale = progressMaxScale * tmp;
        progress.transform.position = new Vector3(progressX + 0.5f * progressScale, progress.transform.position.y, 0);
        progress.transform.localScale = new Vector3(progressScale, progress.transform.localScale.y, 1);


        // Any non-empty errText stops the download as if the stop button were pressed, including
        // the click sound.
        if (stopButton.check() || 0 < errText.Length)
        {
            Play();
            BundleManager.singleton.stopDownload();
        }
    }

    /// <summary>
    /// The bundle coroutine runs on this MonoBehaviour, so Unity stops it if this object is
    /// disabled or destroyed.
    /// </summary>
    private void StartDownload()
    {
        StartCoroutine(BundleManager.singleton.InitBundles());
    }

	/// <summary>
	/// A negative value gives the "-- / 20.0 mb" form. Values above fileSize are clamped to it. The
	/// "#.0" format drops a leading zero, so 0.5 shows as ".5" and 0 shows as ".0".
	/// </summary>
	void generateProgressText(float progress)
	{
        if (progress < 0)
        {
            progressText = "-- / " + string.Format("{0:#.0} mb", fileSize);
            return;
        }
        
        if (fileSize < progress)
        {
            progress = fileSize;
        }
        progressText = string.Format("{0:#.0}", progress) + " / " + string.Format("{0:#.0} mb", fileSize);
	}

    private void initFonts()
    {
        // Screens under 600 pixels tall use the Small skins; any taller screen uses Big.
        if (Screen.height < 600)
        {
            screenTextSkin = screenTextSkinSmall;

            screenTextHalfSize = screenTextHalfSizeSmall;


            screenTextMiddleSkin = screenTextMiddleSkinSmall;
        }
        else
        {
            screenTextSkin = screenTextSkinBig;

            screenTextHalfSize = screenTextHalfSizeBig;


            screenTextMiddleSkin = screenTextMiddleSkinBig;
        }


        // Each centred skin is a new GUISkin holding a copy of the chosen label style, so setting
        // MiddleCenter does not change the assigned skins.
        screenTextCenterSkin = new GUISkin();
        screenTextCenterSkin.label = new GUIStyle(screenTextSkin.label);
        screenTextCenterSkin.label.alignment = TextAnchor.MiddleCenter;


        screenTextHalfSizeCenter = new GUISkin();
        screenTextHalfSizeCenter.label = new GUIStyle(screenTextHalfSize.label);
        screenTextHalfSizeCenter.label.alignment = TextAnchor.MiddleCenter;


        screenTextMiddleSkinCenter = new GUISkin();
        screenTextMiddleSkinCenter.label = new GUIStyle(screenTextMiddleSkin.label);
        screenTextMiddleSkinCenter.label.alignment = TextAnchor.MiddleCenter;
    }
}
