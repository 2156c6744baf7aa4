// Stand-in for the Unity engine: the host API. The start (example/) and the tests drive the
// engine through it: reset, register scene builders, load a level, make prefabs, give blank art,
// step frames, press, drag and release, set touches, read what the screen shows. The game's
// code never calls it.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		public const float FrameTime = 0.02f;

		// Exceptions thrown by the game's messages and coroutines (logged, as Unity does).
		public static readonly List<string> Errors = new List<string>();

		public static void Reset()
		{
			Engine.Reset();
			PlayerPrefs.DeleteAll();
			Time.timeScale = 1;
			Time.deltaTime = 0;
			Screen.width = 960;
			Screen.height = 640;
			Application.platform = RuntimePlatform.Android;
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			Application.loadedLevelName = "";
			Application.lastOpenedUrl = null;
			Application.quitRequested = false;
			Application.targetFrameRate = -1;
			Input.mousePosition = Vector3.zero;
			Input.touches = new Touch[0];
			Event.current = null;
			GUI.drawn.Clear();
			Errors.Clear();
			Random.seed = 0;
		}

		// The builder lays out a scene's objects when the level of that name loads.
		public static void Scene(string name, Action builder) { Engine.builders[name] = builder; }

		public static void LoadLevel(string name) { Engine.LoadLevel(name); }

		// Marks an object and its children as an asset (prefab): out of the scene, no messages.
		public static GameObject MakeAsset(GameObject go)
		{
			go.isAsset = true;
			foreach (Transform t in go.transform) MakeAsset(t.gameObject);
			return go;
		}

		// Fills a component's unassigned art fields (textures, skins, styles, clips, fonts,
		// materials) with blank placeholders. Scene objects are left to the caller.
		public static void GiveBlankArt(Component c)
		{
			for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
				{
					if (f.FieldType.IsArray)
					{
						System.Array a = (System.Array)f.GetValue(c);
						for (int i = 0; a != null && i < a.Length; i++)
							if (a.GetValue(i) == null) a.SetValue(Blank(f.FieldType.GetElementType(), f.Name), i);
					}
					else if (f.GetValue(c) == null)
						f.SetValue(c, Blank(f.FieldType, f.Name));
				}
		}

		static object Blank(Type type, string name)
		{
			object o = null;
			if (type == typeof(Texture) || type == typeof(Texture2D)) o = new Texture2D(1, 1);
			else if (type == typeof(GUISkin)) o = new GUISkin();
			else if (type == typeof(GUIStyle)) return new GUIStyle();
			else if (type == typeof(AudioClip)) o = new AudioClip();
			else if (type == typeof(Font)) o = new Font();
			else if (type == typeof(Material)) o = new Material();
			if (o != null) ((Object)o).name = name;
			return o;
		}

		public static void Frame() { Engine.Frame(FrameTime); }
		public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }
		public static void Run(float seconds) { Frames((int)Math.Round(seconds / FrameTime)); }

		// Pointer input at a screen point (y up from the bottom), delivered on the next frame.
		public static void Press(Vector2 screen) { Queue(EventType.MouseDown, screen); }
		public static void Drag(Vector2 screen) { Queue(EventType.MouseDrag, screen); }
		public static void Release(Vector2 screen) { Queue(EventType.MouseUp, screen); }
		public static void Tap(Vector2 screen)
		{
			Press(screen);
			Frame();
			Release(screen);
			Frame();
		}
		static void Queue(EventType type, Vector2 screen)
		{
			Event e = new Event();
			e.type = type;
			e.mousePosition = new Vector2(screen.x, Screen.height - screen.y);
			Engine.events.Add(e);
		}

		public static void SetTouches(params Touch[] touches) { Input.touches = touches; }

		// What the last frame drew: texts, then every item with its rect.
		public static List<string> Texts()
		{
			List<string> texts = new List<string>();
			foreach (GUI.Drawn d in GUI.drawn)
				if (!string.IsNullOrEmpty(d.text)) texts.Add(d.text);
			return texts;
		}
		public static List<GUI.Drawn> Drawn() { return new List<GUI.Drawn>(GUI.drawn); }
	}
}
