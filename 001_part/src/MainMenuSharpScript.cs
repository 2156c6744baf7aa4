/*
 * Drives the main menu scene. Start picks font skins by screen height, wraps scene gizmo objects
 * in WorldButton instances, and sets up ads, music and the fade. OnGUI then runs on every GUI call
 * and shows or hides the menu from the static MenuState.currentState and BundleManager readiness.
 * It sends button presses to scene loads or to MenuState.StateEnum.LocMenu, and draws the Android
 * tweet editor while twitterDialog is set. The Twitter and Facebook helpers check login for the
 * current platform and subscribe temporary login handlers when needed. Whichever handler fires
 * detaches them all before a share dialog opens.
 */
using UnityEngine;
using System.Collections;

public class MainMenuSharpScript : MonoBehaviour {
	
	/// <summary>
	/// Start fills screenTextMiddleSkin and screenTextHalfSize from the Small, Big or IPad3 public
	/// skins, then builds the two Center skins from copies of their labels.
	/// </summary>
	GUISkin screenTextMiddleSkin;
	GUISkin screenTextMiddleSkinCenter;
	GUISkin screenTextHalfSize;
	GUISkin screenTextHalfSizeCenter;
	public Texture2D whiteGag;
	public Texture2D redButtonTex;
	public Texture2D blueButtonTex;
	
	public GUISkin screenTextMiddleSkinBig;
	public GUISkin screenTextMiddleSkinSmall;
	public GUISkin screenTextMiddleSkinIPad3;
	public GUISkin screenTextHalfSizeBig;
	public GUISkin screenTextHalfSizeSmall;
	public GUISkin screenTextHalfSizeIPad3;
	public GameObject playGizmo;
	public GameObject leaderboardGizmo;
	public GameObject exitGizmo;
	public GameObject gcGizmo;
	
	public GameObject alfaGizmo;
	public static bool alfaBannerUsed = false;
	
	public GameObject logoGolden;
	public GameObject logoNinja;
	public GameObject BGBox;
	
	
	
	public GUISkin skin;
	
	WorldButton playButton;
	WorldButton lbButton;
	WorldButton exitButton;
	WorldButton gcButton;
	
	WorldButton alfaButton;
	
	WorldButton soundButton;
	public GameObject soundButtonGizmo;
	WorldButton musicButton;
	public GameObject musicButtonGizmo;
	
	WorldButton fbButton;
	public GameObject fbGizmo;
	WorldButton twButton;
	public GameObject twGizmo;
	
	/// <summary>
	/// Holds the logo and background objects that hide and unhide switch together with the buttons.
	/// Start fills it before its first possible hide call.
	/// </summary>
	GameObject[] worldObjArr;
	
	/// <summary>
	/// Only twShowUserReviewDialog sets this, and only on Android. While it is true, OnGUI draws
	/// the tweet editor instead of the menu.
	/// </summary>
	bool twitterDialog;
	/// <summary>
	/// Start appends LvlManagerSharpScript.shortLinkOnFreeVersion and a space once. The Android
	/// editor then limits the text to 139 characters.
	/// </summary>
	string twit = "I'm playing Golden Ninja! ";
	
	WorldButton storeButton;
	public GameObject storeButtonGizmo;
	
	/// <summary>
	/// Both values get Time.time at the end of Start. OnGUI measures from startTime to raise ofOn
	/// after 2 s and ofOn2 after 5 s.
	/// </summary>
	float startTime;
	float lst;
	
	LvlManagerSharpScript lvlManager;
	
	SoundBoxSharpScript soundBox;
	
	/// <summary>
	/// Plays track 0 on the sound box, which every button press uses. Without a SoundBoxSharpScript
	/// component it silently does nothing.
	/// </summary>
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
	
	
	public Texture2D GCIcon;
	public Texture2D OFIcon;
	
	
	private bool needHideAd = true;
	
	
	/// <summary>
	/// Update recomputes fps once more than 0.5 s of real time has passed. For example, 30 frames
	/// over 0.5 s gives fps = 60. Real time is used, so the sample ignores Time.timeScale.
	/// </summary>
	private float updateInterval = 0.5f;

	private float lastInterval;
	private int frames = 0;
	private float fps;
	
	static bool asked;
	
