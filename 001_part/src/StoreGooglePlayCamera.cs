/*
 * Runs the store screen for Google Play builds. Money purchases go through
 * GooglePlayIABWrapper.singleton, and a per-instance busy flag takes the place of the global one.
 * OnGUI shows a message and stops early when there is no internet or the store is unavailable;
 * otherwise it asks the wrapper once to check restored content and then polls the buttons. Points
 * purchases run only on Android or in the Windows editor, inside coroutines that wait one second,
 * read the balance, and either subtract 2 points and apply the item or report a shortage, clearing
 * busy themselves. Money purchase results come back through the public purchaseSuccessful and
 * purchaseCancelled methods.
 */
using UnityEngine;
using System.Collections;

public class StoreGooglePlayCamera : MonoBehaviour {
 public Texture2D buttonTex;

 /// <summary>
 /// Set when a coin or money purchase starts; it blocks both buy paths until a result handler or
 /// coroutine clears it.
 /// </summary>
 bool busy = false;

private int requestCoinsNum;
private string productId = string.Empty;
private string itemDescription = string.Empty;
private string errText = string.Empty;

// skins
private GUISkin screenTextSkin;
private GUISkin screenTextCenterSkin;
private GUISkin screenTextHalfSize;
private GUISkin screenTextHalfSizeCenter;
private GUISkin screenTextTiny;
private GUISkin screenTextTinyCenter;
private GUISkin screenTextMiddleSkin;
private GUISkin screenTextMiddleSkinCenter;

public GUISkin screenTextSkinBig;
public GUISkin screenTextSkinSmall;
public GUISkin screenTextHalfSizeBig;
public GUISkin screenTextHalfSizeSmall;
public GUISkin screenTextTinyBig;
public GUISkin screenTextTinySmall;
public GUISkin screenTextMiddleSkinBig;
public GUISkin screenTextMiddleSkinSmall;

WorldButton backButton;
public GameObject backButtonGizmo;
WorldButton buyItemForCoinsButton;
public GameObject buyItemForCoinsButtonGizmo;
WorldButton buyItemForMoneyButton;
public GameObject buyItemForMoneyButtonGizmo;
WorldButton getCoinsButton;
public GameObject getCoinsButtonGizmo;
/// <summary>
/// Assigned in Start, so it stays null until a store instance has started, and the most recently
/// started instance replaces any earlier one.
/// </summary>
public static StoreGooglePlayCamera singleton = null;

// links to game objects
LvlManagerSharpScript lvlManager;
SoundBoxSharpScript soundBox;
/// <summary>
/// Makes checkRestoredContent run once per instance, and only after the connectivity and store
/// checks in OnGUI have passed.
/// </summary>
bool restoredContentChecked;

	void Play(){
		Play (0);
	}

	void Play(int track){
		if (soundBox != null) {
			soundBox.Play (track);
		}
	}

	void Stop(){
		if (soundBox != null) {
			soundBox.Stop ();
		}
	}

	void Start(){
		singleton = this;
		soundBox = (SoundBoxSharpScript)gameObject.GetComponent("SoundBoxSharpScript");
		if (Screen.height < 550) {
			screenTextSkin = screenTextSkinSmall;
			screenTextHalfSize = screenTextHalfSizeSmall;
			screenTextTiny = screenTextTinySmall;
			screenTextMiddleSkin = screenTextMiddleSkinSmall;
		} else {
			screenTextSkin = screenTextSkinBig;
			screenTextHalfSize = screenTextHalfSizeBig;
			screenTextTiny = screenTextTinyBig;
			screenTextMiddleSkin = screenTextMiddleSkinBig;
		}
		lvlManager = (LvlManagerSharpScript)gameObject.GetComponent("LvlManagerSharpScript");
		screenTextCenterSkin = new GUISkin();
		screenTextCenterSkin.label = new GUIStyle(screenTextSkin.label);	
		screenTextCenterSkin.label.alignment = TextAnchor.MiddleCenter;
		screenTextHalfSizeCenter = new GUISkin();
		screenTextHalfSizeCenter.label = new GUIStyle(screenTextHalfSize.label);
		screenTextHalfSizeCenter.label.alignment = TextAnchor.MiddleCenter;
		screenTextTinyCenter = new GUISkin();
		screenTextTinyCenter.label = new GUIStyle(screenTextTiny.label);
		screenTextTinyCenter.label.alignment = TextAnchor.MiddleCenter;
		screenTextMiddleSkinCenter = new GUISkin();
		screenTextMiddleSkinCenter.label = new GUIStyle(screenTextMiddleSkin.label);
		screenTextMiddleSkinCenter.label.alignment = TextAnchor.MiddleCenter;
		
		 backButton = new WorldButton(backButtonGizmo, new Rect(0f, 0f, 6f, 4f), new GUIStyle(screenTextCenterSkin.button), true);
		backButton.setScreenPosition(new Vector2(0f + backButton.rect.width / 1.5f, 0f + backButton.rect.height / 1.5f));
		backButton.hide(true);
		
		 buyItemForCoinsButton = new WorldButton(buyItemForCoinsButtonGizmo, new Rect(0f, 0f, buyItemForCoinsButtonGizmo.transform.lossyScale.x, 0.5f * buyItemForCoinsButtonGizmo.transform.lossyScale.y), new GUIStyle(screenTextMiddleSkinCenter.label), true);
		buyItemForCoinsButton.hide(true);
		buyItemForCoinsButton.text="Buy for points";
		
		 buyItemForMoneyButton = new WorldButton(buyItemForMoneyButtonGizmo, new Rect(0f, 0f, buyItemForMoneyButtonGizmo.transform.lossyScale.x, 0.5f * buyItemForMoneyButtonGizmo.transform.lossyScale.y), new GUIStyle(screenTextMiddleSkinCenter.label), true);
		buyItemForMoneyButton.hide(true);
		buyItemForMoneyButton.text="Buy for money";
		if (!lvlManager.isPointsAvaible()){
			buyItemForMoneyButtonGizmo.transform.position = new Vector3(0, buyItemForMoneyButtonGizmo.transform.position.y,buyItemForMoneyButtonGizmo.transform.position.z);
		}
		if (!lvlManager.isPointsAvaible()){
			buyItemForMoneyButton.text="Buy item";
		}

		// Unlike the iPhone store, this button uses the middle-size centered label style.
		getCoinsButton = new WorldButton(getCoinsButtonGizmo, new Rect(0f, 0f, getCoinsButtonGizmo.transform.lossyScale.x, getCoinsButtonGizmo.transform.lossyScale.y), new GUIStyle(screenTextMiddleSkinCenter.label), true);
		getCoinsButton.hide(true);
		getCoinsButton.text="Free\nPoints!";
	}

