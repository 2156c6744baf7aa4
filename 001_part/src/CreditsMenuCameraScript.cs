/*
 * Shows the credits screen. Start picks one of three label-skin sets by screen height and builds
 * centred label copies and a back button. OnGUI redraws, on every pass, a title plus role/name
 * pairs placed by a small formula, and returns to the "Menu" scene when the back button reports a
 * press.
 */
using UnityEngine;

public class CreditsMenuCameraScript : MonoBehaviour
{
    /// <summary>
    /// These are set in Start from the public Small/Big/IPad3 skins. The *Center variants hold
    /// MiddleCenter copies of their labels.
    /// </summary>
    private GUISkin screenTextSkin;
    private GUISkin screenTextCenterSkin;

    private GUISkin screenTextHalfSize;
    private GUISkin screenTextHalfSizeCenter;

    private GUISkin screenTextTiny;
    private GUISkin screenTextTinyCenter;

    
    public GUISkin screenTextSkinBig;
    public GUISkin screenTextSkinSmall;
	public GUISkin screenTextSkinIPad3;

    public GUISkin screenTextHalfSizeBig;
    public GUISkin screenTextHalfSizeSmall;
	public GUISkin screenTextHalfSizeIPad3;

    public GUISkin screenTextTinyBig;
    public GUISkin screenTextTinySmall;
	public GUISkin screenTextTinyIPad3;
	


    private WorldButton backButton; public GameObject backButtonGizmo;

    private LvlManagerSharpScript lvlManager;

    private void Play()
    {
        Play(0);
    }

    /// <summary>
    /// Plays the given track through the SoundBoxSharpScript on this object, and is skipped when
    /// there is none.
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


        // There are three tiers: heights under 550 use Small, 550–1499 use Big, and 1500 or more
        // use IPad3. For example, 1536 selects IPad3 and 768 selects Big.
        int maxHeight = 1500;
        if (Screen.height < 550)
        {
            screenTextSkin = screenTextSkinSmall;

            screenTextHalfSize = screenTextHalfSizeSmall;

            screenTextTiny = screenTextTinySmall;
        }
		else if (Screen.height < maxHeight)
        {
            screenTextSkin = screenTextSkinBig;

            screenTextHalfSize = screenTextHalfSizeBig;

            screenTextTiny = screenTextTinyBig;
        }
		else
        {
            screenTextSkin = screenTextSkinIPad3;
			
            screenTextHalfSize = screenTextHalfSizeIPad3;

            screenTextTiny = screenTextTinyIPad3;
        }



		lvlManager = (LvlManagerSharpScript) gameObject.GetComponent("LvlManagerSharpScript");



        // Only the label style is copied, so centring it leaves the chosen skin untouched. The
        // button style the back button uses is the new skin's default.
        screenTextCenterSkin = new GUISkin();
        screenTextCenterSkin.label = new GUIStyle(screenTextSkin.label);
        screenTextCenterSkin.label.alignment = TextAnchor.MiddleCenter;


        screenTextHalfSizeCenter = new GUISkin();
        screenTextHalfSizeCenter.label = new GUIStyle(screenTextHalfSize.label);
        screenTextHalfSizeCenter.label.alignment = TextAnchor.MiddleCenter;


        screenTextTinyCenter = new GUISkin();
        screenTextTinyCenter.label = new GUIStyle(screenTextTiny.label);
        screenTextTinyCenter.label.alignment = TextAnchor.MiddleCenter;