	void Update ()
	{
		frames++;
		float timeNow = Time.realtimeSinceStartup;
		if( timeNow > lastInterval + updateInterval )
		{
			fps = frames / (timeNow-lastInterval);
			frames = 0;
			lastInterval = timeNow;
		}
	}
	
	
	/// <summary>
	/// Screens under 600 px tall get the Small skins, 600 to 1499 px the Big ones, and 1500 px or
	/// more the IPad3 ones. For example, a 768 px screen uses the Big skins.
	/// </summary>
	void Start () {
		
		lastInterval = Time.realtimeSinceStartup;
		
		int maxHeight = 1500;
		
		if (Screen.height<600) {
			screenTextMiddleSkin = screenTextMiddleSkinSmall;
			screenTextHalfSize = screenTextHalfSizeSmall;
		} else if (Screen.height<maxHeight) {
			screenTextMiddleSkin = screenTextMiddleSkinBig;
			screenTextHalfSize = screenTextHalfSizeBig;
		} else {
			screenTextMiddleSkin = screenTextMiddleSkinIPad3;
			screenTextHalfSize = screenTextHalfSizeIPad3;
		}
		
		
		// The label style is copied rather than edited in place, so centering it leaves the source
		// skin asset unchanged.
		screenTextMiddleSkinCenter =  new GUISkin();
		screenTextMiddleSkinCenter.label = new GUIStyle(screenTextMiddleSkin.label);
		screenTextMiddleSkinCenter.label.alignment = TextAnchor.MiddleCenter;
		
		screenTextHalfSizeCenter =  new GUISkin();
		screenTextHalfSizeCenter.label = new GUIStyle(screenTextHalfSize.label);
		screenTextHalfSizeCenter.label.alignment = TextAnchor.MiddleCenter;
		
		soundBox = (SoundBoxSharpScript) gameObject.GetComponent("SoundBoxSharpScript");
		
		
		// The four menu buttons each get their own copy of skin.button and an 8 by 3 rect, and
		// they pass false as the last argument. The corner and social buttons below pass true.
		playButton = new WorldButton(playGizmo, new Rect(0, 0, 8, 3), new GUIStyle(skin.button), false);
		lbButton = new WorldButton (leaderboardGizmo, new Rect(0, 0, 8, 3), new GUIStyle(skin.button), false);
		exitButton = new WorldButton (exitGizmo, new Rect(0, 0, 8, 3), new GUIStyle(skin.button), false);
		gcButton = new WorldButton (gcGizmo, new Rect(0, 0, 8, 3), new GUIStyle(skin.button), false);
 
		// The rect size comes from the gizmo's world scale, with half its height.
		alfaButton = new WorldButton(alfaGizmo, new Rect(0, 0, alfaGizmo.transform.lossyScale.x, 0.5f*alfaGizmo.transform.lossyScale.y), new GUIStyle(screenTextMiddleSkinCenter.label), true);
		alfaButton.text = "Games";
		
		
		
		soundButton = new WorldButton (soundButtonGizmo, new Rect(0, 0, 6, 4), new GUIStyle(),true);
		// The sound button goes at x = Screen.width − width/2 and y = height/1.5.
		soundButton.setScreenPosition(new Vector2(Screen.width-soundButton.rect.width/2,0+soundButton.rect.height/1.5f));
		
		musicButton = new WorldButton (musicButtonGizmo, new Rect(0, 0, 6, 4), new GUIStyle(),true);
		// Since 2w/4 + w/2 = w, this lands at x = Screen.width − w, half a width further left than
		// the sound button.
		musicButton.setScreenPosition(new Vector2(Screen.width-2f*musicButton.rect.width/4f-musicButton.rect.width/2f,0+musicButton.rect.height/1.5f));
		

		fbButton = new WorldButton(fbGizmo, new Rect(0, 0, fbGizmo.transform.lossyScale.x, fbGizmo.transform.lossyScale.y), new GUIStyle(screenTextMiddleSkinCenter.label),true);
		// The social buttons start hidden, and unhide does not include them.
		fbButton.hide(true);
		
		twButton = new WorldButton(twGizmo, new Rect(0, 0, twGizmo.transform.lossyScale.x, twGizmo.transform.lossyScale.y), new GUIStyle(screenTextMiddleSkinCenter.label),true);
		twButton.hide(true);
		
		
		storeButton = new WorldButton (storeButtonGizmo, new Rect(0, 0, storeButtonGizmo.transform.lossyScale.x, 0.5f*storeButtonGizmo.transform.lossyScale.y), new GUIStyle(screenTextMiddleSkinCenter.label),true);
		storeButton.text = "Store";
		
		worldObjArr = new GameObject[3];
		
		worldObjArr[0] = logoGolden;
		worldObjArr[1] = logoNinja;
		worldObjArr[2] = BGBox;
		
		// Setting the texture on the shared material changes every object that uses that material,
		// not only this gizmo.
		gcGizmo.renderer.sharedMaterial.mainTexture = OFIcon;
		
		// The menu starts hidden when another menu state is active or the bundle is not ready.
		// OnGUI re-evaluates this on each call using showGameMenu.
		if(MenuState.currentState != MenuState.StateEnum.MainMenu || !BundleManager.singleton.ready()){
			hide();
		}
		
		startTime = Time.time;
		// Frees assets that nothing references any more, such as ones left from the previously
		// loaded scene.
		Resources.UnloadUnusedAssets();
		
		
		// The store, leaderboard, exit and gc button handlers call into lvlManager. If the
		// component is missing, those presses would throw.
		lvlManager = (LvlManagerSharpScript) gameObject.GetComponent("LvlManagerSharpScript");
		
		Application.targetFrameRate = LvlManagerSharpScript.fps;
		
		MusicBoxSharpScript.turnMenuMusic();
		
		
		lst = Time.time;
		
		// Ads are disabled when the saved addisabled preference is 1 (a missing key reads as 0) or
		// when noAd is set. The banner is hidden either way.
		if (PlayerPrefs.GetInt("addisabled", 0)==1) {
			AdManagerAndroid.disableAd();
		}
		
		if (LvlManagerSharpScript.noAd) AdManagerAndroid.disableAd();
		
		AdManagerAndroid.singleton.hideBanner();
		AdManagerAndroid.singleton.checkBanner(false);
		
		twit += LvlManagerSharpScript.shortLinkOnFreeVersion+" ";
		
		
		FadeScript.fadeOut();
		
	}
	
	
	/// <summary>
	/// Deactivates the logo and background objects and hides every button, including the social
	/// ones. It runs from Start and from OnGUI whenever the menu must not show.
	/// </summary>
	void hide(){
		
		for (int i=0;i<worldObjArr.Length;i++){
			worldObjArr[i].gameObject.active = false;
		}
		playButton.hide(true);
		lbButton.hide(true);
		exitButton.hide(true);
		gcButton.hide(true);
		alfaButton.hide(true);
		
		storeButton.hide(true);
		
		twButton.hide(true);
		fbButton.hide(true);
		
	}
	
