using UnityEngine;

/// <summary>
/// A text that floats up from its place and disappears. The prefab carries this script and its
/// style; showText makes a copy of it with the text.
/// </summary>
public class FloatText : MonoBehaviour {

	public string text = "";
	public GUIStyle style;
	// World units a second.
	public float floatSpeed = 2f;
	public float lifeTime = 1.5f;

	public static void showText(GameObject prefab, string text) {
		GameObject obj = (GameObject)Instantiate(prefab, prefab.transform.position, Quaternion.identity);
		FloatText floatText = (FloatText)obj.GetComponent("FloatText");
		floatText.text = text;
	}

	void Start() {
		Destroy(gameObject, lifeTime);
	}

	void Update() {
		transform.position += Vector3.up * floatSpeed * Time.deltaTime;
	}

	void OnGUI() {
		Vector3 screenPos = Camera.main.WorldToScreenPoint(transform.position);
		// GUI y runs down from the top while screen points run up.
		GUI.Label(new Rect(screenPos.x - 0.25f * Screen.width, Screen.height - screenPos.y - 0.05f * Screen.height, 0.5f * Screen.width, 0.1f * Screen.height), text, style);
	}
}
