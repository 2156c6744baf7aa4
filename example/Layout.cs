using System;
using System.Reflection;
using UnityEngine;

// Lays out scenes in code, as the Unity editor would have: objects, tags, names and the inspector
// fields the scripts read, with blank art.
public static class Layout
{
	public static GameObject Make(string name, params Type[] components)
	{
		GameObject go = new GameObject(name);
		foreach (Type t in components)
		{
			Component c = go.AddComponent(t);
			if (c is MonoBehaviour) Host.GiveBlankArt(c);
		}
		return go;
	}

	public static GameObject Box(string name, Vector3 position, Vector3 scale, bool trigger, params Type[] components)
	{
		GameObject go = Make(name, components);
		go.transform.position = position;
		go.transform.localScale = scale;
		go.AddComponent<BoxCollider>().isTrigger = trigger;
		if (go.renderer == null) go.AddComponent<Renderer>().sharedMaterial = new Material();
		return go;
	}

	// The main camera: tagged MainCamera, orthographic, looking along +z, with the given scripts.
	public static GameObject Camera(float size, params Type[] scripts)
	{
		GameObject cam = Make("Main Camera", typeof(Camera), typeof(AudioSource));
		cam.tag = "MainCamera";
		cam.GetComponent<Camera>().orthographicSize = size;
		cam.transform.position = new Vector3(0, 0, -10);
		foreach (Type t in scripts)
		{
			Component c = cam.AddComponent(t);
			Host.GiveBlankArt(c);
			Gizmos(c);
		}
		return cam;
	}

	// A gizmo (renderer, material, box collider) for each unassigned GameObject field of the
	// component, far off screen; the caller moves the ones it shows into view.
	public static void Gizmos(Component c)
	{
		foreach (FieldInfo f in c.GetType().GetFields())
			if (f.FieldType == typeof(GameObject) && f.GetValue(c) == null)
				f.SetValue(c, Box(f.Name, new Vector3(1000 + 20 * gizmoCount++, 1000, 0), Vector3.one, false));
	}
	static int gizmoCount;

	// A menu scene: the main camera with the game state, the level manager, the sound box, the menu
	// state and the screen's scripts, and the gesture handlers the buttons listen to.
	public static GameObject Menu(params Type[] scripts)
	{
		Make("GestureHandler_Click", typeof(GestureHandler_Click_Script));
		Make("GestureHandler_Swipe", typeof(GestureHandler_Swipe_Script));
		Type[] all = new Type[scripts.Length + 4];
		all[0] = typeof(gameStateStore);
		all[1] = typeof(LvlManagerSharpScript);
		all[2] = typeof(SoundBoxSharpScript);
		all[3] = typeof(MenuState);
		scripts.CopyTo(all, 4);
		return Camera(10, all);
	}

	public static void Place(GameObject go, float x, float y)
	{
		go.transform.position = new Vector3(x, y, 0);
	}

	public static Vector2 OnScreen(GameObject go)
	{
		return UnityEngine.Camera.main.WorldToScreenPoint(go.transform.position);
	}
}
