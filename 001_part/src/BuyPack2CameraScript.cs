/*
 * Runs the unlock screen for the second world. Start picks label skins by screen height, makes
 * centred copies of them and builds the world-anchored buttons from their gizmo objects. OnGUI
 * then polls the buttons on every GUI pass. The coin path checks and sets the "world2opened"
 * PlayerPrefs flag and takes 2 coins. The money path only loads a store scene that depends on the
 * platform. errText is the state the handlers share: the coin path and the three purchase-failure
 * handlers write it, and OnGUI copies it into the error field on each pass.
 */
using UnityEngine;

public class BuyPack2CameraScript : MonoBehaviour
{
    /// <summary>
    /// Starts empty and is copied into the error field on every pass, so a message stays on screen
    /// until another handler replaces it.
    /// </summary>
    private string errText = string.Empty;
    public Texture2D buttonTex;

    /// <summary>
    /// These are filled in Start from the public Big/Small skins. Each *Center skin is a new
    /// GUISkin holding a copy of the matching label style, aligned MiddleCenter.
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


    private WorldButton backButton; public GameObject backButtonGizmo;
    private WorldButton buyButton; public GameObject buyButtonGizmo;
    private WorldButton buyButtonErrorField; public GameObject buyButtonErrorFieldGizmo;
    private WorldButton coinsButton; public GameObject coinsButtonGizmo;
    private WorldButton getFullButton; public GameObject getFullButtonGizmo;


    private LvlManagerSharpScript lvlManager;

    /// <summary>
    /// While true, a buy press still plays the click but skips tryToBuy. The purchase handlers
    /// below set it back to false.
    /// </summary>
    private bool busy;


    private void Play()
    {
        Play(0);
    }

    /// <summary>
    /// Does nothing when the object has no SoundBoxSharpScript component, so the screen works
    /// without sound.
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

    private SoundBoxSharpScript soundBox;

    private void Start()
    {
        soundBox = (SoundBoxSharpScript) gameObject.GetComponent("SoundBoxSharpScript");



        // Screens under 600 pixels tall get the Small skins; for example, 480 picks Small and 600
        // or more picks Big.
        if (Screen.height < 600)
        {
            screenTextSkin = screenTextSkinSmall;

            screenTextHalfSize = screenTextHalfSizeSmall;

            screenTextTiny = screenTextTinySmall;


            screenTextMiddleSkin = screenTextMiddleSkinSmall;
        }
        else
        {
            screenTextSkin = screenTextSkinBig;

            screenTextHalfSize = screenTextHalfSizeBig;

            screenTextTiny = screenTextTinyBig;


            screenTextMiddleSkin = screenTextMiddleSkinBig;
        }

		lvlManager = (LvlManagerSharpScript) gameObject.GetComponent("LvlManagerSharpScript");


        // The label style is copied into a new GUIStyle so that centring it does not change the
        // assigned skin's label. Only the label is copied, so the new skin's other styles, such as
        // button, are GUISkin defaults.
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


        // The back button takes the default button style of the new centred skin. Its 6×4 rect is
        // then offset by size/1.5: x = 6/1.5 = 4 and y = 4/1.5 ≈ 2.67.
        backButton = new WorldButton(backButtonGizmo, new Rect(0, 0, 6, 4), new GUIStyle(screenTextCenterSkin.button), true);
        backButton.setScreenPosition(new Vector2(0 + backButton.rect.width / 1.5f, 0 + backButton.rect.height/ 1.5f));
        backButton.hide(true);


        // Each size comes from its gizmo's world scale: the buy, coins and full-game buttons use
        // the full width and half the height, and the error field uses half the width and the full
        // height.
        buyButton = new WorldButton(buyButtonGizmo, new Rect(0, 0, buyButtonGizmo.transform.lossyScale.x, 0.5f * buyButtonGizmo.transform.lossyScale.y), new GUIStyle(screenTextMiddleSkinCenter.label), false);
        buyButton.hide(true);
        buyButton.text = "Buy 2nd world";


        buyButtonErrorField = new WorldButton(buyButtonErrorFieldGizmo, new Rect(0, 0, 0.5f * buyButtonErrorFieldGizmo.transform.lossyScale.x, buyButtonErrorFieldGizmo.transform.lossyScale.y), new GUIStyle(screenTextHalfSizeCenter.label), false);
        buyButtonErrorField.hide(true);
        buyButtonErrorField.text = errText;


        coinsButton = new WorldButton(coinsButtonGizmo, new Rect(0, 0, coinsButtonGizmo.transform.lossyScale.x, 0.5f * coinsButtonGizmo.transform.lossyScale.y), new GUIStyle(screenTextMiddleSkinCenter.label), false);
        coinsButton.hide(true);
        coinsButton.text = "Buy for coins";


        getFullButton = new WorldButton(getFullButtonGizmo, new Rect(0, 0, getFullButtonGizmo.transform.lossyScale.x, 0.5f * getFullButtonGizmo.transform.lossyScale.y), new GUIStyle(screenTextMiddleSkinCenter.label), false);
        getFullButton.hide(true);
        getFullButton.text = "Get full game";
    }
    
