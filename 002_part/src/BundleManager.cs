/*
 * Downloads a texture asset bundle through a singleton component that persists across scene loads,
 * and reports when it is ready. InitBundles runs the download coroutine, which fills the shared
 * download and TexBundle fields and writes err on any failure. Only when err is still empty
 * afterwards does it record the cache flag and set bundlesAreReady.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BundleManager : MonoBehaviour {
	
	/// <summary>
	/// Appended to the PlayerPrefs key, so each value of this field gets its own cache flag, for
	/// example "BundleCached18".
	/// </summary>
	int bundleVersion = 18;
	
	[System.NonSerialized]
	public static BundleManager singleton;
	/// <summary>
	/// Empty means no failure so far; the download steps set it to a message, and InitBundles
	/// clears it before starting.
	/// </summary>
	public string err = "";
	public AssetBundle TexBundle;
	public WWW download; 
	
	public bool showGameMenuState = false;
	public bool bundlesAreReady = false;
	public Texture2D a1;
	public Texture2D a2;
	
	/// <summary>
	/// The first instance survives scene loads; any later copy destroys its own game object at
	/// once.
	/// </summary>
	public virtual void Awake(){
		if(singleton != null){
			DestroyImmediate(gameObject);
		}else{
			DontDestroyOnLoad(gameObject);
			singleton = (BundleManager) gameObject.GetComponent("BundleManager");
		}
	}
	
	public virtual bool showGameMenu(){
		return showGameMenuState;
	}
	
	public virtual bool ready(){
		return bundlesAreReady;
	}
	
	public virtual IEnumerator InitBundles(){
		err = "";
		yield return StartCoroutine( StartDownload());
		// A failed download stops here, so bundlesAreReady stays false and the cache flag is not
		// written.
		if(err != null && err != ""){
			yield break;
		}
		if(!bundleCached()) CacheTexBundle();
		bundlesAreReady = true;
	}
	
	public virtual IEnumerator StartDownload(){
		yield return StartCoroutine( DownloadTexBundle());	
	}
	
	/// <summary>
	/// Disposes the request and drops the reference, so later code sees download as null.
	/// </summary>
	public virtual void stopDownload(){
		if(download != null) {
			download.Dispose();
			download = null;
		}
	}	
	
	
		
	public virtual IEnumerator DownloadTexBundle(){
		
        string url = "";
		download = new WWW(url);
		yield return download;
	
		if(download == null){
			err = "Server error. Sorry.";
			yield break;
		}
		if(download.error != null){
			err = "Server error. Sorry.";
			yield break;
		}
		
		ParseTexBundle();
	}
	
	
	/// <summary>
	/// Needs a finished download; TexBundle keeps whatever was returned even when err is set for a
	/// null bundle or null mainAsset.
	/// </summary>
	public virtual void ParseTexBundle(){
		
		TexBundle = download.assetBundle;
		
		if(TexBundle == null)
			err = "Server error. Sorry.";
		else if((TexBundle.mainAsset == null))
			err = "Server error. Sorry.";
		
		
	}
	
	public virtual void CacheTexBundle(){
		if(bundleCached()){return;}
		
		setBundleCached(true);
	}
	
	
	/// <summary>
	/// Takes dataPath, drops its last five characters, then cuts at the last slash and adds
	/// "/Documents". For example, "/a/Game.app/Data" becomes "/a/Game.app", then "/a/Documents".
	/// </summary>
	public virtual string GetiPhoneDocumentsPath(){ 
		string parentfolderpath = Application.dataPath.Substring(0,Application.dataPath.Length-5);
		parentfolderpath = parentfolderpath.Substring(0,parentfolderpath.LastIndexOf("/"));
		return parentfolderpath + "/Documents";		
    } 
	
	public virtual string GetWinDocumentsPath(){
		return Application.dataPath;
	}
	
	public virtual bool bundleCached(){
		return false;
	}
	public virtual void setBundleCached(bool val){
		if(val)
			PlayerPrefs.SetInt("BundleCached"+bundleVersion, 1);
		else
			PlayerPrefs.SetInt("BundleCached"+bundleVersion, 0);
	}
	
	
	public virtual void Main(){}
}
