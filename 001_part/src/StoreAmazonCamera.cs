/*
 * Runs the store screen, where the item picked in StoreItemList can be bought with money through
 * AmazonIAPWrapper or with points through TorlafenBinding. Start chooses skins by screen height,
 * builds centered copies and creates the back, buy and free-points buttons. OnGUI handles back
 * first. It then stops with a message when there is no network or the store reports itself
 * unavailable, and otherwise polls the purchase buttons. The busy flag blocks a second purchase
 * until a result arrives: the purchase callbacks clear it for money buys, and coin buys clear it
 * at once or in their coroutines. Results are shown through StoreItemList.addLine, and unlocks are
 * kept as PlayerPrefs flags.
 */
using UnityEngine;
using System.Collections;

public class StoreAmazonCamera : MonoBehaviour {

	/// <summary>
	/// Set when a purchase starts and cleared by whichever step ends it; while it is true, both buy
	/// methods return at once.
	/// </summary>
	private bool busy = false;

    /// <summary>
    /// Set to this instance in Start; the last instance to start wins.
    /// </summary>
    public static StoreAmazonCamera singleton = null;

    /// <summary>
    /// Id of the item last requested for money, taken from LvlManagerSharpScript's constants.
    /// </summary>
    private string productId = string.Empty;
    private string itemDescription = string.Empty;
    private string errText = string.Empty;

    public Texture2D buttonTex;

    private int requestCoinsNum;

    /// <summary>
    /// Active skins: Start picks the Small or Big variant of each pair below, then builds the
    /// Center copies from them.
    /// </summary>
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

    private WorldButton backButton;
    public GameObject backButtonGizmo;

    private WorldButton buyItemForCoinsButton;
    public GameObject buyItemForCoinsButtonGizmo;

    private WorldButton buyItemForMoneyButton;
    public GameObject buyItemForMoneyButtonGizmo;


    private WorldButton getCoinsButton;
    public GameObject getCoinsButtonGizmo;

     LvlManagerSharpScript lvlManager;

     private SoundBoxSharpScript soundBox;

    private void Play() {
		this.Play(0);
	}

	private void Play(int track) {
		if(this.soundBox != null) this.soundBox.Play(track);
	}

	private void Stop() {
		if(this.soundBox != null) this.soundBox.Stop();
	}

	void Start() {
        StoreAmazonCamera.singleton = this;			
        this.soundBox = (SoundBoxSharpScript)this.gameObject.GetComponent("SoundBoxSharpScript");
        // Below 550 pixels of height the Small skins are used; at 550 or more, the Big ones.
        if(Screen.height < 550) {
             this.screenTextSkin = this.screenTextSkinSmall;
             this.screenTextHalfSize= this.screenTextHalfSizeSmall;
             this.screenTextTiny = this.screenTextTinySmall;
             this.screenTextMiddleSkin = this.screenTextMiddleSkinSmall;

        } else {
            this.screenTextSkin = this.screenTextSkinBig;
            this.screenTextHalfSize = this.screenTextHalfSizeBig;
            this.screenTextTiny = this.screenTextTinyBig;
            this.screenTextMiddleSkin = this.screenTextMiddleSkinBig;
        }
            lvlManager = (LvlManagerSharpScript)this.gameObject.GetComponent("LvlManagerSharpScript");
            // Each Center skin holds a copied label with centered text, so the inspector skins
            // keep their own alignment.
            this.screenTextCenterSkin = new GUISkin();
            this.screenTextCenterSkin.label = new GUIStyle(this.screenTextSkin.label);
            this.screenTextCenterSkin.label.alignment = TextAnchor.MiddleCenter;

            this.screenTextHalfSizeCenter = new GUISkin();
            this.screenTextHalfSizeCenter.label = new GUIStyle(this.screenTextHalfSize.label);
            this.screenTextHalfSizeCenter.label.alignment = TextAnchor.MiddleCenter;


            this.screenTextTinyCenter = new GUISkin();
            this.screenTextTinyCenter.label = new GUIStyle(this.screenTextTiny.label);
            this.screenTextTinyCenter.label.alignment = TextAnchor.MiddleCenter;

            this.screenTextMiddleSkinCenter =new GUISkin();
            this.screenTextMiddleSkinCenter.label = new GUIStyle(this.screenTextMiddleSkin.label);
            this.screenTextMiddleSkinCenter.label.alignment = TextAnchor.MiddleCenter;


            // A fixed 6 by 4 rect, placed at its size divided by 1.5 from the origin, which is (4,
            // about 2.67).
            this.backButton = new WorldButton(backButtonGizmo, new Rect(0, 0, 6.0f, 4.0f), new GUIStyle(this.screenTextCenterSkin.button), true);
        this.backButton.setScreenPosition(new Vector2(0 + this.backButton.rect.width/1.5f,
                                                      0 + this.backButton.rect.height/1.5f));
            this.backButton.hide(true);

            // Both buy buttons use the full gizmo width but half its world height; for example, a
            // gizmo scaled 4 by 2 gives a 4 by 1 rect.
            this.buyItemForCoinsButton = new WorldButton(buyItemForCoinsButtonGizmo, new Rect(0, 0, buyItemForCoinsButtonGizmo.transform.lossyScale.x, 0.5f*buyItemForCoinsButtonGizmo.transform.lossyScale.y), new GUIStyle(this.screenTextMiddleSkinCenter.label), true);
            this.buyItemForCoinsButton.hide(true);
            this.buyItemForCoinsButton.text = "Buy for points";

            this.buyItemForMoneyButton = new WorldButton(buyItemForMoneyButtonGizmo, new Rect(0, 0, buyItemForMoneyButtonGizmo.transform.lossyScale.x, 0.5f*buyItemForMoneyButtonGizmo.transform.lossyScale.y), new GUIStyle(this.screenTextMiddleSkinCenter.label), true);
            this.buyItemForMoneyButton.hide(true);
            this.buyItemForMoneyButton.text = "Buy for money";
            
            
            // Without points only the money button is used, so its gizmo is moved to x = 0 and
            // keeps its y and z.
            if (!lvlManager.isPointsAvaible()) {
                buyItemForMoneyButtonGizmo.transform.position = new Vector3(0,buyItemForMoneyButtonGizmo.transform.position.y,buyItemForMoneyButtonGizmo.transform.position.z);
            }


            // With no points option shown, the money button's label becomes the generic one.
            if (!lvlManager.isPointsAvaible()) {
                this.buyItemForMoneyButton.text = "Buy item";
            }


            // The label contains a newline, so it renders on two lines.
            this.getCoinsButton = new WorldButton(getCoinsButtonGizmo, new Rect(0, 0, getCoinsButtonGizmo.transform.lossyScale.x, getCoinsButtonGizmo.transform.lossyScale.y), new GUIStyle(this.screenTextMiddleSkinCenter.label), true);
            this.getCoinsButton.hide(true);
            this.getCoinsButton.text = "Free\nPoints!";
	}

