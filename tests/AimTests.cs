/*
 * Drives the aiming touch control on a level through the host's simulated presses, drags and
 * touches, and checks what the scene does in return. The first test follows a drag from the arrow
 * and trajectory dots to the release and the shot; the second covers presses that must not aim;
 * the third covers two-finger pan and zoom. Each test first calls RestOnWall, which rebuilds the
 * scene and refills the static hero, touch and state fields that the asserts read.
 */
using UnityEngine;
using Xunit;

// Job 7: aim and shoot, through touchscript on the level box.
public class AimTests
{
	/// <summary>
	/// Shared by all three tests and replaced by every RestOnWall call, so they are only meaningful
	/// after that setup.
	/// </summary>
	static GameObject hero;
	static touchscript touch;
	static gameStateStore state;

	// The hero resting on a wall in the middle of a 40 x 40 level box, tall enough for the camera to
	// zoom out.
	static void RestOnWall()
	{
		// Reset runs first so the scene built below starts from an empty host; the location and
		// level ids are written before LoadLevel builds the scene.
		Scenes.Reset();
		PlayerPrefs.SetInt("CurrentLocId", 1);
		PlayerPrefs.SetInt("CurrentLvlId", 2);
		Host.Scene("lvl", () =>
		{
			// Orthographic size 10 is the starting zoom; the pan-and-zoom test expects the camera
			// never to zoom in past it.
			Layout.Camera(10, typeof(gameStateStore), typeof(camerascript), typeof(gamescreengui));
			hero = Scenes.Level(new Vector3(0, 3, 0), new Vector3(40, 40, 1));
			touch = GameObject.Find("TouchTrigger").GetComponent<touchscript>();
			// Four trajectory dots made from the JumpPoint prefab; the aim test reads the last
			// one, index 3.
			touch.jumpPointArr = new GameObject[4];
			touch.jumpPointPrefab = Scenes.Prefab("JumpPoint", typeof(Renderer)).transform;
			// The wall lies at the origin under the hero, which starts at height 3, so after the
			// one-second run the hero rests on it and it is the active object.
			Scenes.LevelObject("Wall", Vector3.zero, new Vector3(10, 1, 1), true, typeof(wallscript));
		});
		Host.LoadLevel("lvl");
		state = Camera.main.GetComponent<gameStateStore>();
		Host.Run(1);
	}

	static Vector2 At(Vector3 world) { return Camera.main.WorldToScreenPoint(world); }

	[Fact]
	public void ADragAimsTheArrowAndTheTrajectoryAndTheReleaseShootsAlongIt()
	{
		RestOnWall();
		playerphysics physics = hero.GetComponent<playerphysics>();
		Assert.Equal("Wall", physics.getActiveObject().name);
		Vector3 from = hero.transform.position;
		Vector3 aim = new Vector3(-2, 3, 0);

		// The press starts one unit up and left of the hero and the drag ends at hero + aim, so
		// the aim (-2, 3) has length about 3.61, the expected x scale of the arrow.
		Host.Press(At(from + new Vector3(-1, 1, 0)));
		Host.Frame();
		Host.Drag(At(from + aim));
		Host.Frame();
		Assert.NotNull(touch.arrow);
		Assert.Equal(aim.magnitude, touch.arrow.transform.localScale.x, 2);
		// Expected launch velocity is 0.2 × |aim| × 28 along the aim, about 20.19 here; the fourth
		// dot is expected at the hero plus that velocity, 20 units lower.
		Vector3 v = 0.2f * aim.magnitude * 28 * aim.normalized;
		Vector3 last = from + v + new Vector3(0, -20, 0);
		Assert.True(touch.jumpPointArr[3].active);
		Assert.Equal(last.x, touch.jumpPointArr[3].transform.position.x, 2);
		Assert.Equal(last.y, touch.jumpPointArr[3].transform.position.y, 2);

		Host.Release(At(from + aim));
		Host.Frame();
		Assert.Null(physics.getActiveObject());
		Vector3 shot = physics.getPlayerV();
		// After release the hero leaves the wall at 28 × |aim| / 5, the same 0.2 factor, about
		// 20.19, heading along the aim.
		Assert.Equal(28 * aim.magnitude / 5, shot.magnitude, 2);
		Assert.Equal(aim.normalized.x, shot.normalized.x, 3);
		Assert.False(touch.jumpPointArr[3].active);
		Scenes.NoErrors();
	}

	[Fact]
	public void TapsOnTheMenuBarOrWhilePausedOrSlowedDoNotAim()
	{
		RestOnWall();
		Vector3 from = hero.transform.position;
		// Five pixels below the top edge lies on the menu bar, where a press must not create an
		// arrow.
		Host.Press(new Vector2(Screen.width / 2, Screen.height - 5));
		Host.Frame();
		Assert.Null(touch.arrow);
		Host.Release(new Vector2(Screen.width / 2, Screen.height - 5));
		Host.Frame();

		// Paused, then slowed to time scale 0.5: the same press makes no arrow in either case, and
		// only at time scale 1 does it aim.
		state.setPause(true);
		Host.Press(At(from + new Vector3(-2, 2, 0)));
		Host.Frame();
		Assert.Null(touch.arrow);
		state.setPause(false);
		Time.timeScale = 0.5f;
		Host.Press(At(from + new Vector3(-2, 2, 0)));
		Host.Frame();
		Assert.Null(touch.arrow);

		Time.timeScale = 1;
		Host.Press(At(from + new Vector3(-2, 2, 0)));
		Host.Frame();
		Assert.NotNull(touch.arrow);
	}

	[Fact]
	public void TwoFingersPanAndZoomTheCameraAndLiftingThemRecentresIt()
	{
		RestOnWall();
		// The first frame records the two fingers at x 400 and 600; then the left finger moves 20
		// pixels left, and two frames later the camera is expected 2 units to the right of the
		// hero.
		Host.SetTouches(new Touch(new Vector2(400, 300), TouchPhase.Moved), new Touch(new Vector2(600, 300), TouchPhase.Moved));
		Host.Frame();
		Host.SetTouches(new Touch(new Vector2(380, 300), TouchPhase.Moved), new Touch(new Vector2(600, 300), TouchPhase.Moved));
		Host.Frame();
		Host.Frame();
		Assert.Equal(hero.transform.position.x + 2, Camera.main.transform.position.x, 3);
		// Spreading the fingers cannot zoom in past size 10; pinching 50 pixels closer zooms out by 1.
		Assert.Equal(10f, Camera.main.orthographicSize);
		Host.SetTouches(new Touch(new Vector2(450, 300), TouchPhase.Moved), new Touch(new Vector2(600, 300), TouchPhase.Moved));
		Host.Frame();
		Assert.Equal(11f, Camera.main.orthographicSize, 3);

		// With no touches left, two frames bring the camera back over the hero.
		Host.SetTouches();
		Host.Frame();
		Host.Frame();
		Assert.Equal(hero.transform.position.x, Camera.main.transform.position.x, 3);
	}
}
