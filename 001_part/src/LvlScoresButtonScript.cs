using UnityEngine;

/// <summary>
/// A level tile of the scores grid: shows that level's best time, or "--" when there is none (a
/// ghost run leaves no time).
/// </summary>
public class LvlScoresButtonScript : MonoBehaviour {
	public int lvlId = 1;
	public int locId = 1;
	public GUIStyle style;

	private LvlManagerSharpScript lvlManager;

	void Start() {
		lvlManager = (LvlManagerSharpScript)Camera.main.GetComponent("LvlManagerSharpScript");
	}

	string getTimeText() {
		float record = lvlManager.getLvlTimeRecord(locId, lvlId);
		if (record <= 0)
			return "--";
		return string.Format("{0:0.00}", record);
	}

	void OnGUI() {
		Vector2 screenPos = (Vector2)Camera.main.WorldToScreenPoint(transform.position);
		float size = WorldButton.worldSize2ScrSize(transform.lossyScale.x);
		GUI.Label(new Rect(screenPos.x - size / 2, Screen.height - screenPos.y + size / 4, size, size / 4), getTimeText(), style);
	}
}
