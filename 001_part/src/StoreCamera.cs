/*
 * Runs the store screen for iPhone builds. Start builds four world-space buttons. Each OnGUI pass
 * hides the buttons, polls them, and sends a click to the Menu scene, a points purchase, a money
 * purchase or an external page. A points purchase starts in buyItemForCoins, which branches on
 * StoreItemList.itemIndex and sets the shared globalVariablesScript.purchaseBusy flag so later
 * clicks are ignored. The chosen branch checks the balance through TorlafenBinding and asks it to
 * subtract 2 points. The result arrives later through ACEventHandler events subscribed in
 * OnEnable, and the handlers post a message to StoreItemList.addLine and clear purchaseBusy.
 */
using UnityEngine;
using System.Collections;

public class StoreCamera : MonoBehaviour {
 public Texture2D buttonTex;



private int requestCoinsNum;
private string productId = string.Empty;
private string itemDescription = string.Empty;
private string errText = string.Empty;

// skins
private GUISkin screenTextSkin;
/// <summary>
/// Centered variants are not set in the inspector: Start builds each one from a copy of the
/// matching chosen skin's label, aligned middle-center.
/// </summary>
private GUISkin screenTextCenterSkin;
private GUISkin screenTextHalfSize;
private GUISkin screenTextHalfSizeCenter;
private GUISkin screenTextTiny;
private GUISkin screenTextTinyCenter;
private GUISkin screenTextMiddleSkin;
private GUISkin screenTextMiddleSkinCenter;

/// <summary>
/// Inspector-assigned Big/Small pairs; Start copies one of each pair into the private fields above,
/// depending on screen height.
/// </summary>
public GUISkin screenTextSkinBig;
public GUISkin screenTextSkinSmall;
public GUISkin screenTextHalfSizeBig;
public GUISkin screenTextHalfSizeSmall;
public GUISkin screenTextTinyBig;
public GUISkin screenTextTinySmall;
public GUISkin screenTextMiddleSkinBig;
public GUISkin screenTextMiddleSkinSmall;

/// <summary>
/// Each WorldButton is paired with a gizmo GameObject whose transform supplies the button's
/// position and size.
/// </summary>
WorldButton backButton;
public GameObject backButtonGizmo;
WorldButton buyItemForCoinsButton;
public GameObject buyItemForCoinsButtonGizmo;
WorldButton buyItemForMoneyButton;
public GameObject buyItemForMoneyButtonGizmo;
WorldButton getCoinsButton;
public GameObject getCoinsButtonGizmo;

// links to game objects
LvlManagerSharpScript lvlManager;
SoundBoxSharpScript soundBox;

	/// <summary>
	/// Plays track 0; this and the other sound helpers do nothing when no SoundBoxSharpScript sits
	/// on this object.
	/// </summary>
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
		// GetComponent by type name returns null when the component is missing, which is why Play
		// and Stop test soundBox.
		soundBox = (SoundBoxSharpScript)gameObject.GetComponent("SoundBoxSharpScript");
		// For example, a 480-pixel-high screen takes the Small skins, and 550 or more takes the
		// Big ones.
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
		// The GUIStyle copy constructor is used so that setting the alignment changes only the new
		// centered skin, not the inspector-assigned one.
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
		// With the 6 x 4 rect this places the back button at (4, about 2.67), two thirds of its
		// own size from the corner.
		backButton.setScreenPosition(new Vector2(0f + backButton.rect.width / 1.5f, 0f + backButton.rect.height / 1.5f));
		backButton.hide(true);
		
		 // The button rect uses the gizmo's world scale: full x scale for width, and half the y
		 // scale for height.
		 buyItemForCoinsButton = new WorldButton(buyItemForCoinsButtonGizmo, new Rect(0f, 0f, buyItemForCoinsButtonGizmo.transform.lossyScale.x, 0.5f * buyItemForCoinsButtonGizmo.transform.lossyScale.y), new GUIStyle(screenTextMiddleSkinCenter.label), true);
		buyItemForCoinsButton.hide(true);
		buyItemForCoinsButton.text="Buy for points";
		
