using UnityEngine;

/// <summary>
/// A page of the level menu: rows of cols level buttons from firstLvlIndex on, made from the
/// button prefab and laid out as LvlScoresRangeSetter lays out the scores tiles.
/// </summary>
public class LvlRangeSetter : MonoBehaviour {

	public Texture[] texLvlArr;
	public Transform lvlButtonPrefab;
	public int locId;
	public int firstLvlIndex = 1;
	public int rows = 2;
	public int cols = 5;

	void Start () {
		float width = LvlScoresRangeSetter.width;
		float height = LvlScoresRangeSetter.height;
		float gap = LvlScoresRangeSetter.offsetX;
		Vector3 start = new Vector3(1.5f - width*(cols/2f) - gap*((cols-1)/2f), -1.5f + height*(rows/2f) + gap*((rows-1)/2f), 0);

		for(int i = 0; i < rows; i++)
		{
			for(int j = 0; j < cols; j++)
			{
				Transform lvlButton = Instantiate(lvlButtonPrefab, Vector3.zero, Quaternion.identity) as Transform;
				lvlButton.localScale = new Vector3(width, height, 1);
				lvlButton.parent = transform;
				lvlButton.localPosition = new Vector3(start.x + j*(width+gap), start.y - i*(height+gap));

				// Set before the button's Start, which reads its level, its lock and its texture.
				LvlButtonScript but = (LvlButtonScript)lvlButton.gameObject.GetComponent("LvlButtonScript");
				but.lvlId = firstLvlIndex + i*cols + j;
				but.locId = locId;
				lvlButton.gameObject.renderer.material.mainTexture = texLvlArr[but.lvlId-1];
			}
		}
	}
}