	/// <summary>
	/// Reverses hide for the logos and the main buttons, but leaves the social buttons as they are.
	/// </summary>
	void unhide(){
				
		for (int i=0;i<worldObjArr.Length;i++){
			worldObjArr[i].gameObject.active = true;
		}
		playButton.hide(false);
		lbButton.hide(false);
		exitButton.hide(false);
		gcButton.hide(false);
		alfaButton.hide(false);
		
		storeButton.hide(false);
		
	}
	
	bool ld = false;
	bool ofOn=false;
	bool ofOn2=false;
	
	/// <summary>
	/// Clears the promo when this component is disabled, in addition to the hide calls in OnGUI.
	/// </summary>
	void OnDisable()
	{
	        PromoWrapper.hidePromo();
	}
	
	
	/// <summary>
	/// Unity may call OnGUI several times per frame, once for each GUI event. That is why showing
	/// and hiding are reapplied on every call instead of being tracked as state.
	/// </summary>
	void OnGUI() {
		
		if(Time.time-startTime>2.0f && !ofOn){
			
			ofOn = true;
			
		}
		if(Time.time-startTime>5.0f && !ofOn2){
			
			ofOn2 = true;
			
		}
		
		
		if(needHideAd){
			needHideAd = false;
			
			
		}
		
		AdViewer.hideBanner();
		
		// This early exit keeps the menu and promo hidden while another MenuState is active or the
		// bundle manager is not ready to show the menu.
		if(MenuState.currentState != MenuState.StateEnum.MainMenu || !BundleManager.singleton.showGameMenu()){
			hide();
			PromoWrapper.hidePromo();
			
			
			return;
		}
		
		PromoWrapper.showPromo();
		
		
		if(!ld) {ld=true;}
		
		// The tweet editor replaces the menu. Cancel and Tweet both clear twitterDialog, so the
		// next call falls through to unhide, but only Tweet posts twit.
		if(twitterDialog){
			hide();
			// The styles are rebuilt on each call. boxTweet_ and boxCancel copy boxTweet and then
			// swap in their own textures and white text, so the text field keeps its white
			// background and black text.
			GUIStyle boxTweet =  new GUIStyle(screenTextHalfSize.button);
			boxTweet.normal.background = whiteGag;
			boxTweet.active.background = whiteGag;
			boxTweet.hover.background = whiteGag;
			boxTweet.normal.textColor = Color.black;
			boxTweet.active.textColor = Color.black;
			boxTweet.hover.textColor = Color.black;
			boxTweet.font = screenTextMiddleSkin.label.font;
			twit = GUI.TextField(new Rect(0.1f*Screen.width, 0.1f*Screen.height, Screen.width-0.2f*Screen.width, 0.2f*Screen.height), twit, 139, boxTweet);
			GUIStyle boxTweet_ = new GUIStyle(boxTweet);
			boxTweet_.normal.background = blueButtonTex;
			boxTweet_.active.background = blueButtonTex;
			boxTweet_.hover.background = blueButtonTex;
			boxTweet_.normal.textColor = Color.white;
			boxTweet_.active.textColor = Color.white;
			boxTweet_.hover.textColor = Color.white;
			GUIStyle boxCancel = new GUIStyle(boxTweet);
			boxCancel.normal.background = redButtonTex;
			boxCancel.active.background = redButtonTex;
			boxCancel.hover.background = redButtonTex;
			boxCancel.normal.textColor = Color.white;
			boxCancel.active.textColor = Color.white;
			boxCancel.hover.textColor = Color.white;
			// On a 1000×600 screen, Cancel covers x 100–400 and Tweet covers x 600–900, both
			// spanning y 240 to 390.
			if (GUI.Button(new Rect(0.1f*Screen.width, 0.4f*Screen.height, 0.3f*Screen.width, 0.25f*Screen.height), "Cancel", boxCancel)){
				Play();	
				twitterDialog = false;
			}
			if (GUI.Button(new Rect(0.6f*Screen.width, 0.4f*Screen.height, 0.3f*Screen.width, 0.25f*Screen.height), "Tweet", boxTweet_)){		
							Play();
							twitterDialog = false;
							TwitterAndroid.postUpdate(twit);
			}
			return;
		}		
		
		// Running unhide on every call after the early returns makes the menu reappear as soon as
		// the state is back to MainMenu.
		unhide();
		
		// The store button is hidden again after unhide whenever the store flag is off.
		if(!LvlManagerSharpScript.storeButton){storeButton.hide(true);}
		
		// On iPhone this loads "store". On Android the scene depends on android_store_code being 1
		// or 2, and any other code loads no scene, after setMenuLoadingStatus(true) has already
		// run.
		if(storeButton.check()){
			Play();
			
			lvlManager.setMenuLoadingStatus(true);
			if(Application.platform == RuntimePlatform.IPhonePlayer) Application.LoadLevel("store");
			if(Application.platform == RuntimePlatform.Android)
			{
				if (LvlManagerSharpScript.android_store_code==1) Application.LoadLevel("store_amazone");
				if (LvlManagerSharpScript.android_store_code==2) Application.LoadLevel("store_googleplay");
			}
		}
		
		
		// Play stays in this scene: it hides the menu and switches to LocMenu, and the early-exit
		// check keeps the menu hidden from then on.
		if(playButton.check()){
			Play();
			hide();
			MenuState.currentState = MenuState.StateEnum.LocMenu;
		}
		
		// The leaderboard, exit and gc buttons load OptionsMenu, CreditsMenu and ScoresMenu
		// respectively, after marking the level manager as loading.
		if(lbButton.check()){
			Play();
			lvlManager.setMenuLoadingStatus(true);
			Application.LoadLevel("OptionsMenu");
			
		}
		
		if(exitButton.check()){
			Play();
			lvlManager.setMenuLoadingStatus(true);
			Application.LoadLevel("CreditsMenu");
			
		}
		
		if(gcButton.check()){
			Play();
			lvlManager.setMenuLoadingStatus(true);
			Application.LoadLevel("ScoresMenu");
			
		}
		
		if(fbButton.check()){
			fbButtonFunc();
		}
		if(twButton.check()){
			twButtonFunc();
		}
		
		// alfaButton is hidden again after unhide on every call, so it never shows from this
		// method.
		alfaButton.hide(true);
		
	}
	
