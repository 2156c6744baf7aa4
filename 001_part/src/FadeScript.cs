/*
 * Draws full-screen black whose alpha falls linearly from 1 over fadeTime seconds after Start,
 * then destroys its own object.
 */
using UnityEngine;

/// <summary>
/// A full-screen black that fades away after a scene loads, then removes itself.
/// </summary>
public class FadeScript : MonoBehaviour {

	public float fadeTime = 0.5f;
	public Texture2D blackTex;
	public float alpha = 1f;

	private float startTime;

	public static void fadeOut() {
		GameObject fade = new GameObject("Fade");
		FadeScript script = (FadeScript)fade.AddComponent("FadeScript");
		script.blackTex = new Texture2D(1, 1);
	}

	void Start() {
		startTime = Time.time;
	}

	void Update() {
		// With fadeTime 0.5, alpha is 0.5 at 0.25 s and reaches 0 at 0.5 s.
		alpha = 1f - (Time.time - startTime) / fadeTime;
		if (alpha <= 0) {
			alpha = 0;
			Destroy(gameObject);
		}
	}

	void OnGUI() {
		if (alpha <= 0)
			return;
		Color color = GUI.color;
		GUI.color = new Color(0, 0, 0, alpha);
		GUI.Label(new Rect(0, 0, Screen.width, Screen.height), blackTex);
		// Restored so later GUI drawing this frame is not tinted.
		GUI.color = color;
	}
}