	void OnGUI(){
		AdViewer.hideBanner();
		
		backButton.hide(true);
		getCoinsButton.hide(true);
		buyItemForCoinsButton.hide(true);
		buyItemForMoneyButton.hide(true);
		
		if (backButton.check()){
			Play ();
			Application.LoadLevel("Menu");
		}

		// The early returns skip every purchase button, but the back button was already checked
		// above, so leaving still works offline.
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			GUI.Label(new Rect(0, 0.4f * Screen.height, Screen.width, 0.3f * Screen.height), "No internet connection.", screenTextMiddleSkinCenter.label);
			return;
		}
		if (!GooglePlayIABWrapper.singleton.isStoreAvaible()){
			GUI.Label(new Rect(0, 0.4f * Screen.height, Screen.width, 0.3f * Screen.height), "Google Play store is not avaible.", screenTextMiddleSkinCenter.label);
			return;
		}
		if (!restoredContentChecked){
			Debug.Log("try to restore");
			GooglePlayIABWrapper.singleton.checkRestoredContent();
			restoredContentChecked = true;
		}
		
		

		int coins = 0;
		
		string storeItemDesc = "Here ll be desc" + itemDescription;
		string pointsBalance = string.Empty;
		if (lvlManager.isPointsAvaible()){
		 pointsBalance = "Your balance: " + coins + " points";
		}
		