	/// <summary>
	/// Pauses the banner, then reads the login state for the running platform, where any other
	/// platform counts as logged out. Handlers for both the iOS and Android events are attached
	/// before the login dialog opens, so whichever one fires can remove all four.
	/// </summary>
	private void twButtonFunc(){
		AlfaBinding._AlfaStopBanner(true);
		bool logged = false;
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		logged = TwitterBinding.isLoggedIn();
		if(Application.platform == RuntimePlatform.Android)
		logged = TwitterAndroid.isLoggedIn();
		
		if( !logged )
		{
			TwitterManager.loginSucceededEvent += twWaitForSuccessLogginSlot;
			TwitterManager.loginFailedEvent += twWaitForFailedLogginSlot;
			
			TwitterAndroidManager.loginDidSucceedEvent += twWaitForSuccessLogginSlotAndroid;
			TwitterAndroidManager.loginDidFailEvent += twWaitForFailedLogginSlot;
			
			if(Application.platform == RuntimePlatform.IPhonePlayer)
			TwitterBinding.showOauthLoginDialog();
			if(Application.platform == RuntimePlatform.Android)
			TwitterAndroid.showLoginDialog();
			
		}
		else
		{
			twShowUserReviewDialog();
		}
	}
	
	
	/// <summary>
	/// Shared failure handler for both platforms. Removing every subscription means a later press
	/// does not add duplicate handlers.
	/// </summary>
	private void twWaitForFailedLogginSlot( string error )
	{
		Debug.Log("tw auth failed");
		TwitterManager.loginSucceededEvent -= twWaitForSuccessLogginSlot;
		TwitterManager.loginFailedEvent -= twWaitForFailedLogginSlot;
		TwitterAndroidManager.loginDidSucceedEvent -= twWaitForSuccessLogginSlotAndroid;
		TwitterAndroidManager.loginDidFailEvent -= twWaitForFailedLogginSlot;
	}
	
	
	/// <summary>
	/// Rechecks the login state instead of trusting the event. If logged in, the share step opens
	/// after 0.5 s. Otherwise the banner resumes.
	/// </summary>
	private void twWaitForSuccessLogginSlot()
	{
		TwitterManager.loginSucceededEvent -= twWaitForSuccessLogginSlot;
		TwitterManager.loginFailedEvent -= twWaitForFailedLogginSlot;
		TwitterAndroidManager.loginDidSucceedEvent -= twWaitForSuccessLogginSlotAndroid;
		TwitterAndroidManager.loginDidFailEvent -= twWaitForFailedLogginSlot;
		
		bool logged = false;
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		logged = TwitterBinding.isLoggedIn();
		if(Application.platform == RuntimePlatform.Android)
		logged = TwitterAndroid.isLoggedIn();
	
		if( logged )
		StartCoroutine(twDialogWithDelay(0.5f));
		else	
		AlfaBinding._AlfaStopBanner(false);
		
	}
	