		 buyItemForMoneyButton = new WorldButton(buyItemForMoneyButtonGizmo, new Rect(0f, 0f, buyItemForMoneyButtonGizmo.transform.lossyScale.x, 0.5f * buyItemForMoneyButtonGizmo.transform.lossyScale.y), new GUIStyle(screenTextMiddleSkinCenter.label), true);
		buyItemForMoneyButton.hide(true);
		buyItemForMoneyButton.text="Buy for money";
		// When points are unavailable, only the money button is useful, so it is moved to x = 0 (y
		// and z kept) and relabelled.
		if (!lvlManager.isPointsAvaible()){
			buyItemForMoneyButtonGizmo.transform.position = new Vector3(0, buyItemForMoneyButtonGizmo.transform.position.y,buyItemForMoneyButtonGizmo.transform.position.z);
		}
		if (!lvlManager.isPointsAvaible()){
			buyItemForMoneyButton.text="Buy item";
		}

		getCoinsButton = new WorldButton(getCoinsButtonGizmo, new Rect(0f, 0f, getCoinsButtonGizmo.transform.lossyScale.x, getCoinsButtonGizmo.transform.lossyScale.y), new GUIStyle(screenTextHalfSizeCenter.label), true);
		getCoinsButton.hide(true);
		getCoinsButton.text="Free\nPoints!";
		

		// Clears the shared flag on entering the store, so a purchase still marked busy does not
		// block the buttons here.
		globalVariablesScript.purchaseBusy=false;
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

		int coins = 0;
		
		string storeItemDesc = "Here ll be desc" + itemDescription;
		string pointsBalance = string.Empty;
		if (lvlManager.isPointsAvaible()){
		 pointsBalance = "Your balance: " + coins + " points";
		}
		
