using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Level layouts for the tests, on top of the start's Layout: the hero and its parts, the level
// box, prefabs and level objects.
static class Scenes
{
	// A fresh engine stand-in and fresh SDK stand-ins: no points, nobody signed in, nothing
	// reported or shown, no purchase set to pay. Every test starts here.
	public static void Reset()
	{
		Host.Reset();
		TorlafenBinding.coins = 0;
		TorlafenBinding.bannerStopped = AlfaBinding.bannerStopped = false;
		ACAndroidAPI.bannerLoaded = ACAndroidAPI.bannerDisabled = false;
		AdViewer.bannerShown = AdViewer.autoRefreshOn = false;
		AdManagerAndroid.singleton = new AdManagerAndroid();
		GooglePlayIABWrapper.singleton = new GooglePlayIABWrapper();
		AmazonIAPWrapper.singleton = new AmazonIAPWrapper();
		Facebook.signedIn = TwitterManager.signedIn = false;
		Facebook.lastPost = TwitterManager.lastTweet = OpenFeint.lastDashboard = null;
		OpenFeint.hasUserApprovedFeint = GameCenter.IsAuthenticated = false;
		GameCenter.reports.Clear();
	}

	public static GameObject Prefab(string name, params Type[] components)
	{
		return Host.MakeAsset(Layout.Make(name, components));
	}

	static readonly string[] heroChildren = { "TailLeft", "TailRight", "TailLeftEvil", "TailRightEvil", "WaterTail", "FireTail", "GhostTail" };
	static readonly string[] heroParts = { "PokerFace", "YawnFace", "LookAtPlayerFace", "CommonJumpFace", "DefaultFace", "YellFace", "MadFace",
		"GhostFace", "CloseHand", "FarHand", "CloseHandEvil", "FarHandEvil", "LeftHand", "RightHand", "TailBandana",
		"EyeLeft", "EyeRight", "EyeFar", "EyeClose", "EyeFarMirror", "EyeCloseMirror" };

	// The hero, tagged Player, with its scripts, tails, faces, hands and eyes, and the level box
	// "TouchTrigger" that the touch script raycasts and the kill borders measure.
	public static GameObject Level(Vector3 heroAt, Vector3 boxSize, Type touchScript = null)
	{
		GameObject hero = Layout.Make("Player", typeof(AudioSource));
		hero.tag = "Player";
		hero.transform.position = heroAt;
		hero.AddComponent<SphereCollider>().radius = 0.4f;
		GameObject box = Layout.Make("TouchTrigger", typeof(BoxCollider), touchScript ?? typeof(touchscript), typeof(AudioSource));
		box.transform.localScale = boxSize;
		foreach (string n in heroChildren) Layout.Child(hero, n, typeof(Renderer));
		foreach (string n in heroParts) Layout.Child(hero, n, typeof(Renderer), typeof(MeshFilter));
		playerphysics physics = hero.AddComponent<playerphysics>();
		physics.DeadGizmoPrefab = Prefab("DeadGizmo", typeof(Renderer)).transform;
		physics.deadBlowPrefab = Prefab("DeadBlow", typeof(EllipsoidParticleEmitter)).transform;
		hero.AddComponent<playerrender>();
		Host.GiveBlankArt(hero.AddComponent<playeraudio>());
		hero.AddComponent<lvlmanagerscript>();
		Component touch = box.GetComponent(touchScript ?? typeof(touchscript));
		touch.GetType().GetField("arrowPrefab").SetValue(touch, Prefab("Arrow", typeof(Renderer)).transform);
		return hero;
	}

	// A level object: its script and activeobjectinterface on a box collider, on layer 0 where
	// the hero's rays look.
	public static GameObject LevelObject(string name, Vector3 position, Vector3 scale, bool trigger, Type script)
	{
		return Layout.Box(name, position, scale, trigger, typeof(activeobjectinterface), script, typeof(AudioSource));
	}

	// A level with the hero flying along y = 0 with no gravity, from x = -10, through the objects
	// that the layout adds.
	public static GameObject Flight(float speed, Action layout, int lvl = 2)
	{
		Scenes.Reset();
		PlayerPrefs.SetInt("CurrentLocId", 1);
		PlayerPrefs.SetInt("CurrentLvlId", lvl);
		GameObject hero = null;
		Host.Scene("lvl", () =>
		{
			Layout.Camera(10, typeof(gameStateStore), typeof(camerascript), typeof(gamescreengui));
			hero = Level(new Vector3(-10, 0, 0), new Vector3(60, 40, 1));
			hero.GetComponent<playerphysics>().playerG = Vector3.zero;
			layout();
		});
		Host.LoadLevel("lvl");
		hero.GetComponent<playerphysics>().setPlayerV(new Vector3(speed, 0, 0));
		return hero;
	}

	public static void RunUntil(Func<bool> done, float seconds)
	{
		for (int i = 0; i < seconds / Host.FrameTime && !done(); i++) Host.Frame();
		Assert.True(done());
	}

	static readonly string[] menuChildren = { "RestartButton", "RestartButtonText", "CheckPointButton", "CheckPointButtonText", "MenuButton",
		"MenuButtonText", "RestartButtonComplete", "MenuButtonComplete", "NextLvlButton", "BG", "BgBox", "BgBoxComplete", "SoundButton", "MusicButton" };

	// The in-game menu on the main camera of a level, with the level manager and the sound box
	// beside it, its buttons as children of the camera (named as its Start looks them up) and the
	// other gizmos through its fields.
	public static InGameMenuScript InGameMenu()
	{
		GameObject cam = GameObject.FindWithTag("MainCamera");
		foreach (Type t in new[] { typeof(LvlManagerSharpScript), typeof(SoundBoxSharpScript), typeof(InGameMenuScript) })
		{
			Component c = cam.AddComponent(t);
			Host.GiveBlankArt(c);
			Layout.Gizmos(c);
		}
		for (int i = 0; i < menuChildren.Length; i++)
		{
			GameObject child = Layout.Box(menuChildren[i], Vector3.zero, Vector3.one, false);
			child.transform.parent = cam.transform;
			child.transform.localPosition = i < 9 ? new Vector3(-12 + 3 * (i % 3), 3 - 3 * (i / 3), 10) : new Vector3(10, -8, 20);
		}
		InGameMenuScript menu = cam.GetComponent<InGameMenuScript>();
		menu.killGizmoPrefab = Prefab("KillGizmo", typeof(KillGizmoScript)).transform;
		return menu;
	}

	// A tap at a GUI point (y down from the top).
	public static void TapGui(float x, float y) { Host.Tap(new Vector2(x, Screen.height - y)); }

	// A tap on an object where the camera shows it.
	public static void Click(GameObject target) { Host.Tap(Layout.OnScreen(target)); }

	public static void NoErrors()
	{
		Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
	}

	// The screen drew a text that holds the given one.
	public static void Shows(string text)
	{
		Assert.True(Host.Texts().Exists(t => t.Contains(text)), text + " not in: " + string.Join(" | ", Host.Texts()));
	}

	// A level manager beside the main camera's game state, started.
	public static T Manager<T>() where T : lvlmanagerscript
	{
		Scenes.Reset();
		T manager = Layout.Camera(10, typeof(gameStateStore)).AddComponent<T>();
		Host.Frame();
		return manager;
	}
}
