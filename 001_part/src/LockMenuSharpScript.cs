/*
 * Runs the location menu as a horizontal carousel of the tiles in worldObjArr. Swipe events from
 * the scene's swipe handler update swipeOffset, speed and targetIndex. FixedUpdate calls
 * drawLocMenu, which moves the tiles toward the target and lays them out through setLoc.
 * stopScrolling then commits the target as currIndex. OnGUI drives the back button and a loading
 * label, and outside LocMenu the tiles are lifted 100 units up.
 */
using UnityEngine;

public class LockMenuSharpScript : MonoBehaviour {
	/// <summary>
	/// center is the carousel's focus point, and offset.x = 20 is the spacing between neighbouring
	/// tiles.
	/// </summary>
	Vector3 center = new Vector3(0,2,0);
	Vector3 offset = new Vector3(20,0,0);
	Vector3 speed;

	bool touched = false;

	Vector3 swipeOffset;

	public GUISkin skin;
	private GUISkin screenTextSkin = null;
	private GUISkin screenTextCenterSkin = null;
	public GUISkin screenTextSkinBig;
	public GUISkin screenTextSkinSmall;

	public GameObject[] worldObjArr;

	public GameObject backButtonGizmo;
	public GameObject BG;

	private float activeScale = 16.0f;
	private float backScale = 12.0f;
	/// <summary>
	/// A tile's scale is 16 plus up to 4 as it nears the center; indices 0 and 4 get 2 more.
	/// </summary>
	private float defaultScale = 16.0f;
	private float addScale = 4.0f;
	private float zeroAddScale = 2.0f;

	private WorldButton backButton;

	/// <summary>
	/// currIndex is the tile laid out at center and targetIndex is the tile being snapped to;
	/// setLoc updates centerIndex.
	/// </summary>
	private int currIndex = 1;
	private int targetIndex = 1;
	private int centerIndex = 1;

	/// <summary>
	/// The snap speed is in world units per second.
	/// </summary>
	private float speedValue = 95;

	private LvlManagerSharpScript lvlManager;
	
	private SoundBoxSharpScript soundBox;
	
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

		if(Screen.height < 600)
		{
			screenTextSkin = screenTextSkinSmall;
		}
		else
		{
			screenTextSkin = screenTextSkinBig;
		}

		screenTextCenterSkin = new GUISkin();
		screenTextCenterSkin.label = new GUIStyle(screenTextSkin.label);
		screenTextCenterSkin.label.alignment = TextAnchor.MiddleCenter;

		GameObject GestureHandler_Swipe = GameObject.Find("GestureHandler_Swipe");
		GestureHandler_Swipe_Script script = (GestureHandler_Swipe_Script)GestureHandler_Swipe.GetComponent("GestureHandler_Swipe_Script");
		script.Swiped += new GestureHandler_Swipe_Script.SwipeDelegate(Swiped);
		script.SwipedLeft += new GestureHandler_Swipe_Script.SwipeLeftDelegate(SwipedLeft);
		script.SwipedRight += new GestureHandler_Swipe_Script.SwipeRightDelegate(SwipedRight);
		script.NoSwiped += new GestureHandler_Swipe_Script.NoSwipeDelegate(NoSwiped);

		backButton = new WorldButton(backButtonGizmo, new Rect(0,0,6,4), new GUIStyle(skin.button), true);
		backButton.setScreenPosition(new Vector2(0+(backButton.rect.width/1.5f), 0+(backButton.rect.height/1.5f) ));
		backButton.hide(true);

		lvlManager = (LvlManagerSharpScript)gameObject.GetComponent("LvlManagerSharpScript");

		// The saved location id picks the starting tile, so array order must match location ids;
		// any id other than 0, 2 or 3 keeps index 1.
		int locId = lvlManager.getCurrentLocId();
		if(locId == 0) //coin play
		{
			currIndex = 0;
			targetIndex = 0;
			centerIndex = 0;
		}

		if(locId == 2)
		{
			currIndex = 2;
			targetIndex = 2;
			centerIndex = 2;
		}

		if(locId == 3)
		{
			currIndex = 3;
			targetIndex = 3;
			centerIndex = 3;
		}

