/*
 * Persists across scene loads and, in Awake, picks one of three skin sets by screen height. It
 * publishes the chosen skins and MiddleCenter copies of their labels in static fields for other
 * scripts. Those statics are null until this Awake runs and are assigned only in Awake.
 */
using UnityEngine;

public class FontsCollection : MonoBehaviour {

    public GUISkin screenTextSkinBig;
    public GUISkin screenTextSkinSmall;
	public GUISkin screenTextSkinIPad3;
    
	public GUISkin screenTextHalfSizeBig;
    public GUISkin screenTextHalfSizeSmall;
	public GUISkin screenTextHalfSizeIPad3;
    
	public GUISkin screenTextMiddleSkinBig;
    public GUISkin screenTextMiddleSkinSmall;
	public GUISkin screenTextMiddleSkinIPad3;

    public static GUISkin screenTextSkin;
    public static GUISkin screenTextCenterSkin;

    public static GUISkin screenTextHalfSize;
    public static GUISkin screenTextHalfSizeCenter;

    public static GUISkin screenTextMiddleSkin;
    public static GUISkin screenTextMiddleSkinCenter;

	void Awake ()
	{
	    DontDestroyOnLoad(gameObject);

		// Heights under 550 use the Small skins, 550–1499 use Big and 1500 or more use IPad3; for
		// example, 768 selects Big.
		int minHeight = 550;
		int maxHeight = 1500;
        if (Screen.height < minHeight)
        {
            screenTextSkin = screenTextSkinSmall;

            screenTextHalfSize = screenTextHalfSizeSmall;

            screenTextMiddleSkin = screenTextMiddleSkinSmall;
        }
		else if (Screen.height < maxHeight)
        {
            screenTextSkin = screenTextSkinBig;

            screenTextHalfSize = screenTextHalfSizeBig;

            screenTextMiddleSkin = screenTextMiddleSkinBig;
        }
		else
        {
			screenTextSkin = screenTextSkinIPad3;
	        
			screenTextHalfSize = screenTextHalfSizeIPad3;
	
			screenTextMiddleSkin = screenTextMiddleSkinIPad3;
        }



        // Only the label style is copied into each new skin, so centring it leaves the chosen
        // skins unchanged.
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
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