	/// <summary>
	/// Android form of the success handler. It takes the event's string argument but otherwise runs
	/// the same steps.
	/// </summary>
	private void twWaitForSuccessLogginSlotAndroid(string msg)
	{

		TwitterManager.loginSucceededEvent -= twWaitForSuccessLogginSlot;
		TwitterManager.loginFailedEvent -= twWaitForFailedLogginSlot;
		TwitterAndroidManager.loginDidSucceedEvent -= twWaitForSuccessLogginSlotAndroid;
		TwitterAndroidManager.loginDidFailEvent -= twWaitForFailedLogginSlot;
		bool logged = false;
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		logged = TwitterBinding.isLoggedIn();
		if(Application.platform == RuntimePlatform.Android)
		logged = TwitterAndroid.isLoggedIn();
		if( logged )
		StartCoroutine(twDialogWithDelay(0.5f));
		else
		AlfaBinding._AlfaStopBanner(false);
		
	}


	
	/// <summary>
	/// WaitForSeconds counts scaled game time, and the coroutine only continues while this
	/// MonoBehaviour stays active.
	/// </summary>
	private IEnumerator twDialogWithDelay( float delay )
	{
		yield return new WaitForSeconds( delay );
		twShowUserReviewDialog();
	}
	
	/// <summary>
	/// Resumes the banner. On iPhone it then opens the native composer with fixed text. On Android
	/// it sets twitterDialog so that OnGUI shows the editable twit on the following calls.
	/// </summary>
	private void twShowUserReviewDialog()
	{
		
		AlfaBinding._AlfaStopBanner(false);
		
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		TwitterBinding.showTweetComposer ("I'm playing Golden Ninja! http://tinyurl.com/c6w2ymm ");
		if(Application.platform == RuntimePlatform.Android) twitterDialog = true;
		
	}
	
