/// <summary>
/// Shows a free-coins banner with "Store" and "Later" buttons that follows the main camera. Start
/// picks a text skin by screen height and caches the sound box, state store, player and camera. The
/// first FixedUpdate builds the buttons, and OnGUI does nothing until that has happened. Each OnGUI
/// pass hides everything, then shows the backgrounds again only when the banner is allowed, the
/// level is complete and the banner has not been clicked. Either button sets
/// freePointsBannerClicked, so the banner is not shown again after that.
/// </summary>
public class FreeCoinsbannerScript: UnityEngine.MonoBehaviour {

	public UnityEngine.GUISkin skin;
	private UnityEngine.GUISkin screenTextMiddleSkin;
	private UnityEngine.GUISkin screenTextMiddleSkinCenter;
	public UnityEngine.GUISkin screenTextMiddleSkinBig;
	public UnityEngine.GUISkin screenTextMiddleSkinSmall;

	private UnityEngine.GameObject player;
	private UnityEngine.GameObject camera;
	private WorldButton laterButton;
	public UnityEngine.GameObject laterButtonGizmo;
	private WorldButton getButton;
	public UnityEngine.GameObject getButtonGizmo;
	public UnityEngine.GameObject bg;
	public UnityEngine.GameObject bg_solid;
	private bool first = true;

	private gameStateStore stateStore;

	private SoundBoxSharpScript soundBox;
	private void Play()
	{
		Play(0);
	}
	private void Play(int track)
	{
		if (soundBox != null) {
			soundBox.Play(track);
		}
	}
	private void Stop()
	{
		if (soundBox != null) {
			soundBox.Stop();
		}
	}

	private void Start () {
		// Screens under 600 pixels tall use the small skin; for example, 480 uses the small skin
		// and 600 uses the big one.
		if (UnityEngine.Screen.height < 600) {
			screenTextMiddleSkin = screenTextMiddleSkinSmall;
		} else {
			screenTextMiddleSkin = screenTextMiddleSkinBig;
		}
		screenTextMiddleSkinCenter = new UnityEngine.GUISkin ();
		// The label style is copied so that centring it leaves the assigned skin's own style
		// unchanged.
		screenTextMiddleSkinCenter.label = new UnityEngine.GUIStyle(screenTextMiddleSkin.label);
		screenTextMiddleSkinCenter.label.alignment = UnityEngine.TextAnchor.MiddleCenter;
		
		soundBox = (SoundBoxSharpScript) gameObject.GetComponent("SoundBoxSharpScript");
		stateStore = (gameStateStore) UnityEngine.Camera.main.GetComponent ("gameStateStore");
		player = UnityEngine.GameObject.FindGameObjectWithTag ("Player");
		camera = UnityEngine.Camera.mainCamera.gameObject;
	}

	void initGui() {
		// Follows the camera in x and y but keeps this object's own z.
		transform.position = new UnityEngine.Vector3 (camera.transform.position.x, camera.transform.position.y, transform.position.z);

		laterButton = new WorldButton(laterButtonGizmo, new UnityEngine.Rect(0, 0, laterButtonGizmo.transform.lossyScale.x, 0.5f * laterButtonGizmo.transform.lossyScale.y), new UnityEngine.GUIStyle(screenTextMiddleSkinCenter.label), true);
		laterButton.hide(true);
		laterButton.rect.width = InGameMenuScript.screenSize10;
		laterButton.rect.height = InGameMenuScript.screenSize10;
		laterButton.text = "Later";

		getButton = new WorldButton(getButtonGizmo, new UnityEngine.Rect(0, 0, getButtonGizmo.transform.lossyScale.x, 0.5f * getButtonGizmo.transform.lossyScale.y), new UnityEngine.GUIStyle(screenTextMiddleSkinCenter.label), true);
		getButton.hide(true);
		getButton.rect.width = InGameMenuScript.screenSize10;
		getButton.rect.height = InGameMenuScript.screenSize10;
		getButton.text = "Store";

		bg.active = false;
		bg_solid.active = false;
	}
	
	private void FixedUpdate () {
		// Building the buttons waits until after Start has cached the camera, and it runs once.
		// Until then OnGUI returns early, so it never touches null buttons.
		if (first) {
			initGui();
			first = false;
		}
		transform.position = new UnityEngine.Vector3 (camera.transform.position.x, camera.transform.position.y, transform.position.z);
	}

	private void OnGUI () {
		if (first) {
			return;
		}
		
		transform.position = new UnityEngine.Vector3 (camera.transform.position.x, camera.transform.position.y, transform.position.z);
		
		// Everything is reset on each pass, so the banner disappears as soon as any condition
		// below fails.
		getButton.hide (true);
		laterButton.hide (true);
		bg.active = false;
		bg_solid.active = false;
		if (LvlManagerSharpScript.noFreePointsBanner) return;
		if (!stateStore.complete)
			return;
		if (stateStore.freePointsBannerClicked)
			return;

		AdViewer.hideBanner();

		bg.active = true;
		bg_solid.active = true;
		// "Store" unloads unused assets, starts loading the "store" level in the background and
		// flags loading. It also marks the banner as clicked.
		if (getButton.check()) {
            Play();
			UnityEngine.Resources.UnloadUnusedAssets ();
			UnityEngine.Application.LoadLevelAsync ("store");
			stateStore.setLoading(true);
			stateStore.freePointsBannerClicked = true;
		}
		// "Later" only marks the banner as clicked, which hides it on the next pass.
		if (laterButton.check()) {
            Play();
			stateStore.freePointsBannerClicked = true;
		}

	}

}