        // The 6×4 rect is offset by size/1.5, giving (4, ≈2.67).
        backButton = new WorldButton(backButtonGizmo, new Rect(0, 0, 6, 4), new GUIStyle(screenTextCenterSkin.button), true);
        backButton.setScreenPosition(new Vector2(0 + backButton.rect.width / 1.5f, 0 + backButton.rect.height/ 1.5f));
        backButton.hide(true);

    }
    
	void OnGUI()
	{
        // The banner is hidden on every pass while the credits are shown.
        AdViewer.hideBanner();
        backButton.hide(true);
        if (backButton.check())
        {
            Play();
            Application.LoadLevel("Menu");
        }


        // fontColor takes the skin's label colour before the title recolours fontStyle, so the
        // names below keep the original colour.
        GUIStyle fontStyle = new GUIStyle(screenTextCenterSkin.label);
        var fontColor = new Color(fontStyle.normal.textColor.r, fontStyle.normal.textColor.g, fontStyle.normal.textColor.b);


        fontStyle.normal.textColor = new Color (0.5f, 0.7f, 1);
		// The title sits in the middle half of the width, from 5% to 15% of the screen height.
		GUI.Label (new Rect	(Screen.width * 0.25f, Screen.height * 0.05f, Screen.width * 0.5f, Screen.height * 0.1f), "Brightleaf Games", fontStyle);


        GUIStyle fontStyleInfo = new GUIStyle(screenTextTinyCenter.label);
        fontStyleInfo.normal.textColor = new Color(0.75f, 0.75f, 0.75f);
        GUIStyle fontStyleContent = new GUIStyle(screenTextHalfSizeCenter.label);
        fontStyleContent.normal.textColor = fontColor;


        // Every label starts at 5% height, and only its rect height grows. MiddleCenter centres
        // the text vertically, so the text lands at 0.05 + h/2. The Producer header (h = 0.3) is
        // centred at 0.2 of screen height and its name (h = 0.4) at 0.25. Each fontHeight step of
        // 0.1 lowers text by 0.05, and each lineDistance step of 0.3 lowers it by 0.15.
        float fontHeight = 0.1f;
		float lineDistance = 0.3f;


        // Each pair is a role in the tiny grey style followed by a name in the half-size style
        // with the original label colour, one lineDistance step lower per pair.
        GUI.Label (new Rect	(Screen.width * 0.25f, Screen.height * 0.05f, Screen.width * 0.5f, (0.3f + 0 * lineDistance + 0 * fontHeight) * Screen.height), "Producer", fontStyleInfo);
        GUI.Label (new Rect	(Screen.width * 0.25f, Screen.height * 0.05f, Screen.width * 0.5f, (0.3f + 0 * lineDistance + 1 * fontHeight) * Screen.height), "Alex Example", fontStyleContent);


        GUI.Label (new Rect	(Screen.width * 0.25f, Screen.height * 0.05f, Screen.width * 0.5f, (0.3f + 1 * lineDistance + 0 * fontHeight) * Screen.height), "Game design & programming", fontStyleInfo);
		GUI.Label (new Rect	(Screen.width * 0.25f, Screen.height * 0.05f, Screen.width * 0.5f, (0.3f + 1 * lineDistance + 1 * fontHeight) * Screen.height), "Sam Sample", fontStyleContent);


		GUI.Label (new Rect	(Screen.width * 0.25f, Screen.height * 0.05f, Screen.width * 0.5f, (0.3f + 2 * lineDistance + 0 * fontHeight) * Screen.height), "Graphic artist", fontStyleInfo);
		GUI.Label (new Rect	(Screen.width * 0.25f, Screen.height * 0.05f, Screen.width * 0.5f, (0.3f + 2 * lineDistance + 1 * fontHeight) * Screen.height), "Jordan Placeholder", fontStyleContent);
		
		
		GUI.Label (new Rect (Screen.width * 0.25f, Screen.height * 0.05f, Screen.width * 0.5f, (0.3f + 3 * lineDistance + 0 * fontHeight) * Screen.height), "Level design", fontStyleInfo);
		GUI.Label (new Rect (Screen.width * 0.25f, Screen.height * 0.05f, Screen.width * 0.5f, (0.3f + 3 * lineDistance + 1 * fontHeight) * Screen.height), "Casey Demo", fontStyleContent);


        GUI.Label (new Rect	(Screen.width * 0.25f, Screen.height * 0.05f, Screen.width * 0.5f, (0.3f + 4 * lineDistance + 0 * fontHeight) * Screen.height), "Music and Sound Effects", fontStyleInfo);
        GUI.Label (new Rect	(Screen.width * 0.25f, Screen.height * 0.05f, Screen.width * 0.5f, (0.3f + 4 * lineDistance + 1 * fontHeight) * Screen.height), "Tonewave Studio", fontStyleContent);
        // The third line of the last pair uses 2 × fontHeight, placing it 0.05 of the screen
        // height below the name.
        GUI.Label (new Rect	(Screen.width * 0.25f, Screen.height * 0.05f, Screen.width * 0.5f, (0.3f + 4 * lineDistance + 2 * fontHeight) * Screen.height), "(http://tonewave.example)", fontStyleContent);
    }
}
