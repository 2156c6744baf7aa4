/*
 * Checks the level and menu scripts by the numbers they produce over time. Each test builds a
 * scene, either through Level or directly with Host.Scene, and attaches the scripts to bare
 * objects from Layout or Quad. It then advances time with Host.Frame or Host.Run and compares the
 * results with values traced from the elapsed seconds: positions, angles, UVs, texture offsets,
 * audio clips, drawn GUI and written files. The hero sits in a static field that Level refreshes,
 * and several tests end with Scenes.NoErrors so that scripts whose only check is running quietly
 * are covered too.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// Job 22: the scripts that animate a level or a menu, grouped by what they move, each checked for
// the values its code computes after some frames.
public class SceneryTests
{
	static GameObject hero;

	// A level with the hero resting in mid-air (no gravity) and the given layout.
	static void Level(Action layout)
	{
		hero = Scenes.Flight(0, layout);
		Host.Frame();
	}

	/// <summary>
	/// Makes a one-unit quad whose vertex 1 is the top-left corner with uv (0, 1) and vertex 3 the
	/// top-right corner with uv (1, 1), so tiling results read directly from uv[1] and uv[3]. Each
	/// script receives blank art through Host.GiveBlankArt.
	/// </summary>
	static GameObject Quad(string name, params Type[] scripts)
	{
		GameObject go = Layout.Make(name, typeof(MeshFilter));
		go.AddComponent<Renderer>().sharedMaterial = new Material();
		Mesh mesh = new Mesh();
		mesh.vertices = new[] { new Vector3(-0.5f, -0.5f, 0), new Vector3(-0.5f, 0.5f, 0), new Vector3(0.5f, -0.5f, 0), new Vector3(0.5f, 0.5f, 0) };
		mesh.uv = new[] { new Vector2(0, 0), new Vector2(0, 1), new Vector2(1, 0), new Vector2(1, 1) };
		go.GetComponent<MeshFilter>().sharedMesh = mesh;
		foreach (Type t in scripts) Host.GiveBlankArt(go.AddComponent(t));
		return go;
	}

	[Fact]
	public void TexturesAnimateScrollAndTile()
	{
		GameObject sprite = null, pingpong = null, scroll = null, tile = null, active = null, stretched = null;
		Level(() =>
		{
			sprite = Quad("Sprite", typeof(animateSprite));
			pingpong = Quad("PingPong", typeof(animateSprite));
			pingpong.GetComponent<animateSprite>().pingpong = true;
			scroll = Quad("Scroll", typeof(TexOffsetAnimattionScript));
			tile = Quad("Tile", typeof(TexTilingScript));
			tile.transform.localScale = new Vector3(3, 2, 1);
			active = Quad("TileActive", typeof(TexTilingScriptActive));
			stretched = Quad("TileStretched", typeof(TexTilingScriptActive), typeof(BoxCollider));
			stretched.GetComponent<TexTilingScriptActive>().xTransOn = true;
			stretched.GetComponent<TexTilingScriptActive>().xTransScale = 2;
		});
		animateSprite anim = sprite.GetComponent<animateSprite>();
		// Two cells pass per quarter second. A texture scale of 0.25 each way puts cell 2 at u =
		// 0.5 in the top row, v = 0.75, and after 0.5 s the four cells have wrapped back to cell
		// 0.
		Host.Run(0.25f);
		Assert.Equal(2, anim.currIndex);
		Assert.Equal(new Vector2(0.5f, 0.75f), sprite.renderer.sharedMaterial.mainTextureOffset);
		Assert.Equal(new Vector2(0.25f, 0.25f), sprite.renderer.sharedMaterial.mainTextureScale);
		Host.Run(0.25f);
		Assert.Equal(0, anim.currIndex);

		// The scroll offset grows by one per second and wraps. At 0.5 s it reads 0.5, and at 1.2 s
		// it reads 0.2; both checks use one decimal of precision.
		Assert.Equal(0.5f, scroll.renderer.sharedMaterial.mainTextureOffset.x, 1);
		Host.Run(0.7f);
		Assert.Equal(0.2f, scroll.renderer.sharedMaterial.mainTextureOffset.x, 1);

		// The tiled UVs are the quad's UVs multiplied by the 3 by 2 scale: the top-right corner
		// (1, 1) becomes (3, 2) and the top-left corner (0, 1) becomes (0, 2).
		Vector2[] uv = tile.GetComponent<MeshFilter>().mesh.uv;
		Assert.Equal(new Vector2(3, 2), uv[3]);
		Assert.Equal(new Vector2(0, 2), uv[1]);
		// The active variant picks up a scale change on the next frame, unlike TexTilingScript,
		// which is checked only once.
		active.transform.localScale = new Vector3(5, 1, 1);
		Host.Frame();
		Assert.Equal(new Vector2(5, 1), active.GetComponent<MeshFilter>().mesh.uv[3]);
		// Stretched once, with its collider kept at its own width.
		Assert.Equal(2f, stretched.transform.localScale.x);
		// The collider width of 0.5 times the scale of 2 gives a world width of 1.
		Assert.Equal(0.5f, stretched.GetComponent<BoxCollider>().size.x);

		// Ping-pong goes to each end cell and back one cell at a time.
		animateSprite bounce = pingpong.GetComponent<animateSprite>();
		// Records each cell change over 120 frames. The step check below rules out a jump from
		// cell 3 straight back to cell 0.
		List<int> cells = new List<int> { bounce.currIndex };
		for (int i = 0; i < 120; i++)
		{
			Host.Frame();
			if (bounce.currIndex != cells[cells.Count - 1]) cells.Add(bounce.currIndex);
		}
		Assert.Contains(0, cells);
		Assert.Contains(3, cells);
		for (int i = 1; i < cells.Count; i++) Assert.Equal(1, Math.Abs(cells[i] - cells[i - 1]));
	}

	[Fact]
	public void DecorRotatesSwaysBouncesAndFalls()
	{
		GameObject rotor = null, decor = null, ship = null, light = null, logo = null, bush = null, eye = null, ghost = null, circle = null;
		Level(() =>
		{
			rotor = Layout.Make("Rotor", typeof(RotateScript));
			decor = Layout.Make("Decor", typeof(decormoovingscript));
			ship = Layout.Make("Ship", typeof(ShipFlowScript));
			light = Layout.Make("Light", typeof(lightscript));
			logo = Layout.Make("Logo", typeof(LogoFallDownScript));
			bush = Layout.Make("Bush", typeof(BushShakeScript));
			eye = Layout.Make("Eye", typeof(EyeScript));
			eye.transform.position = new Vector3(-10, 5, 0);
			ghost = Layout.Box("Ghost", new Vector3(0, 8, 0), Vector3.one, true, typeof(activeobjectinterface), typeof(minescript), typeof(Ghost1MoovingScript));
			ghost.GetComponent<Ghost1MoovingScript>().finish = new Vector3(4, 8, 0);
			circle = Layout.Make("Circle", typeof(RandomCircleFlyingScript));
			circle.transform.position = new Vector3(5, -5, 0);
		});
		float angle = rotor.GetComponent<RotateScript>().getAngle();
		float x = decor.transform.position.x;
		float lightAngle = light.GetComponent<lightscript>().angle;
		float ghostX = ghost.transform.position.x;
		// In 0.5 s the rotor turns +180° (360° per second), the decor moves -0.5, the light turns
		// -180°, and the ghost moves +2 toward its finish at x = 4. The eye ends one unit from its
		// start and below it.
		Host.Run(0.5f);
		Assert.Equal(angle + 180f, rotor.GetComponent<RotateScript>().getAngle(), 1);
		Assert.Equal(angle + 180f, rotor.transform.eulerAngles.z, 1);
		Assert.Equal(x - 0.5f, decor.transform.position.x, 3);
		Assert.Equal(lightAngle - 180f, light.GetComponent<lightscript>().angle, 1);
		Assert.InRange(ship.transform.position.y, 0.1f, 0.2f);
		Assert.True(logo.transform.position.y < 9);
		Assert.True(bush.transform.eulerAngles.z > 0);
		Assert.Equal(1f, (eye.transform.position - new Vector3(-10, 5, 0)).magnitude, 3);
		Assert.True(eye.transform.position.y < 5);
		Assert.Equal(ghostX + 2f, ghost.transform.position.x, 3);
		Assert.True(ghost.GetComponent<minescript>().isGhost);
		// At 6.5 s in total, the decor has turned to a speed of +1 and stays within [-5.1, 0]. The
		// ship and the circle stay near their starts, the logo has stopped at y = 0, and the ghost
		// stays on its path from 0 to 4.
		Host.Run(6);
		Assert.Equal(new Vector3(1, 0, 0), decor.GetComponent<decormoovingscript>().speed);
		Assert.InRange(decor.transform.position.x, -5.1f, 0);
		Assert.InRange(ship.transform.position.y, -0.3f, 0.3f);
		Assert.True(logo.GetComponent<LogoFallDownScript>().stop);
		Assert.Equal(0f, logo.transform.position.y);
		Assert.InRange(ghost.transform.position.x, -0.1f, 4.1f);
		Assert.InRange((circle.transform.position - new Vector3(5, -5, 0)).magnitude, 0, 2.1f);
		Scenes.NoErrors();
	}

	[Fact]
	public void TheCameraAndItsFollowersTrackTheHero()
	{
		GameObject follower = null, parallax = null, clouds = null;
		Level(() =>
		{
			clouds = Layout.Make("Clouds", typeof(bgparallaxscript));
			clouds.transform.position = new Vector3(20, 0, 0);
			clouds.GetComponent<bgparallaxscript>().noMoove = false;
			clouds.GetComponent<bgparallaxscript>().speed = new Vector3(-100, 0, 0);
			follower = Layout.Make("Follower", typeof(followPlayerScript));
			follower.transform.position = new Vector3(1, 2, 0);
			parallax = Layout.Make("Parallax", typeof(bgparallaxscript));
			parallax.GetComponent<bgparallaxscript>().distanceFactor = 50;
			GameObject cam = GameObject.FindWithTag("MainCamera");
			MainCameraPreProcess pre = cam.AddComponent<MainCameraPreProcess>();
			pre.sawAnimatorPrefab = Scenes.Prefab("SawAnimator").transform;
			pre.saw2AnimatorPrefab = Scenes.Prefab("Saw2Animator").transform;
			PrefabPreloader preloader = Layout.Make("Preloader", typeof(PrefabPreloader)).GetComponent<PrefabPreloader>();
			preloader.prefabs = new[] { Scenes.Prefab("Heavy").transform };
		});
		// One frame has run inside Level. At that point the camera shows size 100 with time
		// paused, and the preloaded Heavy clone exists. Two frames later the camera sits on the
		// hero at x = -10, both saw animators exist, time runs, the size is back to 10 and the
		// clone is gone.
		Assert.Equal(100f, Camera.main.orthographicSize);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(GameObject.Find("Heavy(Clone)") != null);
		Host.Frame();
		Host.Frame();
		Assert.Equal(-10f, Camera.main.transform.position.x, 2);
		Assert.True(GameObject.Find("SawAnimator(Clone)") != null && GameObject.Find("Saw2Animator(Clone)") != null);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(10f, Camera.main.orthographicSize);
		Assert.True(GameObject.Find("Heavy(Clone)") == null);

		// The follower keeps its starting position (1, 2) as an offset from the hero, so it lands
		// at (3, 5). The camera moves 12 units, from -10 to 2, while the distanceFactor 50 layer
		// ends at x = 6.
		hero.transform.position = new Vector3(2, 3, 0);
		Host.Frame();
		Host.Frame();
		Assert.Equal(new Vector3(3, 5, 0), follower.transform.position);
		Assert.Equal(2f, Camera.main.transform.position.x, 2);
		Assert.Equal(3f, Camera.main.transform.position.y, 2);
		Assert.Equal(6f, parallax.transform.position.x, 2);
		// The camera stops at y = -10, the box's lower edge at -20 plus the orthographic
		// half-height of 10. Horizontally it stops at 15.
		hero.transform.position = new Vector3(29, -19, 0);
		Host.Frame();
		Assert.Equal(15f, Camera.main.transform.position.x, 2);
		Assert.Equal(-10f, Camera.main.transform.position.y, 2);

		// A drifting layer past the wrap threshold comes back one trigger width right of the
		// trigger's centre, plus half its own width.
		Host.Frame();
		// Runs frames until the layer jumps right instead of drifting left, for at most 150
		// frames.
		float x = clouds.transform.position.x;
		for (int i = 0; i < 150 && clouds.transform.position.x <= x; i++)
		{
			x = clouds.transform.position.x;
			Host.Frame();
		}
		// 60.5 is the trigger's centre 0, plus its width 60, plus half of the layer's default unit
		// width.
		Assert.Equal(60.5f, clouds.transform.position.x, 2);
	}

	[Fact]
	public void WaterAndBridgeMeshesAreBuiltAndTheWaterWaves()
	{
		GameObject water = null, bridge = null, column = null;
		Level(() =>
		{
			water = Layout.Make("Water", typeof(MeshFilter), typeof(BoxCollider), typeof(MakeWaterScript));
			water.transform.localScale = new Vector3(10, 4, 1);
			water.GetComponent<MakeWaterScript>().waterBgPrefab = Scenes.Prefab("WaterBg", typeof(MeshFilter)).transform;
			GameObject segment = Scenes.Prefab("Segment", typeof(Rigidbody), typeof(SpringJoint));
			segment.GetComponent<Rigidbody>().isKinematic = true;
			bridge = Layout.Make("Bridge", typeof(MakeBridgeScript));
			bridge.GetComponent<MakeBridgeScript>().segmentPrefab = segment.transform;
			bridge.GetComponent<MakeBridgeScript>().segmentNum = 4;
			column = Quad("Column", typeof(Loc2ColumnObjScript));
			Quad("Debug", typeof(VertsDebugScript));
		});
		MakeWaterScript waves = water.GetComponent<MakeWaterScript>();
		Mesh mesh = water.GetComponent<MeshFilter>().mesh;
		// The script's vertices[0] at (5, 2) is half of the 10 by 4 scale. The WaterBg clone
		// shares the very same mesh instance.
		Assert.Equal(42, mesh.vertices.Length);
		Assert.Equal(new Vector3(5, 2, 0), waves.vertices[0]);
		Assert.Same(mesh, GameObject.Find("WaterBg(Clone)").GetComponent<MeshFilter>().mesh);
		waves.splash(new Vector3(0, 2, 0));
		Host.Run(0.3f);
		// After the splash, vertex 10 of the shown mesh differs from the script's own
		// vertices[10].
		Assert.NotEqual(waves.vertices[10].y, mesh.vertices[10].y);

		GameObject[] segments = bridge.GetComponent<MakeBridgeScript>().segmentArr;
		Assert.Equal(4, segments.Length);
		// The prefab is kinematic, so the checks show the script freeing segment 1 and keeping
		// segment 3 fixed. Each joint links a segment to the next one.
		Assert.Equal(0.9f, segments[1].transform.position.x, 3);
		Assert.Same(segments[1].rigidbody, ((SpringJoint)segments[0].GetComponent("SpringJoint")).connectedBody);
		Assert.False(segments[1].rigidbody.isKinematic);
		Assert.True(segments[3].rigidbody.isKinematic);

		Assert.Same(column.GetComponent<Loc2ColumnObjScript>().generalMesh, column.GetComponent<MeshFilter>().mesh);
		Assert.True(column.renderer.enabled);
		// VertsDebugScript is checked only by running without errors.
		Scenes.NoErrors();
	}

	[Fact]
	public void EffectsEmitTurnSoundAndFade()
	{
		GameObject emitter = null, checkpoint = null, sound = null;
		Level(() =>
		{
			GameObject bubble = Scenes.Prefab("Bubble", typeof(activeobjectinterface), typeof(bubblescript), typeof(BoxCollider));
			emitter = Layout.Make("Emitter", typeof(bubbleemitterscript));
			emitter.transform.position = new Vector3(10, -10, 0);
			emitter.GetComponent<bubbleemitterscript>().bubblePrefab = bubble.transform;
			emitter.GetComponent<bubbleemitterscript>().bubbleRate = 0.5f;
			emitter.GetComponent<bubbleemitterscript>().finish = new Vector3(10, 10, 0);
			checkpoint = Scenes.LevelObject("CheckPoint", new Vector3(15, 0, 0), Vector3.one, true, typeof(checkpointscript));
			checkpoint.GetComponent<checkpointscript>().player = GameObject.FindWithTag("Player");
			checkpoint.AddComponent<CheckPointLoc1TouchEffect>();
			sound = Layout.Make("Sound", typeof(SoundTriggerScript), typeof(AudioSource));
		});
		// With one bubble per 0.5 s, 1.1 s gives two bubbles; the first is active and has risen
		// from the emitter's y = -10 toward y = 10.
		Host.Run(1.1f);
		bubbleemitterscript bubbles = emitter.GetComponent<bubbleemitterscript>();
		Assert.Equal(2, bubbles.bubbleArr.length);
		GameObject first = (GameObject)bubbles.bubbleArr[0];
		Assert.True(first.active);
		Assert.True(first.transform.position.y > -10);

		checkpoint.GetComponent<checkpointscript>().onPlayerCollision(Vector3.zero, 0);
		Host.Frame();
		// One frame after the touch the checkpoint is turned 47°, and 0.6 s later it is back at 0°
		// with rotationFinished set.
		Assert.Equal(47f, checkpoint.transform.eulerAngles.y, 1);
		Host.Run(0.6f);
		Assert.True(checkpoint.GetComponent<CheckPointLoc1TouchEffect>().rotationFinished);
		Assert.Equal(0f, checkpoint.transform.eulerAngles.y, 1);

		SoundTriggerScript trigger = sound.GetComponent<SoundTriggerScript>();
		// While the sound object is the active object, activePlay loops activeSound; once the
		// active object is cleared, one frame switches the clip to outSound and stops playing.
		hero.GetComponent<playerphysics>().setActiveObject(sound);
		trigger.activePlay();
		Assert.Same(trigger.activeSound, sound.audio.clip);
		Assert.True(sound.audio.loop);
		hero.GetComponent<playerphysics>().setActiveObject(null);
		Host.Frame();
		Assert.Same(trigger.outSound, sound.audio.clip);
		Assert.False(trigger.isPlaying);
	}

	[Fact]
	public void FadeFloatingTextAndTheEnlargingButtonShowOnScreen()
	{
		GameObject button = null;
		// Uses a bare Menu scene rather than a level, so Reset is called here.
		Scenes.Reset();
		Host.Scene("Menu", () =>
		{
			GameObject cam = Layout.Camera(10, typeof(testFloatTextCamScript));
			cam.GetComponent<testFloatTextCamScript>().floatTextPrefab = Scenes.Prefab("FloatText", typeof(FloatText));
			Layout.Make("GestureHandler_Click", typeof(GestureHandler_Click_Script));
			button = Layout.Box("Button", new Vector3(5, 0, 0), new Vector3(2, 2, 1), false, typeof(DragEnlargeButtonScript));
			Layout.Make("Fonts", typeof(FontsCollection));
		});
		Host.LoadLevel("Menu");
		// After one frame the fade draws a full-screen-width image, the floating text shows its
		// line, and the static screenTextSkin is the collection's big skin.
		FadeScript.fadeOut();
		Host.Frame();
		Assert.Contains("U r amazing!", Host.Texts());
		GameObject text = GameObject.Find("FloatText(Clone)");
		float y = text.transform.position.y;
		Assert.Contains(Host.Drawn(), d => d.image != null && d.rect.width == Screen.width);
		Assert.Same(GameObject.Find("Fonts").GetComponent<FontsCollection>().screenTextSkinBig, FontsCollection.screenTextSkin);

		Host.Press(Layout.OnScreen(button));
		Host.Frame();
		// A press scales the button by 1.3: (2, 2, 1) becomes (2.6, 2.6, 1.3). Dragging off
		// restores it, and a release back on the button leaves it at its normal size.
		Assert.Equal(new Vector3(2.6f, 2.6f, 1.3f), button.transform.localScale);
		Host.Drag(new Vector2(10, 10));
		Host.Frame();
		Assert.Equal(new Vector3(2, 2, 1), button.transform.localScale);
		Host.Drag(Layout.OnScreen(button));
		Host.Release(Layout.OnScreen(button));
		Host.Frame();
		Assert.Equal(new Vector3(2, 2, 1), button.transform.localScale);

		// After 0.6 s the fade object and its image are gone and the text has risen; one second
		// later the text object is destroyed.
		Host.Run(0.6f);
		Assert.True(GameObject.Find("Fade") == null);
		Assert.DoesNotContain(Host.Drawn(), d => d.image != null && d.rect.width == Screen.width);
		Assert.True(text.transform.position.y > y);
		Host.Run(1);
		Assert.True(text == null);
		Assert.DoesNotContain("U r amazing!", Host.Texts());
		Host.LoadLevel("Other");
		// Fonts survives a level load.
		Assert.True(GameObject.Find("Fonts") != null);
	}

	[Fact]
	public void APressStartsWritingNumberedScreenshots()
	{
		// Screenshots are written relative to the working directory, so the test switches into a
		// fresh temporary folder. The finally block restores the directory and deletes the folder.
		string dir = Path.Combine(Path.GetTempPath(), "screenshots-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		string cwd = Directory.GetCurrentDirectory();
		try
		{
			Directory.SetCurrentDirectory(dir);
			Scenes.Reset();
			Host.Scene("lvl", () => Layout.Camera(10, typeof(ScreenShotsScript)));
			Host.LoadLevel("lvl");
			Host.Run(0.2f);
			Assert.Empty(Directory.GetFiles(dir));
			Assert.Equal(256, Screen.width);
			// Nothing is written before the press. After it, 0.2 s of frames yield four to six
			// numbered files, starting at scr0.png.
			Host.Press(new Vector2(10, 10));
			Host.Run(0.2f);
			Assert.InRange(Directory.GetFiles(dir, "scr*.png").Length, 4, 6);
			Assert.True(File.Exists(Path.Combine(dir, "scr0.png")));
		}
		finally
		{
			Directory.SetCurrentDirectory(cwd);
			Directory.Delete(dir, true);
		}
	}
}
