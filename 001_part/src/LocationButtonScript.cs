/*
 * Runs one location tile in the location menu: it shows medal counts, handles taps and opens the
 * location or a store. Start picks text skins by screen height and subscribes Clicked to the
 * scene's shared click handler. It then counts finish, star and time medals over the location's
 * levels through LvlManagerSharpScript and picks the locked or buy texture. OnGUI draws those
 * counts beside three child markers, fading them as the tile moves away from x = 0. Location 0
 * shows the star game record instead. Clicked hit-tests the tile's collider and then opens a
 * store, loads the location-0 scene or switches MenuState to the level menu.
 */
using UnityEngine;

public class LocationButtonScript : MonoBehaviour {
    public int locId = 1;
	public Texture locked;
	public Texture buy;
	public Texture canOpen2ndWorldTex;
	private bool isOpened = false;
	public bool needBuy = false;
	public bool canOpen2ndWorld = false;

	private bool world2isBought = false;

	private LvlManagerSharpScript lvlManager;

	private Transform finishMarker;
	private Transform starMarker;
	private Transform timeMarker;

	/// <summary>
	/// The private skins are chosen in Start from the public Small, Big and IPad3 variants.
	/// </summary>
	private GUISkin screenTextHalfSize = null;
	private GUISkin screenTextHalfSizeCenter = null;
	private GUISkin screenTextSkin = null;
	private GUISkin screenTextCenterSkin = null;

	public GUISkin screenTextSkinBig;
	public GUISkin screenTextSkinSmall;
	public GUISkin screenTextSkinIPad3;
	public GUISkin screenTextHalfSizeBig;
	public GUISkin screenTextHalfSizeSmall;
	public GUISkin screenTextHalfSizeIPad3;
	
	/// <summary>
	/// Filled once in Start, so medals earned later show only after the tile's scene starts again.
	/// </summary>
	private int finishMedalNum = 0;
	private int starMedalNum = 0;
	private int timeMedalNum = 0;
	private int maxLvlId;

	private int starRecord = 0;

	private SoundBoxSharpScript soundBox;

	/// <summary>
	/// These sound helpers do nothing when no SoundBoxSharpScript sits on the same object.
	/// </summary>
	private void Play()
	{
		Play(0);
	}
	private void Play(int track)
	{
		if(soundBox != null)
		{
			soundBox.Play(track);
		}
	}
	private void Stop()
	{		
		if(soundBox != null)
		{
			soundBox.Stop();		
		}
	}

	void Start () {
		soundBox = (SoundBoxSharpScript)gameObject.GetComponent("SoundBoxSharpScript");

		// Heights below 550 get the Small skins, 550 to 1499 the Big ones, and 1500 or more the
		// IPad3 ones; for example, 768 pixels selects Big.
		int maxHeight = 1500;
		if(Screen.height < 550)
		{
			screenTextSkin = screenTextSkinSmall;
			screenTextHalfSize = screenTextHalfSizeSmall;
		}
		else if(Screen.height < maxHeight)
		{
			screenTextSkin = screenTextSkinBig;
			screenTextHalfSize = screenTextHalfSizeBig;
		}
		else
		{
			screenTextSkin = screenTextSkinIPad3;
			screenTextHalfSize = screenTextHalfSizeIPad3;
		}

		screenTextCenterSkin = new GUISkin();
		screenTextCenterSkin.label = new GUIStyle(screenTextSkin.label);
		screenTextCenterSkin.label.alignment = TextAnchor.MiddleCenter;

		screenTextHalfSizeCenter = new GUISkin();
		screenTextHalfSizeCenter.label = new GUIStyle(screenTextHalfSize.label);
		screenTextHalfSizeCenter.label.alignment = TextAnchor.MiddleCenter;

		// GameObject.Find returns null when no object of that name exists, so the GetComponent
		// call then throws.
		GameObject GestureHandler_Click = GameObject.Find("GestureHandler_Click");
		GestureHandler_Click_Script script = (GestureHandler_Click_Script)GestureHandler_Click.GetComponent("GestureHandler_Click_Script");
		// The handler fires for every click in the scene, so Clicked must filter by tile position
		// and bounds itself.
		script.Clicked += new GestureHandler_Click_Script.ClickDelegate(Clicked);
		lvlManager = (LvlManagerSharpScript)gameObject.GetComponent("LvlManagerSharpScript");

        finishMarker = transform.FindChild("FinishMedalInfoMarker");
		starMarker = transform.FindChild("StarMedalInfoMarker");
		timeMarker = transform.FindChild("TimeMedalInfoMarker");


		maxLvlId = lvlManager.getMaxLvlId(locId);

		// Level ids run from 1 to maxLvlId inclusive.
		for(int i=1;i<=maxLvlId;i++)
		{
			if(lvlManager.isFinishMedal(locId,i))
			{
				finishMedalNum++;
			}
			if(lvlManager.isStarMedal(locId,i))
			{
				starMedalNum++;
			}
			if(lvlManager.isTimeMedal(locId,i))
			{
				timeMedalNum++;
			}
		}

		if(PlayerPrefs.GetInt("world2opened",0) == 1) 
		{
			world2isBought = true;
		}

		isOpened = lvlManager.isLocOpened(locId);

		// Either flag marks the tile opened whatever lvlManager reports.
		if(world2isBought || canOpen2ndWorld)
		{
			isOpened = true;
		}

		if(!isOpened)
		{
			renderer.material.mainTexture = locked;
		}

		// Set after the locked texture, so needBuy's texture wins when both apply.
		if(needBuy)
		{
			renderer.material.mainTexture = buy;
		}

		starRecord = lvlManager.getStarGameRecord();
	}

