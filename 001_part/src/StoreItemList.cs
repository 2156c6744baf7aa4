/*
 * Shows a three-item store carousel on this object. A static index picks which texture goes on the
 * renderer and which description text is shown. Two world-anchored WorldButtons step the index
 * forward or back, wrapping around. Start picks text skins by screen height, builds centered
 * copies of them, finds the level manager and sound components, sets up the buttons and renders
 * the current item. Each OnGUI pass draws the description, balance and addLine, then handles the
 * arrow buttons unless the short item list is on.
 */
using UnityEngine;

public class StoreItemList : MonoBehaviour
{
	/// <summary>
	/// Static, so every instance shares it. Valid values are 0, 1 and 2, matching the description
	/// switch cases and the first three entries of itemTexArr.
	/// </summary>
	public static int itemIndex;
	/// <summary>
	/// Shown under the description in OnGUI. It is cleared whenever the player switches item, so a
	/// line about one item never stays under another.
	/// </summary>
	public static string addLine = string.Empty;

	/// <summary>
	/// Indexed directly by itemIndex, so it needs at least three textures.
	/// </summary>
	public Texture2D[] itemTexArr;

	public Texture2D nextTex;
	public Texture2D prevTex;

	public GUISkin skin;
	
	/// <summary>
	/// The unsuffixed skins are filled in Start from the Small, Big or IPad3 variants. The Center
	/// ones are built from them with centered labels.
	/// </summary>
	GUISkin screenTextSkin;
	GUISkin screenTextCenterSkin;

	GUISkin screenTextHalfSize;
	GUISkin screenTextHalfSizeCenter;
	
	GUISkin screenTextTiny;
	GUISkin screenTextTinyCenter;

	GUISkin screenTextMiddleSkin;
	GUISkin screenTextMiddleSkinCenter;

	public GUISkin screenTextSkinBig;
	public GUISkin screenTextSkinSmall;
	public GUISkin screenTextSkinIPad3;


	public GUISkin screenTextHalfSizeBig;
	public GUISkin screenTextHalfSizeSmall;
	public GUISkin screenTextHalfSizeIPad3;

	public GUISkin screenTextTinyBig;
	public GUISkin screenTextTinySmall;
	public GUISkin screenTextTinyIPad3;

	public GUISkin screenTextMiddleSkinBig;
	public GUISkin screenTextMiddleSkinSmall;
	public GUISkin screenTextMiddleSkinIPad3;

	/// <summary>
	/// Built in Start from the gizmo objects. OnGUI hides both every frame, and check() shows them
	/// again only when the arrows are processed.
	/// </summary>
	WorldButton itemPrevButton;
	public GameObject itemPrevButtonGizmo;

	WorldButton itemNextButton;
	public GameObject itemNextButtonGizmo;

	string itemDescription = string.Empty;

	SoundBoxSharpScript soundBox;

	// Player sound effect functions /////////////
	private void Play() { Play(0); }
	/// <summary>
	/// Does nothing if no SoundBoxSharpScript sits on this object, so sound is optional.
	/// </summary>
	private void Play(int track) {
		if(soundBox != null) {
			soundBox.Play(track);
		}
	}
	private void Stop() {
		if(soundBox != null) {
			soundBox.Stop();
		}
	}
	// Player sound effect functions /////////////

	void Start()
	{
		#region Screen types depending on 
		// Height bands: below 550 uses the Small skins, 550 to 1499 uses Big, and 1500 or more
		// uses IPad3. For example, a 1536-pixel-high screen gets the IPad3 set.
		int maxHeight = 1500;

		if( Screen.height < 550 ) {
			screenTextSkin = screenTextSkinSmall;
			
			screenTextHalfSize = screenTextHalfSizeSmall;		
			
			screenTextTiny = screenTextTinySmall;
			
			screenTextMiddleSkin = screenTextMiddleSkinSmall;	
		}
		else
			if( Screen.height < maxHeight) {
				screenTextSkin = screenTextSkinBig;
				
				screenTextHalfSize = screenTextHalfSizeBig;		
				
				screenTextTiny = screenTextTinyBig;
				
				screenTextMiddleSkin = screenTextMiddleSkinBig;
			}
		else {
				screenTextSkin = screenTextSkinIPad3;
				
				screenTextHalfSize = screenTextHalfSizeIPad3;		
				
				screenTextTiny = screenTextTinyIPad3;
				
				screenTextMiddleSkin = screenTextMiddleSkinIPad3;
		}
		#endregion

		#region Create style collection

		// Each centered skin copies the label into a new GUIStyle, so changing its alignment
		// leaves the chosen skin untouched. This must come after the band selection, because it
		// reads the skins chosen there.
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

		#endregion


		// Must be found before refreshItemDesc runs below, since that calls
		// lvlManager.isPointsAvaible().
		lvlManager = (LvlManagerSharpScript)gameObject.GetComponent("LvlManagerSharpScript");
		soundBox = (SoundBoxSharpScript)gameObject.GetComponent("SoundBoxSharpScript");
		
		// The size in world units is the gizmo's world-scale width and half its height;
		// WorldButton turns these into pixels. The button starts hidden with empty text.
		itemPrevButton = new WorldButton(itemPrevButtonGizmo, new Rect(0, 0, itemPrevButtonGizmo.transform.lossyScale.x, .5f * itemPrevButtonGizmo.transform.lossyScale.y), new GUIStyle(skin.label), false);
		itemPrevButton.hide(true);
		itemPrevButton.text = string.Empty;
		
		itemNextButton = new WorldButton(itemNextButtonGizmo, new Rect(0, 0, itemNextButtonGizmo.transform.lossyScale.x, .5f * itemNextButtonGizmo.transform.lossyScale.y), new GUIStyle(skin.label), false);
		itemNextButton.hide(true);
		itemNextButton.text = string.Empty;
	
		// With the short list, item 2 is the only one ever shown, because OnGUI returns before the
		// arrow buttons can change the index.
		if( LvlManagerSharpScript.shortItemList )
			itemIndex = 2;
		
		refreshItemTex();
		refreshItemDesc();
	}

