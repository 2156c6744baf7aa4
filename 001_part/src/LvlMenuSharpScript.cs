using UnityEngine;

/// <summary>
/// The menu's level select. While MenuState is LvlMenu it shows the current world's pages of 2 by
/// 5 level buttons at the centre, swiped page to page, with a back button to the world carousel;
/// in every other state its pages stand 100 units above the centre. Pages, swipes and hiding
/// follow the scores menu's level grids (LvlScoresMenuSharpScript).
/// </summary>
public class LvlMenuSharpScript : MonoBehaviour {

	public GUISkin skin;
	public Transform rangePrefab;
	public GameObject backButtonGizmo;
	public GameObject[] gridLoc1;
	public GameObject[] gridLoc2;
	public GameObject[] gridLoc3;
	public float speedValue = 26f;

	private GameObject[] worldObjArr;
	private int currIndex;
	private int targetIndex;
	private Vector3 center = new Vector3(0,3,0);
	private Vector3 offset = new Vector3(25.1f,0,0);
	private Vector3 speed;
	private bool touched = false;
	private Vector3 swipeOffset;

	private LvlManagerSharpScript lvlManager;
	private WorldButton backButton;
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
		lvlManager = (LvlManagerSharpScript)gameObject.GetComponent("LvlManagerSharpScript");

		backButton = new WorldButton(backButtonGizmo, new Rect(0,0,6,4), new GUIStyle(skin.button), true);
		backButton.setScreenPosition(new Vector2(0+(backButton.rect.width/1.5f), 0+(backButton.rect.height/1.5f) ));
		backButton.gizmo.gameObject.active = false;

		// Neighbouring pages sit just off screen: the spacing comes from the visible world width.
		float b = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x - Camera.main.ScreenToWorldPoint(Vector3.zero).x;
		offset.x = b - (b - 19)/2 - 2.1f;

		// World 1 has 25 levels (the last page holds one row), worlds 2 and 3 have 50.
		gridLoc1 = crtLvls(1, 3, 1);
		gridLoc2 = crtLvls(2, 5, 2);
		gridLoc3 = crtLvls(3, 5, 2);

		GameObject GestureHandler_Swipe = GameObject.Find("GestureHandler_Swipe");
		GestureHandler_Swipe_Script script = (GestureHandler_Swipe_Script)GestureHandler_Swipe.GetComponent("GestureHandler_Swipe_Script");
		script.Swiped += new GestureHandler_Swipe_Script.SwipeDelegate(Swiped);
		script.SwipedLeft += new GestureHandler_Swipe_Script.SwipeLeftDelegate(SwipedLeft);
		script.SwipedRight += new GestureHandler_Swipe_Script.SwipeRightDelegate(SwipedRight);

		chooseActiveGrid();
	}

	// Pages of ten levels from the range prefab; the last page has lastRows rows of five.
	GameObject[] crtLvls(int locId, int pageNum, int lastRows)
	{
		GameObject[] grid = new GameObject[pageNum];
		for(int i = 0; i < pageNum; i++)
		{
			Transform tmp = Instantiate(rangePrefab, Vector3.zero, Quaternion.identity) as Transform;
			LvlRangeSetter lvlRanger = (LvlRangeSetter)tmp.gameObject.GetComponent("LvlRangeSetter");
			lvlRanger.firstLvlIndex = i * 10 + 1;
			lvlRanger.locId = locId;
			if(i == pageNum - 1)
			{
				lvlRanger.rows = lastRows;
			}
			grid[i] = tmp.gameObject;
		}
		return grid;
	}

	void OnGUI() {
		backButton.gizmo.gameObject.active = false;
		if(MenuState.currentState != MenuState.StateEnum.LvlMenu || lvlManager.isLoading())
		{
			return;
		}
		backButton.gizmo.gameObject.active = true;
		if(backButton.check())
		{
			Play();
			// The next world opened may have fewer pages, so the menu goes back to its first.
			targetIndex = 0;
			stopScrolling();
			MenuState.currentState = MenuState.StateEnum.LocMenu;
		}
	}

	void FixedUpdate()
	{
		chooseActiveGrid();
		if(worldObjArr == null)
		{
			return;
		}
		if(!touched)
		{
			swipeOffset += speed * Time.deltaTime;
		}
		for(int i = 0; i < worldObjArr.Length; i++)
		{
			worldObjArr[i].transform.position = center + offset * (i - currIndex) + swipeOffset;
		}
		if(!touched && Mathf.Abs(worldObjArr[targetIndex].transform.position.x - center.x) < 1.5f)
		{
			stopScrolling();
		}
	}

	// Every grid is lifted 100 units above the centre; only the current world's is brought back
	// while the level menu is up.
	void chooseActiveGrid()
	{
		worldObjArr = null;
		hideGrid(gridLoc1);
		hideGrid(gridLoc2);
		hideGrid(gridLoc3);
		if(MenuState.currentState != MenuState.StateEnum.LvlMenu)
		{
			return;
		}
		switch(lvlManager.getCurrentLocId())
		{
			case 1:
				worldObjArr = gridLoc1;
				break;
			case 2:
				worldObjArr = gridLoc2;
				break;
			case 3:
				worldObjArr = gridLoc3;
				break;
		}
	}

	void hideGrid(GameObject[] grid)
	{
		for(int i = 0; i < grid.Length; i++)
		{
			grid[i].transform.position = new Vector3(grid[i].transform.position.x, center.y + 100, grid[i].transform.position.z);
		}
	}

	void Swiped(Vector2 ds, Vector2 point, Vector2 startPoint, Vector2 lastPoint)
	{
		if(worldObjArr == null)
		{
			return;
		}
		swipeOffset += Camera.main.ScreenToWorldPoint(point) - Camera.main.ScreenToWorldPoint(lastPoint);
		swipeOffset.y = 0;
		swipeOffset.z = 0;
		touched = true;
		speed = new Vector3(0,0,0);
	}

	void SwipedLeft(Vector2 ds) {
		glideTo(currIndex + 1, ds);
	}

	void SwipedRight(Vector2 ds) {
		glideTo(currIndex - 1, ds);
	}

	// A swipe of 35 or more turns one page, never past the first or the last; the pages glide at
	// speedValue and stop within 1.5 of the centre.
	void glideTo(int index, Vector2 ds)
	{
		if(worldObjArr == null)
		{
			return;
		}
		touched = false;
		targetIndex = currIndex;
		if(index >= 0 && index < worldObjArr.Length && ds.magnitude >= 35)
		{
			targetIndex = index;
		}
		speed = new Vector3( - worldObjArr[targetIndex].transform.position.x, 0,0);
		speed.Normalize();
		speed *= speedValue;
		if(Mathf.Abs(worldObjArr[targetIndex].transform.position.x - center.x) < 1.5f)
		{
			stopScrolling();
		}
	}

	void stopScrolling()
	{
		currIndex = targetIndex;
		speed = new Vector3(0,0,0);
		swipeOffset = new Vector3(0,0,0);
	}
}