		backButton.gizmo.gameObject.active = false;
		BG.active = false;
		hideMenu();
	}
	
	void OnGUI() {
		// The back button is hidden and BG turned off on every GUI pass, and only the LocMenu path
		// shows them again.
		backButton.hide(true);
		BG.active = false;
		if(MenuState.currentState != MenuState.StateEnum.LocMenu)
		{
			return;
		}
		if(lvlManager.isLoading())
		{
			BG.active = true;
			GUI.Label(new Rect(0.25f * Screen.width, 0.25f * Screen.height, 0.5f * Screen.width, 0.5f * Screen.height), "Loading...", screenTextCenterSkin.label);
			return;
		}
		backButton.gizmo.gameObject.active = true;
		// When check() returns true, the menu returns to MainMenu.
		if(backButton.check())
		{
			Play();
			MenuState.currentState = MenuState.StateEnum.MainMenu;
		}
	}

	void FixedUpdate()
	{
		if(MenuState.currentState != MenuState.StateEnum.LocMenu)
		{
			hideMenu();
			return;
		}
		drawLocMenu();
	}

	void hideMenu()
	{
		for (int i = 0; i < worldObjArr.Length; i++) {
			// Only y changes, so x positions and the scroll state survive while the menu is
			// hidden.
			worldObjArr [i].transform.position = new Vector3 (worldObjArr [i].transform.position.x, center.y + 100, worldObjArr [i].transform.position.z);
		}
	}
	
	void Swiped(Vector2 ds, Vector2 point, Vector2 startPoint, Vector2 lastPoint)
	{
		// The world-space drag of this move is added and everything but x is cleared; touched
		// stops automatic scrolling until a swipe ends.
		swipeOffset += Camera.main.ScreenToWorldPoint(point) - Camera.main.ScreenToWorldPoint(lastPoint);
		swipeOffset.y = 0;
		swipeOffset.z = 0;
		touched = true;
		speed = new Vector3(0,0,0);
	}
	
	/// <summary>
	/// Snaps back to the current tile at speedValue toward x = 0; for example, a target at x = 8
	/// gives speed (-95, 0, 0).
	/// </summary>
	void NoSwiped()
	{
		touched = false;
		targetIndex = currIndex;
		speed = new Vector3( - worldObjArr[targetIndex].transform.position.x, 0,0);
		speed.Normalize();
		speed *= speedValue;
		// A tile already within 1.5 units is committed at once.
		if(Mathf.Abs(worldObjArr[targetIndex].transform.position.x - center.x) < 1.5f)
		{
			stopScrolling();
		}
	}
	
	void SwipedLeft(Vector2 ds) {
		touched = false;
		targetIndex = currIndex;
		// Advances only when not on the last tile, so the modulo never wraps; with 5 tiles, index
		// 4 stays 4.
		if(currIndex != worldObjArr.Length - 1)
		{
			targetIndex = (currIndex + 1) % worldObjArr.Length;
		}
		// Swipes shorter than 35 cancel the move and snap back.
		if(ds.magnitude < 35)
		{
			targetIndex = currIndex;
		}
		speed = new Vector3( - worldObjArr[targetIndex].transform.position.x, 0,0);
		speed.Normalize();
		speed *= speedValue;
		if(Mathf.Abs(worldObjArr[targetIndex].transform.position.x - center.x) < 1.5f)
		{
			stopScrolling();
		}
	}
	
	void SwipedRight(Vector2 ds) {
		touched = false;
		targetIndex = currIndex;
		// Mirrors SwipedLeft: it steps back unless already on index 0.
		if(currIndex != 0)
		{
			targetIndex = (currIndex - 1 + worldObjArr.Length) % worldObjArr.Length;
		}
		if(ds.magnitude < 35)
		{
			targetIndex = currIndex;
		}
		speed = new Vector3( - worldObjArr[targetIndex].transform.position.x, 0,0);
		speed.Normalize();
		speed *= speedValue;
		if(Mathf.Abs(worldObjArr[targetIndex].transform.position.x - center.x) < 1.5f)
		{
			stopScrolling();
		}
	}

	public void drawLoading()
	{
		
	}
	
	public void drawLocMenu()
	{
		// While not touched, speed is integrated into swipeOffset, so the layout slides toward the
		// target.
		if(!touched)
		{
			swipeOffset += speed * Time.deltaTime;
		}
		setLoc(currIndex);
		if(!touched)
		{
			// Within 3.5 units the move is committed and the layout jumps the remaining distance.
			if(Mathf.Abs(worldObjArr[targetIndex].transform.position.x - center.x) < 3.5f)
			{
				stopScrolling();	
			}
		}
		// An offset beyond 50, two and a half tile spacings, resets the scroll.
		if(Mathf.Abs(swipeOffset.x) > 50)
		{
			stopScrolling();
		}
	}

	/// <summary>
	/// The tile at currIndex sits at center with zero offset, so committing targetIndex and
	/// clearing both values puts the target at center.
	/// </summary>
	void stopScrolling()
	{
		currIndex = targetIndex;
		speed = new Vector3(0,0,0);
		swipeOffset = new Vector3(0,0,0);
	}
	
	/// <summary>
	/// Tile i lands at center + offset * (i - index) + swipeOffset; with 5 tiles and index 2, tiles
	/// 0 to 4 sit at x = -40, -20, 0, 20, 40.
	/// </summary>
	public void setLoc(int index)
	{
		int size = worldObjArr.Length;
		Vector3 startPos = center - 1 * offset;
		for(var n = -index; n < size - index;n++)
		{
			var i = (n + index + size) % size;
			worldObjArr[i].transform.position = startPos + offset * (n + 1) + swipeOffset;
			// k is twice the distance from center, and ds = (20 - k) / 20 is clamped at 0: a tile
			// at center scales to 20, one 5 away to 18, and one 10 or more away to 16. centerIndex
			// becomes any tile within 5 units.
			var k = 2*Mathf.Abs(worldObjArr[i].transform.position.x - center.x);
			var ds = ((offset.x - k) / offset.x);
			if(ds < 0)
				ds = 0;
			if(k<offset.x/2)
			{
				centerIndex = i;
			}
			if(i != 0 && i != 4)
			{
				var scale = defaultScale + addScale * ds;
				worldObjArr[i].transform.localScale = new Vector3(1,1,1)*scale;
			}
			else
			{
				var scale = defaultScale + zeroAddScale + addScale * ds;
				worldObjArr[i].transform.localScale = new Vector3(1,1,1)*scale;
			}
		}
	}
}