		// The points and free-points buttons respond only when isPointsAvaible is true, while the
		// money button always responds.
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
             // Subscribing here and unsubscribing in OnDisable keeps subtract results from
             // reaching a disabled store.
             ACEventHandler.AM_MINUS_TOKENS_SUCCESS_EVENT += pointsMinusSuccsess;
             ACEventHandler.AM_MINUS_TOKENS_FAILED_EVENT += pointsMinusFailed;
	}
	void OnDisable(){
             ACEventHandler.AM_MINUS_TOKENS_SUCCESS_EVENT -= pointsMinusSuccsess;
             ACEventHandler.AM_MINUS_TOKENS_FAILED_EVENT -= pointsMinusFailed;
	}


	void buyItemForMoney()
	{
	}

	/// <summary>
	/// Each failure handler logs the error, posts a short message and clears purchaseBusy so
	/// another purchase can start.
	/// </summary>
	private void purchaseCancelled(string error)
	{
		Debug.Log("purchase cancelled with error: " + error);
		StoreItemList.addLine = "Purchase cancelled.";
		globalVariablesScript.purchaseBusy = false;
	}

	private void productListRequestFailed(string error)
	{
		Debug.Log("productListRequestFailed: " + error);
		StoreItemList.addLine = "Can't buy this item.";
		globalVariablesScript.purchaseBusy = false;
	}
	
	private void purchaseFailed(string error)
	{
		Debug.Log("purchase failed with error: " + error);
		StoreItemList.addLine = "Purchase failed.";
		globalVariablesScript.purchaseBusy = false;
	}

	/// <summary>
	/// While a purchase is pending, clicks are ignored. Index 0 opens world 2, index 1 disables ads
	/// and index 2 is a thank-you. Any other index does nothing and leaves the flag untouched.
	/// </summary>
	void buyItemForCoins(){
		if (globalVariablesScript.purchaseBusy)
			return;

		switch (StoreItemList.itemIndex)
		{
			case 0:
			globalVariablesScript.purchaseBusy = true;
			tryBuyWorld2ForCoins();
			break;
			case 1:
			globalVariablesScript.purchaseBusy = true;
			tryDisableAdForCoins();
			break;
			case 2:
			globalVariablesScript.purchaseBusy = true;
			tryToThankForCoins();
			break;
		}
	}

	/// <summary>
	/// Picks the item from StoreItemList.itemIndex as it stands when the event arrives. The item is
	/// applied at once, but the message and the unblocking wait one second in unbusyWithDelay.
	/// </summary>
	private void pointsMinusSuccsess(){
		switch (StoreItemList.itemIndex)
		{
		case 0:
			PlayerPrefs.SetInt("world2opened",1);
			StartCoroutine(unbusyWithDelay(1.0f, "2nd world is opened now!"));
			break;
		case 1:
			AdViewer.disableAd();
			StartCoroutine(unbusyWithDelay(1.0f, "Ad is disabled now!"));
			break;
		case 2:
			StartCoroutine(unbusyWithDelay(1.0f, "Thank you! Now we can make more awesome games!"));
			break;
		}	
	}

	/// <summary>
	/// Buttons stay blocked for the whole delay, because purchaseBusy is cleared only after the
	/// message is posted.
	/// </summary>
	IEnumerator unbusyWithDelay(float delay, string msg) {
             yield return new WaitForSeconds(delay);
             StoreItemList.addLine = msg;
             globalVariablesScript.purchaseBusy=false;
        }

        private void pointsMinusFailed(){
			StoreItemList.addLine = "Purchase failed.";
            globalVariablesScript.purchaseBusy=false;
			}
	
	/// <summary>
	/// The price is 2 points. For example, a balance of 1 posts the shortage message and clears the
	/// flag, while a balance of 2 requests the subtraction and stays busy until an ACEventHandler
	/// result arrives.
	/// </summary>
	void tryToThankForCoins(){
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
						StoreItemList.addLine = "Loading...";
						int coins = TorlafenBinding._TorlafenGetCoinsNum();
			if (coins<2){
					StoreItemList.addLine = "Sorry, but you don't have enough points.";
					globalVariablesScript.purchaseBusy = false;
					return;
				}
							TorlafenBinding._TorlafenMinusCoins(2);
		}
	}

	/// <summary>
	/// An ad removal already recorded under the PlayerPrefs key addisabled ends the attempt at once
	/// and unblocks the buttons.
	/// </summary>
	void tryDisableAdForCoins(){
                if (PlayerPrefs.GetInt("addisabled",0) == 1)
            {
                globalVariablesScript.purchaseBusy = false;
                return;
            }
		
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			
						TorlafenBinding._TorlafenAuthorized();
						
						StoreItemList.addLine = "Loading...";
						disableAd();
		}
	}

	/// <summary>
	/// Same 2-point price check as the other branches; after the subtraction request, the buttons
	/// are unblocked only by pointsMinusSuccsess or pointsMinusFailed.
	/// </summary>
	void disableAd() {
		int coins = TorlafenBinding._TorlafenGetCoinsNum();
			if (coins<2){
					StoreItemList.addLine = "Sorry, but you don't have enough coins.";
					globalVariablesScript.purchaseBusy = false;
					return;
				}
				TorlafenBinding._TorlafenMinusCoins(2);
	}
	/// <summary>
	/// If world 2 is already recorded as opened, nothing is charged and the buttons are unblocked.
	/// </summary>
	void tryBuyWorld2ForCoins(){
		if (PlayerPrefs.GetInt("world2opened",0) == 1){
				globalVariablesScript.purchaseBusy = false;
				return;
			}
		
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
						TorlafenBinding._TorlafenAuthorized();
						StoreItemList.addLine = "Loading...";
						buy2world();
			        
		}
		
	}

	/// <summary>
	/// Only requests the subtraction; the world2opened key is written in pointsMinusSuccsess once
	/// the subtraction succeeds.
	/// </summary>
	void buy2world() {
		int coins = TorlafenBinding._TorlafenGetCoinsNum();

	    if (coins<2){
                StoreItemList.addLine = "Sorry, but you don't have enough coins.";
				globalVariablesScript.purchaseBusy = false;
				return;
            }
	   TorlafenBinding._TorlafenMinusCoins(2);
	}
}
