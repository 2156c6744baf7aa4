/*
 * Drives a swipeable level-scores menu. On start it builds one row of score pages for each of
 * three worlds. Each physics tick it hides all rows, shows the row of the world the level manager
 * reports as current, and lays its pages out side by side around a centre point. Swipe events from
 * a gesture handler found by name move the row with the finger, then pick a neighbouring page and
 * set a speed that carries it back to the centre, where stopScrolling snaps it in place. OnGUI
 * only acts while the shared menu state is the level menu, showing a loading label or a back
 * button that returns to the main menu.
 */
using UnityEngine;

public class LvlScoresMenuSharpScript : MonoBehaviour {

    private const int firstItemIndex = 0;
    public GUISkin skin;
    private GUISkin screenTextSkin;
    private GUISkin screenTextCenterSkin;
    public GUISkin screenTextSkinBig;
    public GUISkin screenTextSkinSmall;
    public GameObject[] worldObjArr;
    public GameObject[] gridLoc1;
    public GameObject[] gridLoc2;
    public GameObject[] gridLoc3;
    public Transform rangePrefab;
    public GameObject backButtonGizmo;
    /// <summary>
    /// Page resting at the centre; setList lays every other page out relative to it.
    /// </summary>
    private int currIndex;
    /// <summary>
    /// Page that a released swipe is heading to; it becomes currIndex when stopScrolling runs.
    /// </summary>
    private int targetIndex;
    private int centerIndex;
    /// <summary>
    /// Centre of the row; its x of 0 is what lets SwipedLeft and SwipedRight use a page's negated x
    /// as the direction to the centre.
    /// </summary>
    private Vector3 center = new Vector3(0,3,0);
    /// <summary>
    /// Spacing between neighbouring pages; only x is non-zero, and crtLvlGrid replaces it with a
    /// width fitted to the screen.
    /// </summary>
    private Vector3 offset = new Vector3(25.1f,0,0);
    private Vector3 speed;    
    /// <summary>
    /// True while a finger drag is in progress; drawLocMenu then lets the drag alone move the row.
    /// </summary>
    private bool touched=false;
    /// <summary>
    /// Total shift of the row from its rest layout, in world units, kept on x only.
    /// </summary>
    private Vector3 swipeOffset;

    private LvlManagerSharpScript lvlManager;
    public GUIStyle style;
    private WorldButton backButton;
    SoundBoxSharpScript soundBox;

    //Prosta funkcja odpowiedzialna za odtwarzanie domyślnej ścieżki dźwiękowej
    private void Play()
    {
        Play(0);
    }

    //Parametryzowana funkcja odtwarzająca ścieżkę dźwiękową o podanym indeksie
    private void Play(int track)
    {
        if (soundBox != null)
        {
            soundBox.Play(track);
        }
    }

    //Prosta funkcja zatrzymująca odtwarzanie muzyki
    private void Stop()
    {
        if (soundBox != null)
        {
            soundBox.Stop();
        }
    }

	// Use this for initialization
	void Start () {		
		
        soundBox = (SoundBoxSharpScript)gameObject.GetComponent("SoundBoxSharpScript");
        
        //Rozmiar czcionki GUI ustalany jest na podstawie rozdzielczości ekranu
        if (Screen.height < 600)                  
        {
            screenTextSkin = screenTextSkinSmall;
        }
        else
        {
            screenTextSkin = screenTextSkinBig;

        }
        // A new skin that copies only the label style, so centring its text leaves the selected
        // skin's label alignment unchanged.
        screenTextCenterSkin = new GUISkin();
        screenTextCenterSkin.label = new GUIStyle(screenTextSkin.label);
        screenTextCenterSkin.label.alignment = TextAnchor.MiddleCenter;

        backButton = new WorldButton(
                backButtonGizmo,
                new Rect(0, 0, 6, 4),
                new GUIStyle(skin.button),
                true
                );

        backButton.setScreenPosition(new Vector2(0 + backButton.rect.width / 1.5f, 0 + backButton.rect.height / 1.5f));
        backButton.gizmo.gameObject.active = false;

        crtLvlGrid();
        backButton.gizmo.gameObject.active = false;

        chooseActiveGrid();
	}

    private float activeScale = 16f;
    private float backScale = 12f;
    private float defaultScale = 12f;
    private float addScale = 4f;
    public float speedValue = 26f;
    