	/// <summary>
	/// Back is checked before the connectivity checks, so it still works when the early returns
	/// below skip the store buttons.
	/// </summary>
	void OnGUI() {
        AdViewer.hideBanner(); 
		this.backButton.hide(true);
        this.getCoinsButton.hide(true);
        this.buyItemForCoinsButton.hide(true);
        this.buyItemForMoneyButton.hide(true);

                    if(this.backButton.check()){
                         
                         this.Play();
                        Application.LoadLevel("Menu");
                    }
        // No network takes priority over the store check; either message ends this GUI call
        // without polling the purchase buttons.
        if(Application.internetReachability == NetworkReachability.NotReachable){
            GUI.Label(new Rect(0,0.4f*Screen.height,Screen.width,0.3f*Screen.height),"No internet connection." , this.screenTextMiddleSkinCenter.label);
            return;
        } else if(AmazonIAPWrapper.singleton.isStoreAvaible() == false){
            GUI.Label(new Rect(0,0.4f*Screen.height,Screen.width,0.3f*Screen.height),"Amazon store is not avaible." , this.screenTextMiddleSkinCenter.label);
            return;
        }
        // The points balance is read only on iPhone and Android; elsewhere coins stays 0.
        int coins = 0;
        if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
                coins  = TorlafenBinding._TorlafenGetCoinsNum();          
        }
        
	    string itemDesc = "Here ll be desc"+itemDescription;

        string AMAZON_COINS = string.Empty;
        if(lvlManager.isPointsAvaible())
            AMAZON_COINS = "Your balance: " + coins + " points";

        // Coin buying and the free-points link are polled only when the level manager reports
        // points as available; the money button is polled whenever this point is reached.
        if(lvlManager.isPointsAvaible())
         if(this.buyItemForCoinsButton.check()) {
                         this.Play();
             this.buyItemForCoins();
         }

        if(this.buyItemForMoneyButton.check()) {
                         this.Play();
            this.buyItemForMoney();
        }

