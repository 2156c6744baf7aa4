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

	public static GameObject Child(GameObject parent, string name, params Type[] components)
	{
		GameObject go = Make(name, components);
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		return go;
	}

	// The world carousel of the menu: the endless game's tile and worlds 1 to 3, with the markers
	// of their medal counts.
	public static GameObject[] Worlds()
	{
		GameObject[] tiles = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			tiles[i] = Box("World" + i, Vector3.zero, new Vector3(3, 3, 1), false, typeof(LocationButtonScript), typeof(LvlManagerSharpScript), typeof(SoundBoxSharpScript), typeof(AudioSource));
			tiles[i].GetComponent<LocationButtonScript>().locId = i;
			foreach (string marker in new[] { "FinishMedalInfoMarker", "StarMedalInfoMarker", "TimeMedalInfoMarker" })
				Child(tiles[i], marker).transform.localPosition = new Vector3(0, -0.3f, 0);
		}
		return tiles;
	}

	// The level menu's page prefab: it makes its level buttons, with their medals, from a prefab.
	public static Transform LevelPage()
	{
		GameObject button = Box("LvlButton", Vector3.zero, Vector3.one, false, typeof(LvlButtonScript), typeof(LvlManagerSharpScript), typeof(SoundBoxSharpScript), typeof(AudioSource));
		foreach (string medal in new[] { "MedalFinish", "MedalStars", "MedalTime" }) Child(button, medal);
		LvlRangeSetter page = Make("LvlPage", typeof(LvlRangeSetter)).GetComponent<LvlRangeSetter>();
		page.lvlButtonPrefab = Host.MakeAsset(button).transform;
		page.texLvlArr = new Texture[50];
		Host.GiveBlankArt(page);
		return Host.MakeAsset(page.gameObject).transform;
	}

	// The button of a level on a world's pages.
	public static GameObject LevelButton(GameObject[] pages, int lvlId)
	{
		foreach (GameObject page in pages)
			foreach (Transform t in page.transform)
				if (t.GetComponent<LvlButtonScript>().lvlId == lvlId) return t.gameObject;
		return null;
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