		if (lvlManager.isPointsAvaible() && buyItemForCoinsButton.check()){
			Play ();
			buyItemForCoins();
		}
		if (buyItemForMoneyButton.check()){
			Play ();
			buyItemForMoney();
		}
		if (lvlManager.isPointsAvaible() && getCoinsButton.check()){
			Play ();
			Application.OpenURL("http://points.example");
		}
	}
			
	void OnEnable(){

	}
	void OnDisable(){
		
	}


	/// <summary>
	/// For each item, the product id is taken from a static field on LvlManagerSharpScript and
	/// passed to the wrapper. An item already recorded in PlayerPrefs clears busy and returns
	/// without a request. Otherwise busy stays set until a result method runs.
	/// </summary>
	void buyItemForMoney()
	{
		if (busy)
			return;

		switch (StoreItemList.itemIndex)
		{
			case 0:
				busy = true;
				
				if (PlayerPrefs.GetInt("world2opened", 0) == 1)
				{
					busy = false;
					return;
				}
				StoreItemList.addLine = "Loading...";
				productId = LvlManagerSharpScript.world2Id;
				GooglePlayIABWrapper.singleton.tryToPurchaseItem(productId);
			break;
			
			case 1:
				busy = true;
				if (PlayerPrefs.GetInt("addisabled", 0) == 1)
				{
					busy = false;
					return;
				}
				StoreItemList.addLine = "Loading...";
				productId = LvlManagerSharpScript.removeAdId;
				GooglePlayIABWrapper.singleton.tryToPurchaseItem(productId);
			break;

			case 2:
				busy = true;
				StoreItemList.addLine = "Loading...";
				productId = LvlManagerSharpScript.thankId;
				GooglePlayIABWrapper.singleton.tryToPurchaseItem(productId);
			break;
		}
	}

	/// <summary>
	/// Public, like purchaseSuccessful, so purchase results can be delivered from outside this
	/// class.
	/// </summary>
	public void purchaseCancelled(string error)
	{
		Debug.Log("purchase cancelled with error: " + error);
		StoreItemList.addLine = "Purchase cancelled.";
		busy = false;
	}

	void productListRequestFailed(string error)
	{
		Debug.Log("productListRequestFailed: " + error);
		StoreItemList.addLine = "Can't buy this item.";
		busy = false;
	}
	
	void purchaseFailed(string error)
	{
		Debug.Log("purchase failed with error: " + error);
		StoreItemList.addLine = "Purchase failed.";
		busy = false;
	}

	/// <summary>
	/// Posts a generic success message, then compares the id with the three static product ids and
	/// applies the matching item. An unknown id gets only the generic message, and busy is cleared
	/// in every case.
	/// </summary>
	public void purchaseSuccessful( string id )
	{
		productId = id;
		StoreItemList.addLine = "Purchase successful!";
		
		if (productId == LvlManagerSharpScript.world2Id){
			PlayerPrefs.SetInt("world2opened",1);
			StoreItemList.addLine = "2nd world is opened now!";
		}
		if (productId == LvlManagerSharpScript.removeAdId){ 
			AdManagerAndroid.disableAd();
			StoreItemList.addLine = "Ad is disabled now!";
		}
		if (productId == LvlManagerSharpScript.thankId){ 
			StoreItemList.addLine = "Thank you! Now we can make more awesome games!";
		}
		busy = false;
	}

	/// <summary>
	/// Mirrors buyItemForMoney's index mapping: 0 is world 2, 1 is ad removal and 2 is the
	/// thank-you.
	/// </summary>
	void buyItemForCoins(){
		if (busy)
			return;

		switch (StoreItemList.itemIndex)
		{
			case 0:
			busy = true;
			tryBuyWorld2ForCoins();
			break;
			case 1:
			busy = true;
			tryDisableAdForCoins();
			break;
			case 2:
			busy = true;
			tryToThankForCoins();
			break;
		}
	}

	void tryToThankForCoins(){
// Only Android and the Windows editor run the coin path.
if(Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.Android)
		{
			TorlafenBinding._TorlafenAuthorized();
			
						StoreItemList.addLine = "Loading...";
						
						StartCoroutine(thank());
		}
	}

	/// <summary>
	/// A balance above 1 means at least the 2 points being charged. For example, 2 becomes 0 and
	/// thanks the player, while 1 posts the shortage message. Busy is cleared either way.
	/// </summary>
	IEnumerator thank() {
		yield return new WaitForSeconds(1.0f);
		int coins = TorlafenBinding._TorlafenGetCoinsNum();

						
						if (coins > 1){
							TorlafenBinding._TorlafenMinusCoins(2);
							StoreItemList.addLine = "Thank you! Now we can make more awesome games!";
						} else {
							StoreItemList.addLine = "Sorry, but you don't have enough points.";
						}
						busy = false;
	}

	void tryDisableAdForCoins(){
		if (PlayerPrefs.GetInt("addisabled",0) == 1){
            busy = false;
            	return;
			}
		
		if(Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.Android)
		{
			
						TorlafenBinding._TorlafenAuthorized();
						
						StoreItemList.addLine = "Loading...";
						StartCoroutine(disableAd());
		}
	}

	/// <summary>
	/// Charges 2 points, then disables ads through AdViewer, while a money purchase uses
	/// AdManagerAndroid instead.
	/// </summary>
	IEnumerator disableAd() {
		yield return new WaitForSeconds(1.0f);
		int coins = TorlafenBinding._TorlafenGetCoinsNum();

						if (coins > 1){
							TorlafenBinding._TorlafenMinusCoins(2);

                            AdViewer.disableAd();
							StoreItemList.addLine = "Ad is disabled now!";
						} else {
							StoreItemList.addLine = "You need 2 coins to remove ads.";
						}
						busy = false;
	}

	/// <summary>
	/// If world 2 is already open, nothing is charged and busy is cleared.
	/// </summary>
	void tryBuyWorld2ForCoins(){
		if (PlayerPrefs.GetInt("world2opened",0) == 1){
            busy = false;
                return;
            }
		
		if(Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.Android)
		{
						TorlafenBinding._TorlafenAuthorized();
						
						StoreItemList.addLine = "Loading...";
						StartCoroutine(buy2world());
			        
		}
		
	}

	/// <summary>
	/// The world is unlocked inside buyPackForCoins, and busy is cleared right after it returns,
	/// without waiting for any subtract result event.
	/// </summary>
	IEnumerator buy2world() {
		yield return new WaitForSeconds(1.0f);
		int coins = TorlafenBinding._TorlafenGetCoinsNum();

						if (coins > 1){
							StoreItemList.addLine = "Loading... ";
							buyPackForCoins();
						} else {
							StoreItemList.addLine = "You need 2 coins to open 2nd world.";
						}
					busy = false;
	}

	/// <summary>
	/// Records world 2 as opened before requesting the 2-point subtraction, with no success or
	/// failure callback in this class.
	/// </summary>
	void buyPackForCoins(){
		PlayerPrefs.SetInt("world2opened",1);
		TorlafenBinding._TorlafenMinusCoins(2);
		StoreItemList.addLine = "2nd world is opened now!";
	}
}