        if(lvlManager.isPointsAvaible())
        if(this.getCoinsButton.check()){
                         
                         this.Play();
            Application.OpenURL("http://freepoints.example");
        }
	}

    void OnEnable() {
	}
	
	void OnDisable () {
            
	}

    /// <summary>
    /// Picks the product by StoreItemList.itemIndex: 0 is world 2, 1 is ad removal, 2 is a
    /// thank-you. An item already unlocked in PlayerPrefs clears busy and returns; otherwise busy
    /// stays true until purchaseCancelled, purchaseFailed or purchaseSuccessful clears it. Any
    /// other index does nothing and leaves busy unset.
    /// </summary>
    void buyItemForMoney() {
        if(busy) return;
        switch(StoreItemList.itemIndex) {
            case 0: // 2 world
                busy = true;
                if(PlayerPrefs.GetInt("world2opened", 0) == 1){busy = false; return;}
                StoreItemList.addLine = "Loading...";
                productId = LvlManagerSharpScript.world2Id;
                AmazonIAPWrapper.singleton.tryToPurchaseItem(productId);                

                
                break;
            case 1: // disable ad
                busy = true;
                if(PlayerPrefs.GetInt("addisabled", 0) == 1){busy = false; return;}
                StoreItemList.addLine = "Loading...";
                productId = LvlManagerSharpScript.removeAdId;
                AmazonIAPWrapper.singleton.tryToPurchaseItem(productId);                
            
                break;
            case 2: // thank
                busy = true;
                StoreItemList.addLine = "Loading...";
                productId = LvlManagerSharpScript.thankId;
                AmazonIAPWrapper.singleton.tryToPurchaseItem(productId);        
                break;

        }

    }
	
    /// <summary>
    /// Each failure callback logs the error, shows a message and clears busy, so the buttons accept
    /// a new purchase.
    /// </summary>
    public void purchaseCancelled(string error) {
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
    /// The reward follows StoreItemList.itemIndex as it stands when this runs; for indices 0, 1 and
    /// 2 the generic success line is replaced by an item-specific one, and for others it stays.
    /// </summary>
    public void purchaseSuccessful() {
        StoreItemList.addLine = "Purchase successful!";
            switch(StoreItemList.itemIndex) {
            case 0:
                PlayerPrefs.SetInt("world2opened", 1);
                StoreItemList.addLine = "2nd world is opened now!";
                break;
            case 1:
                AdManagerAndroid.disableAd();
                StoreItemList.addLine = "Ad is disabled now!";
                break;
            case 2:
                StoreItemList.addLine = "Thank you! Now we can make more awesome games!";
                break;
        }
        busy = false;
    }

    /// <summary>
    /// Uses the same item indices as buyItemForMoney; busy is set before dispatch, an owned item
    /// clears it at once, and a started coroutine clears it when it finishes.
    /// </summary>
    void buyItemForCoins(){
        if(busy) return;
         switch(StoreItemList.itemIndex) {
            case 0:
                busy = true;
                this.tryBuyWorld2ForCoins();
                break;
            case 1:
                busy = true;
                this.tryDisableAdForCoins();
                break;
            case 2:
                busy = true;
                this.tryToThankForCoins();
                break;
        }
    }

    /// <summary>
    /// Charges points with no ownership check, so this purchase can be repeated.
    /// </summary>
    void tryToThankForCoins(){

        if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
           TorlafenBinding._TorlafenAuthorized();
           StoreItemList.addLine = "Loading...";
           StartCoroutine(this.thank());		
        }
    }
    IEnumerator thank(){
        // The balance is read one second after _TorlafenAuthorized is called. The test coins > 1
        // sets the cost at 2: 1 point gives the sorry message, and 3 points leave 1 after the
        // deduction.
        yield return new WaitForSeconds(1.0f);
        int coins = TorlafenBinding._TorlafenGetCoinsNum();
        if(coins > 1) {
            TorlafenBinding._TorlafenMinusCoins(2);
            StoreItemList.addLine = "Thank you! Now we can make more awesome games!";
        }
        else {
            StoreItemList.addLine = "Sorry, but you don't have enough points.";
        }
        busy = false;
    }
    void tryDisableAdForCoins(){
        // An ad removal already stored under addisabled ends the attempt and clears busy.
        if(PlayerPrefs.GetInt("addisabled", 0) == 1){busy = false; return;}
        if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
           TorlafenBinding._TorlafenAuthorized();
           StoreItemList.addLine = "Loading...";
           StartCoroutine(this.disableAd());		
        }
    }
    IEnumerator disableAd(){
        yield return new WaitForSeconds(1.0f);
        int coins = TorlafenBinding._TorlafenGetCoinsNum();
        // Same 2-point rule: a balance of 2 or more loses 2 and ads are disabled through AdViewer.
        if(coins > 1) {
            TorlafenBinding._TorlafenMinusCoins(2);
            AdViewer.disableAd();
            StoreItemList.addLine = "Ad is disabled now!";
        }
        else {
            StoreItemList.addLine = "You need 2 coins to remove ads.";
        }
        busy = false;
    }

    void tryBuyWorld2ForCoins(){
        if(PlayerPrefs.GetInt("world2opened", 0) == 1){busy = false; return;}
        if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
           TorlafenBinding._TorlafenAuthorized();
           StoreItemList.addLine = "Loading...";
           StartCoroutine(this.buy2world());		
        }
    }
    /// <summary>
    /// After the one-second wait, 2 or more points lead to buyPackForCoins and fewer show the cost
    /// message; busy is cleared either way.
    /// </summary>
    IEnumerator buy2world(){
        yield return new WaitForSeconds(1.0f);
        int coins = TorlafenBinding._TorlafenGetCoinsNum();
        if(coins > 1) {
            StoreItemList.addLine = "Loading... ";
            this.buyPackForCoins();
		} else {
            StoreItemList.addLine = "You need 2 coins to open 2nd world." ;
		}
        busy = false;
    }

    void buyPackForCoins() {
        // The unlock flag is written before the 2 points are deducted.
        PlayerPrefs.SetInt("world2opened", 1);

			TorlafenBinding._TorlafenMinusCoins(2);
        StoreItemList.addLine = "2nd world is opened now!" ;
        
    }
}