    //Funkcja odpowiadająca za wygenerowanie obiektów klasy LvlScoresRangeSetter odpowiedzialnych za utworzenie wszystkich siatek poziomów
    //(wszystkie 3 światy). Obiekty przechowywane są w tablicy. Wartości poniżej odpowiedzialne są za wyliczenie wewnątrz-siatkowych
    //margin. Zapewniają one marginesy na obu stronach, dzięki czemu gracz może bez względu na swoją rozdzielczość zawsze ujrzeć wszystkie
    //siatki.
    private void crtLvlGrid()
    {
        float a = 19;
        // Visible width in world units, measured between the left and right screen edges.
        float b = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x - Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0)).x;
        float c = b - a;
        // This works out to (b + a) / 2 - 2.1; for a 30-unit view c is 11 and offset.x is 30 - 5.5
        // - 2.1 = 22.4.
        offset.x = b - c/2 - 2.1f;
        GameObject gestObj = GameObject.Find("GestureHandler_Swipe");
        GestureHandler_Swipe_Script gestureHandlerScript = (GestureHandler_Swipe_Script)gestObj.GetComponent("GestureHandler_Swipe_Script");

        lvlManager = (LvlManagerSharpScript)gameObject.GetComponent("LvlManagerSharpScript");
        // Each page records the current location id when it is built, so the id is switched to 1,
        // 2 and 3 in turn and then put back to what it was.
        int prevLocId = lvlManager.getCurrentLocId();

        lvlManager.setCurrentLocId(1);
        crt25Lvls();
        // The create methods overwrite worldObjArr, so each grid keeps its own reference before
        // the next call replaces it.
        gridLoc1 = worldObjArr;

        lvlManager.setCurrentLocId(2);
        crt50Lvls();
        gridLoc2 = worldObjArr;

        lvlManager.setCurrentLocId(3);
        crt50Lvls();
        gridLoc3 = worldObjArr;

        lvlManager.setCurrentLocId(prevLocId);

        // Handlers are attached once all three grids exist; they act on whichever grid worldObjArr
        // holds when the event fires.
        gestureHandlerScript.Swiped += Swiped;
        gestureHandlerScript.SwipedLeft += SwipedLeft;
        gestureHandlerScript.SwipedRight += SwipedRight;
    }

    //Funkcja odpowiedzialna za usuniecie siatki obiektów
    private void delLvlGrid()
    {
        // Destroys only the pages of the grid worldObjArr points at, then clears that reference;
        // the gridLoc arrays keep theirs.
        for (int i = 0; i < worldObjArr.Length; i++)
        {
            Destroy(worldObjArr[i]);
        }
        worldObjArr = null;
    }

    //Funkcja odpowiedzialna za wyświetlanie przycisków i tekstów (Nie ma ona bezpośredniego wpływu na wyświetlanie samych siatek poziomów)
    private void OnGUI()
    {
        // The back button is hidden at the start of every GUI call and shown again only when it is
        // drawn, so it stays hidden in other states and while loading.
        backButton.gizmo.gameObject.active = false;
        

        if (ScoresMenuState.currentState != ScoresMenuState.StateEnum.LvlMenu) return;

        if (lvlManager.isLoading())
        {
            GUI.Label(new Rect(0.25f*Screen.width, 0.25f*Screen.height, 0.5f*Screen.width, 0.5f*Screen.height),
                "Loading...", screenTextCenterSkin.label);
        }
        else
        {
            backButton.gizmo.gameObject.active = true;
            if (backButton.check())
            {
                Play();
                // The next world opened may have fewer pages, so the grid goes back to its first.
                targetIndex = 0;
                // Clearing speed and swipeOffset here also stops any glide that was still running.
                stopScrolling();
                ScoresMenuState.currentState = ScoresMenuState.StateEnum.MainMenu;
            }
        }
    }

    //Funkcja uaktualniajaca położenie siatek poziomów z uwzględnieniem animacji
    void FixedUpdate()
    {
        // worldObjArr is chosen again every tick, so outside the level menu it stays null and the
        // check below skips all movement.
        chooseActiveGrid();
        if (!isGridAvaible()) return;
            drawLocMenu();
    }

    //Funkcja ustawiajaca odpowiednie parametry w odpowiedzi na zdarzenie przesunięcia palcem
    private void Swiped(Vector2 ds, Vector2 point, Vector2 startPoint, Vector2 lastPoint)
    {
        if (!isGridAvaible()) return;
        // Drag since the last event, converted to world units, so the row moves with the finger; y
        // and z are cleared to keep the row on its line.
        swipeOffset += Camera.main.ScreenToWorldPoint(point) - Camera.main.ScreenToWorldPoint(lastPoint);
        swipeOffset.y = 0;
        swipeOffset.z = 0;
        touched = true;
        // Any glide in progress stops while the finger is down.
        speed = new Vector3(0, 0, 0);
    }

    //Funkcja ustawiajaca odpowiednie parametry w odpowiedzi na zdarzenie przesunięcia palca w lewo
    private void SwipedLeft(Vector2 ds)
    {
        if (!isGridAvaible()) return;
        touched = false;
        targetIndex = currIndex;

        // The last page does not wrap round to the first; under this guard the modulo never
        // changes the result.
        if (currIndex != (worldObjArr.Length-1))
        {

            //jezeli nie aktualnie nie mamy najackszego obiektu to przesuwamy sie dalej
            targetIndex = (currIndex + 1) % worldObjArr.Length;
        }

        // Swipes shorter than 35 keep the current page, so the row glides back to where it was.
        if (ds.magnitude < 35)
        {
            targetIndex = currIndex;
        }

        // The negated x of the target page points toward the centre at x 0; a page at x 8 gives
        // speed (-26, 0, 0) with the default speedValue, and a page at exactly x 0 gives zero
        // speed.
        speed = new Vector3(-worldObjArr[targetIndex].transform.position.x, 0, 0);
        speed.Normalize();
        speed *= speedValue;

        // A target already within 1.5 of the centre is snapped at once rather than waiting for
        // drawLocMenu.
        if (Mathf.Abs(worldObjArr[targetIndex].transform.position.x - center.x) < 1.5f) stopScrolling();
    }

    //Funkcja ustawiajaca odpowiednie parametry w odpowiedzi na zdarzenie przesunięcia palca w prawo
    private void SwipedRight(Vector2 ds)
    {
        if (!isGridAvaible()) return;
        touched = false;
        targetIndex = currIndex;

        // The first page does not wrap round to the last.
        if (currIndex != 0)
        {

            //jezeli nie aktualnie nie mamy najackszego obiektu to przesuwamy sie dalej
            targetIndex = (currIndex - 1 + worldObjArr.Length) % worldObjArr.Length;
        }

        if (ds.magnitude < 35)
        {
            targetIndex = currIndex;
        }

        // Same speed rule as SwipedLeft; a page at x -8 gives (26, 0, 0).
        speed = new Vector3(-worldObjArr[targetIndex].transform.position.x, 0, 0);
        speed.Normalize();
        speed *= speedValue;

        if (Mathf.Abs(worldObjArr[targetIndex].transform.position.x - center.x) < 1.5f) stopScrolling();
    }

    public void drawLoading()
    {
    }

    //Funkcja odpowiedzialna za wywolywanie animacji ruchu siatki
    public void drawLocMenu()
    {
            if (!touched)
            {
                // Inside FixedUpdate, Time.deltaTime returns the fixed step, so the glide moves
                // speedValue units per second.
                swipeOffset += speed * Time.deltaTime;
            }
            // Layout stays relative to currIndex; during a glide only swipeOffset changes until
            // stopScrolling moves currIndex.
            setList(currIndex);
            if (!touched)
            {
                // The snap window is 3 units wide, so a glide step shorter than that cannot pass
                // over it.
                if (Mathf.Abs(worldObjArr[targetIndex].transform.position.x - center.x) < 1.5f) stopScrolling();
            }
    }



    private void stopScrolling()
    {
        
        // Committing the target and clearing swipeOffset makes the next setList put the target
        // page exactly at the centre.
        currIndex = targetIndex;
        speed = new Vector3(0, 0, 0);
        swipeOffset = new Vector3(0, 0, 0);
    }

    //Funkcja odpowiadająca za ustawienia pozycji wszystkich obiektów na siatce wokół obiektu o indeksie index
    public void setList(int index)
    {
        int n = worldObjArr.Length;
        // Page k lands at center + (k - index) * offset + swipeOffset; with index 1 and offset.x
        // 22.4, pages 0, 1 and 2 sit at x -22.4, 0 and 22.4 before the swipe shift.
        Vector3 firstObj = center - index * offset;

        for(int i = -index; i < n - index;i++)
        {
            
            // i + index runs from 0 to n - 1, so offInd is simply the page number and never wraps.
            int offInd = (i + index + n) % n;
            worldObjArr[offInd].transform.position = firstObj + offset * (i + index) + swipeOffset;

            float dist = Mathf.Abs(worldObjArr[offInd].transform.position.x - center.x);

            float factor = (offset.x - dist)/offset.x;

   

            // centerIndex records the page lying within half a page spacing of the centre.
            if (dist < offset.x / 2)
            {

                centerIndex = offInd;
            }
        }
    }


    private void hideGrid(GameObject[] grid)
    {
        for (int i = 0; i < grid.Length; i++)
        {
            // Hiding lifts pages 100 units above the row's y, keeping x and z so the layout is
            // unchanged when they are shown again.
            grid[i].transform.position=new Vector3(grid[i].transform.position.x, center.y+100,
                                                  grid[i].transform.position.z);
        }        
    }

    private void unhideGrid(GameObject[] grid)
    {
        for (int i = 0; i < grid.Length; i++)
        {
            grid[i].transform.position = new Vector3(grid[i].transform.position.x, center.y,
                                                  grid[i].transform.position.z);
        }        
    }

    //Funkcja odpowiadająca za wylączenie nieaktywnych (dostępnych) sitaek poziomów
    private void chooseActiveGrid()
    {
        // All three grids are hidden before one is chosen, so a location id other than 1 to 3, or
        // a state other than the level menu, leaves none shown and worldObjArr null.
        worldObjArr = null;
        hideGrid(gridLoc1);
        hideGrid(gridLoc2);
        hideGrid(gridLoc3);
        if (ScoresMenuState.currentState != ScoresMenuState.StateEnum.LvlMenu) return;
        switch (lvlManager.getCurrentLocId()) { 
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
        if (worldObjArr != null) unhideGrid(worldObjArr);
    }

    private bool isGridAvaible()
    {
        if (worldObjArr == null) return false;
        if (worldObjArr.Length == 0) return false;
        return true;
    }

    private void crt50Lvls()
    {
        // Five pages of two rows of five cover levels 1 to 50, with firstLvlIndex 1, 11, 21, 31
        // and 41.
        worldObjArr = new GameObject[5];
        for(int i=0;i<worldObjArr.Length;i++){
           Transform tmp =  Instantiate(rangePrefab, Vector3.zero, Quaternion.identity) as Transform;
           LvlScoresRangeSetter lvlRanger = (LvlScoresRangeSetter)tmp.gameObject.GetComponent("LvlScoresRangeSetter");
            // Fields set here take effect because the range setter builds its buttons in its own
            // Start, which Unity runs later.
            lvlRanger.firstLvlIndex = i * 10 + 1;

            lvlRanger.locId = lvlManager.getCurrentLocId();
           worldObjArr[i] = tmp.gameObject;
            
        }
    }

    private void crt25Lvls()
    {
        // Three pages covering levels 1 to 10, 11 to 20, and a single-row page for 21 to 25.
        worldObjArr = new GameObject[3];
        

        Transform tmp = Instantiate(rangePrefab, Vector3.zero, Quaternion.identity) as Transform;
        LvlScoresRangeSetter lvlRanger = (LvlScoresRangeSetter)tmp.gameObject.GetComponent("LvlScoresRangeSetter");
        lvlRanger.firstLvlIndex = 1;
        lvlRanger.locId = lvlManager.getCurrentLocId();
        worldObjArr[0] = tmp.gameObject;

        tmp = Instantiate(rangePrefab, Vector3.zero, Quaternion.identity) as Transform;
        lvlRanger = (LvlScoresRangeSetter)tmp.gameObject.GetComponent("LvlScoresRangeSetter");
        lvlRanger.firstLvlIndex = 11;
        lvlRanger.locId = lvlManager.getCurrentLocId();
        worldObjArr[1] = tmp.gameObject;

        tmp = Instantiate(rangePrefab, Vector3.zero, Quaternion.identity) as Transform;
        lvlRanger = (LvlScoresRangeSetter)tmp.gameObject.GetComponent("LvlScoresRangeSetter");
        lvlRanger.firstLvlIndex = 21;
        // One row of five keeps this world at 25 levels.
        lvlRanger.rows = 1;
        lvlRanger.locId = lvlManager.getCurrentLocId();
        worldObjArr[2] = tmp.gameObject;

        
    }
}