	void OnGUI()
	{
        // The banner is hidden again on every GUI pass, so the banner stays hidden for as long as
        // this screen runs.
        AdViewer.hideBanner();


        // These buttons are hidden at the start of each pass before their check() calls below.
        backButton.hide(true);
        buyButton.hide(true);
        buyButtonErrorField.hide(true);
        getFullButton.hide(true);


        if (backButton.check())
        {
            Play();
            Application.LoadLevel("Menu");
        }


        if (getFullButton.check())
        {
            Play();
            Application.OpenURL(LvlManagerSharpScript.fullAppUrl);
        }

        
        // The click plays before the busy test, so a press while busy is still heard.
        if (buyButton.check())
        {
            Play();
            if (busy)
            {
                // Returning here ends this OnGUI pass, so the coins button and the error field are
                // not processed for this event.
                return;
            }
          
            tryToBuy();
        }


        if (coinsButton.check())
        {
            coinsButtonFunc();
        }




        // errText is copied on every pass, so a message set by any handler shows on the next pass.
        buyButtonErrorField.text = errText;
        buyButtonErrorField.checkWithoudUnhide();



        GUIStyle fontStyle = new GUIStyle(screenTextCenterSkin.label);
        var fontColor = new Color(fontStyle.normal.textColor.r, fontStyle.normal.textColor.g, fontStyle.normal.textColor.b);


        GUIStyle fontStyleInfo = new GUIStyle(screenTextTinyCenter.label);
        fontStyleInfo.normal.textColor = new Color(0.75f, 0.75f, 0.75f);


        GUIStyle fontStyleContent = new GUIStyle(screenTextHalfSizeCenter.label);
        fontStyleContent.normal.textColor = fontColor;

    }

    /// <summary>
    /// The order matters. The opened flag is tested first, so an already-open world never costs
    /// coins. The coin test comes second: with 1 coin the player gets the message, and with 2 or
    /// more buyPackForCoins runs.
    /// </summary>
    private void coinsButtonFunc()
    {
        if (PlayerPrefs.GetInt("world2opened", 0) == 1)
        {
            errText = "World 2 is opened already!";
            return;
        }
        if (TorlafenBinding._TorlafenGetCoinsNum() < 2)
        {
            errText = "You need 2 coins to open 2nd world.";
            return;
        }
        buyPackForCoins();
    }


    private void buyPackForCoins()
    {
        // The flag is written before the 2 coins are taken, and then the success text replaces any
        // earlier error.
        PlayerPrefs.SetInt("world2opened", 1);
        TorlafenBinding._TorlafenMinusCoins(2);
        errText = "2nd world is opened now!";
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    // Buying for money goes through the store screen of the platform, as the world carousel's
    // tile of a world to buy does.
    private void tryToBuy()
    {
        // The two platform tests are independent. iPhone loads "store". Android loads
        // "store_amazone" for store code 1 and "store_googleplay" for code 2. Any other platform
        // or code loads nothing.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Application.LoadLevel("store");
        }
        if (Application.platform == RuntimePlatform.Android)
        {
            if (LvlManagerSharpScript.android_store_code == 1)
            {
                Application.LoadLevel("store_amazone");
            }
            if (LvlManagerSharpScript.android_store_code == 2)
            {
                Application.LoadLevel("store_googleplay");
            }
        }
    }

    /// <summary>
    /// This handler and the two below it each log the error, set a short message for the error
    /// field and clear busy, so the buy button works again.
    /// </summary>
    private void purchaseCancelled(string error)
    {
        Debug.Log("purchase cancelled with error: " + error);
        errText = "Purchase cancelled.";
        busy = false;
    }

    private void productListRequestFailed(string error)
    {
        Debug.Log("productListRequestFailed: " + error);
        errText = "Can't buy this item.";
        busy = false;
    }

    private void purchaseFailed(string error)
    {
        Debug.Log("purchase failed with error: " + error);
        errText = "Purchase failed.";
        busy = false;
    }
}
