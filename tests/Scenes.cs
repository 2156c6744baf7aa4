using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Lays out scenes in code, as the Unity editor would have: objects, tags, names, children and
// the inspector fields the scripts read, with blank art.
static class Scenes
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

	public static GameObject Child(GameObject parent, string name, params Type[] components)
	{
		GameObject go = Make(name, components);
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		return go;
	}

	public static GameObject Box(string name, Vector3 position, Vector3 scale, bool trigger, params Type[] components)
	{
		GameObject go = Make(name, components);
		go.transform.position = position;
		go.transform.localScale = scale;
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.isTrigger = trigger;
		if (go.renderer == null) go.AddComponent<Renderer>();
		return go;
	}

	// Lays out a gizmo (renderer, material, box collider) for each of the component's unassigned
	// GameObject fields, far off screen; a test moves the ones it taps into view.
	public static void Gizmos(Component c)
	{
		foreach (System.Reflection.FieldInfo f in c.GetType().GetFields())
		{
			if (f.FieldType != typeof(GameObject) || f.GetValue(c) != null) continue;
			GameObject gizmo = Box(f.Name, new Vector3(1000 + 20 * gizmoCount++, 1000, 0), Vector3.one, false);
			gizmo.renderer.sharedMaterial = new Material();
			f.SetValue(c, gizmo);
		}
	}
	static int gizmoCount;

	// A menu scene: the main camera with the game state, the level manager, the sound box and the
	// screen's scripts (their gizmos laid out), the gesture handlers and the bundle manager.
	public static GameObject Menu(params Type[] scripts)
	{
		Make("BundleManager", typeof(BundleManager));
		Make("GestureHandler_Click", typeof(GestureHandler_Click_Script));
		Make("GestureHandler_Swipe", typeof(GestureHandler_Swipe_Script));
		GameObject cam = Camera(10, typeof(gameStateStore), typeof(LvlManagerSharpScript), typeof(SoundBoxSharpScript), typeof(MenuState));
		foreach (Type t in scripts)
		{
			Component c = cam.AddComponent(t);
			Host.GiveBlankArt(c);
			Gizmos(c);
		}
		return cam;
	}

	public static Vector2 OnScreen(GameObject go)
	{
		return UnityEngine.Camera.main.WorldToScreenPoint(go.transform.position);
	}

	public static void Place(GameObject go, float x, float y)
	{
		go.transform.position = new Vector3(x, y, 0);
	}

	public static GameObject Prefab(string name, params Type[] components)
	{
		return Host.MakeAsset(Make(name, components));
	}

	// The main camera: tagged MainCamera, orthographic, looking along +z.
	public static GameObject Camera(float size, params Type[] scripts)
	{
		GameObject cam = Make("Main Camera", typeof(Camera), typeof(AudioSource));
		cam.tag = "MainCamera";
		cam.GetComponent<Camera>().orthographicSize = size;
		cam.transform.position = new Vector3(0, 0, -10);
		foreach (Type t in scripts) Host.GiveBlankArt(cam.AddComponent(t));
		return cam;
	}

	static readonly string[] heroChildren = { "TailLeft", "TailRight", "TailLeftEvil", "TailRightEvil", "WaterTail", "FireTail", "GhostTail" };
	static readonly string[] heroParts = { "PokerFace", "YawnFace", "LookAtPlayerFace", "CommonJumpFace", "DefaultFace", "YellFace", "MadFace",
		"GhostFace", "CloseHand", "FarHand", "CloseHandEvil", "FarHandEvil", "LeftHand", "RightHand", "TailBandana",
		"EyeLeft", "EyeRight", "EyeFar", "EyeClose", "EyeFarMirror", "EyeCloseMirror" };

	// The hero, tagged Player, with its scripts, tails, faces, hands and eyes, and the level box
	// "TouchTrigger" that the touch script raycasts and the kill borders measure.
	public static GameObject Level(Vector3 heroAt, Vector3 boxSize)
	{
		GameObject hero = Make("Player", typeof(AudioSource));
		hero.tag = "Player";
		hero.transform.position = heroAt;
		hero.AddComponent<SphereCollider>().radius = 0.5f;
		Make("TouchTrigger", typeof(BoxCollider), typeof(touchscript), typeof(AudioSource)).transform.localScale = boxSize;
		foreach (string n in heroChildren) Child(hero, n, typeof(Renderer));
		foreach (string n in heroParts) Child(hero, n, typeof(Renderer), typeof(MeshFilter));
		playerphysics physics = hero.AddComponent<playerphysics>();
		physics.DeadGizmoPrefab = Prefab("DeadGizmo", typeof(Renderer)).transform;
		physics.deadBlowPrefab = Prefab("DeadBlow", typeof(EllipsoidParticleEmitter)).transform;
		hero.AddComponent<playerrender>();
		Host.GiveBlankArt(hero.AddComponent<playeraudio>());
		hero.AddComponent<lvlmanagerscript>();
		touchscript touch = GameObject.Find("TouchTrigger").GetComponent<touchscript>();
		touch.arrowPrefab = Prefab("Arrow", typeof(Renderer)).transform;
		touch.maxSize = 20;
		touch.minSize = 5;
		touch.defaultSize = 10;
		return hero;
	}

	// A level object: its script and activeobjectinterface on a box collider, on layer 0 where
	// the hero's rays look.
	public static GameObject LevelObject(string name, Vector3 position, Vector3 scale, bool trigger, Type script)
	{
		return Box(name, position, scale, trigger, typeof(activeobjectinterface), script, typeof(AudioSource));
	}
}