	void OnGUI()
	{
		if(MenuState.currentState != MenuState.StateEnum.LocMenu)
		{
			return;
		}
		if(lvlManager.isLoading())
		{
			return;
		}

		// Location 0 shows only its score, before the opened and needBuy checks.
		if(locId == 0)
		{
			drawStarScores();
			return;
		}

		if(!isOpened)
		{
			return;
		}
		if(needBuy)
		{
			return;
		}
        
		// Dividing by the tile's x scale keeps the markers at the same world size while the
		// carousel scales the tile; it assumes uniform scale.
		Vector3 scale = transform.localScale;
		finishMarker.transform.localScale = new Vector3(1,1,1) / scale.x;
		starMarker.transform.localScale = new Vector3(1,1,1) / scale.x;
		timeMarker.transform.localScale = new Vector3(1,1,1) / scale.x;

		GUIStyle style = new GUIStyle(screenTextHalfSize.label);
		Color color = style.normal.textColor;
		// Alpha factor k = (10 - min(|x|, 10)) / 10: a tile at x = 4 gets 0.6, and one at x = 12
		// gets 0.
		float w = 10.0f;
		float k = Mathf.Abs(transform.position.x);
		if(k > w)
			k = w;
		k = (w - k) / w;
		style.normal.textColor = new Color(color.r,color.g,color.b,color.a * k);

		// WorldToScreenPoint measures y from the bottom while GUI measures from the top, hence
		// Screen.height - point.y.
		Vector3 point = Camera.main.WorldToScreenPoint(finishMarker.transform.position);
        GUI.Label(new Rect(point.x, Screen.height - point.y, 200, Screen.height/18f), finishMedalNum+"/"+maxLvlId, style);
		point = Camera.main.WorldToScreenPoint(starMarker.transform.position);
		GUI.Label(new Rect(point.x, Screen.height - point.y, 200, Screen.height/18f), starMedalNum+"/"+maxLvlId, style);
		point = Camera.main.WorldToScreenPoint(timeMarker.transform.position);
		GUI.Label(new Rect(point.x, Screen.height - point.y, 200, Screen.height/18f), timeMedalNum+"/"+maxLvlId, style);
	}

	void drawStarScores()
	{
		Vector3 scale = transform.localScale;
		finishMarker.transform.localScale = new Vector3(1,1,1) / scale.x;

		GUIStyle style = new GUIStyle(screenTextSkin.label);
		Color color = style.normal.textColor;
		float w = 10.0f;
		float k = Mathf.Abs(transform.position.x);
		if(k > w)
			k = w;
		k = (w - k) / w;
		style.normal.textColor = new Color(color.r,color.g,color.b,color.a * k);

		string text = "Scores: "+starRecord;
		Vector3 point = Camera.main.WorldToScreenPoint(finishMarker.transform.position);
		GUI.Label(new Rect(point.x, Screen.height - point.y, Screen.width, Screen.height/10f), text, style);
	}

	private void Clicked(Vector2 point)
	{
	    // Tiles more than 11 units from x = 0 ignore clicks.
	    if((transform.position.x > 11) || (transform.position.x < -11))
		{
			return;
		}

		// A click is dropped when GestureHandler_Click_Script.lastClickDS exceeds 50.
		if(GestureHandler_Click_Script.lastClickDS > 50)
		{
			return;
		}

		// The screen y is flipped before conversion, and the point is tested at the tile's own z
		// so Contains works in its plane.
		Vector3 clickPoint = Camera.main.ScreenToWorldPoint(new Vector3(point.x, Screen.height - point.y, 0));

		Bounds bounds = collider.bounds;
		if(bounds.Contains(new Vector3(clickPoint.x, clickPoint.y, transform.position.z)))
		{
			Play();
			// The order matters: the buy link comes first, then the world-2 store, then the locked
			// check.
			if(needBuy)
			{
				Application.OpenURL(LvlManagerSharpScript.fullAppUrl);
				return;
			}
			// The store scene depends on platform; on other platforms or Android store codes
			// nothing loads, but the location id is still stored and the method returns.
			if(canOpen2ndWorld && !world2isBought)
			{
				lvlManager.setCurrentLocId(locId);
				if(Application.platform == RuntimePlatform.IPhonePlayer)
				{
					Application.LoadLevel("store"); //mac store
				}
				if(Application.platform == RuntimePlatform.Android)
				{
					if(LvlManagerSharpScript.android_store_code == 1)
					{
						Application.LoadLevel("store_amazone"); //amazone store
					}
					if(LvlManagerSharpScript.android_store_code == 2)
					{
						Application.LoadLevel("store_googleplay"); //google store
					}
				}
				
				return;
			}
			if(!isOpened)
			{
				return;
			}
			lvlManager.setCurrentLocId(locId);
			// Location 0 loads its scene directly with the loading flag set, and other locations
			// only switch the menu state.
			if(locId == 0) //coin play
			{
				lvlManager.setMenuLoadingStatus(true);
				InEndlessGameMenuScript.started = false;
				Application.LoadLevel(lvlManager.getLvlName(locId));
			}
			else
			{
				MenuState.currentState = MenuState.StateEnum.LvlMenu;
			}
		}
	}
}
