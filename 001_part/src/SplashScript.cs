using UnityEngine;

public class SplashScript : MonoBehaviour {
	
	// Use this for initialization
    private float initTime;
    
	/// <summary>
	/// initTime is recorded at Start, so the 3-second delay in Update counts from this moment.
	/// </summary>
	void Start () {
        initTime = Time.time;
        TwitterAndroid.init(LvlManagerSharpScript.twId, LvlManagerSharpScript.twKey);
        FacebookAndroid.init(LvlManagerSharpScript.fbId);
        ACAndroidAPI.init(LvlManagerSharpScript.torlafenAppId, LvlManagerSharpScript.torlafenSecretKey);

        // force disable banners if they are disabled
        if(PlayerPrefs.GetInt("addisabled", 0) == 1) {
            ACAndroidAPI.disableBanner();
        }

        new OpenFeint();
        OpenFeint.Init("Golden Ninja", "YOUR_OPENFEINT_KEY"/*iOS key*/, "YOUR_OPENFEINT_SECRET"/*Android key*/, "YOUR_OPENFEINT_APP_ID", 0);
	}
	
	// Update is called once per frame
	void Update () {
			
	    AdViewer.hideBanner();	
        
        // Time.time counts seconds since startup, so the Menu scene loads once more than 3.0 s
        // have passed since Start.
        if(Time.time - initTime > 3.0f) {
            Application.LoadLevel("Menu");
        }
            
	}
}