	/// <summary>
	/// Follows the same flow as the Twitter path, except that a single pair of FacebookManager
	/// events serves both platforms and login asks for a fixed permission list.
	/// </summary>
	private void fbButtonFunc(){
	
		AlfaBinding._AlfaStopBanner(true);
		bool fbAuth = false;
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		fbAuth = FacebookBinding.isSessionValid();
		if(Application.platform == RuntimePlatform.Android)
		fbAuth = FacebookAndroid.isSessionValid();

		
		if( !fbAuth )
		{
			FacebookManager.loginSucceededEvent += fbWaitForSuccessLogginSlot;
			FacebookManager.loginFailedEvent += fbWaitForFailedLogginSlot;
			
			string[] permissions = {"publish_actions","user_games_activity","publish_stream","photo_upload"};
			if(Application.platform == RuntimePlatform.IPhonePlayer)
			FacebookBinding.loginWithRequestedPermissions( permissions );
			if(Application.platform == RuntimePlatform.Android)
			FacebookAndroid.loginWithRequestedPermissions( permissions );
			
		}
		else
		{
			fbShowUserReviewDialog();
		}
		
	}
	
	/// <summary>
	/// Even after a failure the session is checked again, and the post dialog opens if a valid
	/// session exists.
	/// </summary>
	private void fbWaitForFailedLogginSlot( string error )
	{
		AlfaBinding._AlfaStopBanner(false);
		
		Debug.Log("FB Logging failed with error: " + error);
		FacebookManager.loginSucceededEvent -= fbWaitForSuccessLogginSlot;
		FacebookManager.loginFailedEvent -= fbWaitForFailedLogginSlot;
		
		bool fbAuth = false;
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		fbAuth = FacebookBinding.isSessionValid();
		if(Application.platform == RuntimePlatform.Android)
		fbAuth = FacebookAndroid.isSessionValid();
		
		if(fbAuth){
			
			fbShowUserReviewDialog();
		}
		
	}

	/// <summary>
	/// Initializes the platform SDK with LvlManagerSharpScript.fbId before rechecking the session.
	/// If the session is still invalid, the banner resumes.
	/// </summary>
	private void fbWaitForSuccessLogginSlot()
	{
		Debug.Log("FB Logging success");
		FacebookManager.loginSucceededEvent -= fbWaitForSuccessLogginSlot;
		FacebookManager.loginFailedEvent -= fbWaitForFailedLogginSlot;

		if(Application.platform == RuntimePlatform.IPhonePlayer)
		FacebookBinding.init(LvlManagerSharpScript.fbId);
		if(Application.platform == RuntimePlatform.Android)
		FacebookAndroid.init(LvlManagerSharpScript.fbId);
		bool fbAuth = false;
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		fbAuth = FacebookBinding.isSessionValid();
		if(Application.platform == RuntimePlatform.Android)
		fbAuth = FacebookAndroid.isSessionValid();
		
		if(fbAuth){
			
			fbShowUserReviewDialog();
		}
		else	
		AlfaBinding._AlfaStopBanner(false);
		
	}
	

	/// <summary>
	/// Resumes the banner, then opens the platform's post dialog with a link and a title. On
	/// Android the link comes from LvlManagerSharpScript.freeAppUrl.
	/// </summary>
	private void fbShowUserReviewDialog()
	{
		AlfaBinding._AlfaStopBanner(false);
		
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		FacebookBinding.showPostMessageDialogWithOptions("http://itunes.apple.com/us/app/golden-ninja-free/id511513380?ls=1&mt=8", "Golden Ninja!","","");
		if(Application.platform == RuntimePlatform.Android)
		FacebookAndroid.showPostMessageDialogWithOptions(LvlManagerSharpScript.freeAppUrl, "Golden Ninja!","https://p.twimg.com/Ayp-en1CMAAPrQN.png","");	
		
	}

}
