/*
 * Exercises the menu parts against a bare scene holding a camera with a gameStateStore and the two
 * gesture handler objects. Released fakes a GUI mouse-up at one point and asks WorldButton.check
 * whether it fires. The click test tells a click from a touch-out by the distance between press
 * and release. The swipe test reads each step and the final direction from the drag points.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The rules the menus rest on: WorldButton's hit test and hide/show, the click-versus-swipe
// distance and the swipe direction of the gesture handlers.
public class MenuRulesTests
{
	static gameStateStore state;

	static void Scene()
	{
		Scenes.Reset();
		state = Layout.Camera(10, typeof(gameStateStore)).GetComponent<gameStateStore>();
		Layout.Make("GestureHandler_Click", typeof(GestureHandler_Click_Script));
		Layout.Make("GestureHandler_Swipe", typeof(GestureHandler_Swipe_Script));
		Host.Frame();
	}

	static bool Released(WorldButton button, float x, float y)
	{
		Event.current = new Event();
		Event.current.type = EventType.MouseUp;
		Event.current.mousePosition = new Vector2(x, y);
		bool pressed = button.check();
		// Cleared so the faked release does not outlive this single check.
		Event.current = null;
		return pressed;
	}

	[Fact]
	public void AWorldButtonAnswersAReleaseInsideItsScreenRectExceptWhileLoading()
	{
		Scene();
		GameObject gizmo = Layout.Box("Gizmo", new Vector3(3, 2, 0), Vector3.one, false);
		WorldButton button = new WorldButton(gizmo, new Rect(0, 0, 4, 2), new GUIStyle(), false);
		// 32 pixels a world unit: 4 x 2 units is 128 x 64 pixels around (576, 256) in GUI space.
		Assert.Equal(128f, button.rect.width, 2);
		Assert.True(Released(button, 576, 256));
		// Half of 128 x 64 is 64 x 32, so the edges are x 512 to 640 and y 224 to 288. That puts
		// (513, 225) just inside, and x 505 and y 290 just outside.
		Assert.True(Released(button, 513, 225));
		Assert.False(Released(button, 505, 256));
		Assert.False(Released(button, 576, 290));
		state.setLoading(true);
		Assert.False(Released(button, 576, 256));

		// check showed the button on its first call, 100 further back; each change moves it again.
		Assert.Equal(100f, gizmo.transform.position.z);
		button.hide(true);
		Assert.False(gizmo.renderer.enabled);
		Assert.Equal(0f, gizmo.transform.position.z);
		// Hiding an already hidden button does not move it a second time.
		button.hide(true);
		Assert.Equal(0f, gizmo.transform.position.z);
		button.hide(false);
		Assert.True(gizmo.renderer.enabled);
		Assert.Equal(100f, gizmo.transform.position.z);
	}

	[Fact]
	public void AReleaseWithinAHundredPixelsOfThePressIsAClick()
	{
		Scene();
		GestureHandler_Click_Script click = GameObject.Find("GestureHandler_Click").GetComponent<GestureHandler_Click_Script>();
		List<string> heard = new List<string>();
		click.Clicked += p => heard.Add("click");
		click.onTouchOut += p => heard.Add("out");
		Host.Press(new Vector2(100, 300));
		// From (100, 300) to (160, 220) is a 60-80-100 triangle, exactly 100 pixels, which still
		// counts as a click and is kept in lastClickDS. A release 101 pixels away gives only the
		// touch-out.
		Host.Release(new Vector2(160, 220));
		Host.Frame();
		Assert.Equal(new[] { "click", "out" }, heard);
		Assert.Equal(100f, GestureHandler_Click_Script.lastClickDS, 3);
		heard.Clear();
		Host.Press(new Vector2(100, 300));
		Host.Release(new Vector2(201, 300));
		Host.Frame();
		Assert.Equal(new[] { "out" }, heard);
	}

	[Fact]
	public void ASwipeGoesTheWayOfItsLastDragPoint()
	{
		Scene();
		GestureHandler_Swipe_Script swipe = GameObject.Find("GestureHandler_Swipe").GetComponent<GestureHandler_Swipe_Script>();
		List<string> heard = new List<string>();
		swipe.SwipedLeft += ds => heard.Add("left " + ds.x);
		swipe.SwipedRight += ds => heard.Add("right " + ds.x);
		swipe.NoSwiped += () => heard.Add("none");
		swipe.Swiped += (ds, p, s, l) => heard.Add("drag " + ds.x);
		// Each drag reports its step from the previous point: 500 to 450 is -50, then -30. The
		// release ignores its own point at 700 and reports the total to the last drag, 420 - 500 =
		// -80. A 30-pixel drag is a right swipe, and a 1-pixel one is no swipe.
		Host.Press(new Vector2(500, 300));
		Host.Drag(new Vector2(450, 300));
		Host.Drag(new Vector2(420, 300));
		Host.Release(new Vector2(700, 300));
		Host.Press(new Vector2(500, 300));
		Host.Drag(new Vector2(530, 300));
		Host.Release(new Vector2(530, 300));
		Host.Press(new Vector2(500, 300));
		Host.Drag(new Vector2(501, 300));
		Host.Release(new Vector2(501, 300));
		Host.Frame();
		Assert.Equal(new[] { "drag -50", "drag -30", "left -80", "drag 30", "right 30", "drag 1", "none" }, heard);
	}
}
