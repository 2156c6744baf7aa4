/*
 * Builds one page of level buttons as children of this object, laid out in a rows-by-cols grid
 * centred on its origin, giving each button its location id, a level id counting on from
 * firstLvlIndex, and the matching texture.
 */
using UnityEngine;

public class LvlScoresRangeSetter : MonoBehaviour {

    //width and height of square - bilboard of image
    public const float width = 3.0f;
    public const float height = 3.0f;
    public const float offsetX = 1.0f;

    public Texture[] texLvlArr;

    public Transform lvlButtonPrefab;
    public Vector3 start;

    private WorldButton[] lvlButtonsArr;
    private LvlManagerSharpScript lvlManager;
    public GUIStyle style;
    public int locId;

    public int firstLvlIndex = 1; //idx to lvl file, not a lvl number
    public int rows=2;
    public int cols=5;

    private Vector3 offset = new Vector3(1.0f, 1.0f, 0.0f);
    // Use this for initialization
    void Start()
    {
        // With the defaults (width 3, gap 1, 5 columns, 2 rows) start is (-8, 2), so columns sit
        // at x -8, -4, 0, 4 and 8 and rows at y 2 and -2; a single row gives y 0.
        start = new Vector3(1.5f- width*(cols/2f) - offset.x*((cols-1)/2f),      
                                -1.5f+height * (rows/2f)+offset.y*((rows-1)/2f), 0.0f);  

        lvlManager = (LvlManagerSharpScript)gameObject.GetComponent("LvlManagerSharpScript");

        for (int i = 0; i < rows; i++)
        {
            for (int j = 0; j < cols; j++)
            {
                Transform lvlButton = Instantiate(lvlButtonPrefab, new Vector3(0,0,0), Quaternion.identity) as Transform;
                lvlButton.gameObject.transform.eulerAngles = new Vector3(0, 180, 0);
                lvlButton.localScale = new Vector3(width, height, 1); //default size
                lvlButton.parent = this.gameObject.transform;

                lvlButton.transform.localPosition = new Vector3(start.x + j*(width+offset.x), start.y + (-i)*(height+offset.y));

                LvlScoresButtonScript but = (LvlScoresButtonScript)lvlButton.gameObject.GetComponent("LvlScoresButtonScript");
                but.lvlId = firstLvlIndex + i * cols + j; 
                but.locId = locId;
                // texLvlArr must hold at least firstLvlIndex - 1 + rows * cols textures, for
                // example 50 for a page starting at 41.
                lvlButton.gameObject.renderer.material.mainTexture = texLvlArr[but.lvlId-1];

     
            }
        }
    }


}