	void refreshItemTex()
	{
		renderer.material.mainTexture = itemTexArr[itemIndex];
	}

	void refreshItemDesc()
	{
		// Picks the text variant that quotes a points price next to the money price.
		if( lvlManager.isPointsAvaible() )
			refreshItemDescWithPoints();
		else
			refreshItemDescNoPoints();
	}

	private LvlManagerSharpScript lvlManager;

	void refreshItemDescWithPoints()
	{
		// Each case sets the base price, switches to the higher price when doublePrice is set, and
		// for items 0 and 1 then replaces it with an already-owned message if that PlayerPrefs
		// flag is 1. The owned check runs last, so it overrides both prices.
		switch(itemIndex) 
		{
		case 0:
			itemDescription = ("Open 2nd world \nPrice: 0.99$ / 2 points");

			if(LvlManagerSharpScript.doublePrice)
				itemDescription = ("Open 2nd world \nPrice: 1.99$ / 2 points");

			if(PlayerPrefs.GetInt("world2opened", 0) == 1)
				itemDescription = "World 2 is opened already!";
			break;
		
		case 1:
			itemDescription = ("Remove ads \nPrice : 0.99$ / 2 points");

			if(LvlManagerSharpScript.doublePrice)
				itemDescription = ("Remove ads \nPrice : 1.99$ / 2 points");

			if(PlayerPrefs.GetInt("addisabled", 0) == 1)
				itemDescription = "Ad is removed already!";
			break;

		// Item 2 has no owned check, so its price text is always shown.
		case 2:
			itemDescription = ("Support the developers by paying them 0.99$ or 2 points!");
			
			if(LvlManagerSharpScript.doublePrice)
				itemDescription = ("Support the developers by paying them 1.99$ or 2 points!");
			break;
		}
	}

	/// <summary>
	/// Same rules as refreshItemDescWithPoints, but without the points price.
	/// </summary>
	void refreshItemDescNoPoints()
	{
		switch(itemIndex) 
		{
		case 0:
			itemDescription = ("Open 2nd world \nPrice: 0.99$");
			
			if(LvlManagerSharpScript.doublePrice)
				itemDescription = ("Open 2nd world \nPrice: 1.99$");

			if(PlayerPrefs.GetInt("world2opened", 0) == 1)
				itemDescription = "World 2 is opened already!";
			break;
			
		case 1:
			itemDescription = ("Remove ads \nPrice : 0.99$");

			if(LvlManagerSharpScript.doublePrice)
				itemDescription = ("Remove ads \nPrice : 1.99$");

			if(PlayerPrefs.GetInt("addisabled", 0) == 1)
				itemDescription = "Ad is removed already!";
			break;

		case 2:
			itemDescription = ("Support the developers by paying them 0.99$!");
			
			if(LvlManagerSharpScript.doublePrice)
				itemDescription = ("Support the developers by paying them 1.99$!");
			break;
		}
	}

	void OnGUI()
	{
		// Hiding both buttons first keeps them hidden on short-list frames that return early;
		// check() below shows them again.
		itemPrevButton.hide(true);
		itemNextButton.hide(true);

		// The balance is read from the native binding only on iPhone and Android; on other
		// platforms it shows 0.
		int pointsNum = 0;

		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android )
			pointsNum = AlfaBinding._AlfaGetCoinsNum();

		string msg = string.Empty;

		if( lvlManager.isPointsAvaible() )
			msg = itemDescription + "\nYour balance: " + pointsNum + " points\n" + addLine;
		else
			msg = itemDescription + "\n" + addLine;

		// The label spans the full width, starting at 22% of the screen height and 40% of it tall.
		// For example, on a 1000-pixel-high screen it covers y 220 to 620.
		GUI.Label(new Rect(0, .22f * Screen.height, Screen.width, .4f * Screen.height), msg, screenTextHalfSizeCenter.label);

		if( LvlManagerSharpScript.shortItemList )
			return;


		// Presses are ignored while a purchase is busy, so the shown item stays fixed during it.
		if(itemNextButton.check() && !globalVariablesScript.purchaseBusy) {
			itemIndex++;

			// Wraps forward from 2 to 0: 2 becomes 3, and minus 3 gives 0.
			if(itemIndex > 2)
				itemIndex -= 3;

			refreshItemTex();
			refreshItemDesc();

			addLine = string.Empty;

			Play();
		}

		if(itemPrevButton.check() && !globalVariablesScript.purchaseBusy) {
			itemIndex--;
			// Wraps back from 0 to 2: 0 becomes -1, and plus 3 gives 2.
			if(itemIndex < 0)
				itemIndex += 3;

			refreshItemTex();
			refreshItemDesc();

			addLine = string.Empty;

			Play(0);
		}
	}
}
