/*
 * Checks playerphysics and activeobjectinterface directly. Each test rebuilds a flight level
 * through Still, which keeps the hero and its playerphysics in static fields. The test then sets a
 * velocity or position, calls one check and asserts the outcome. These shared static fields depend
 * on the assembly-wide switch in Scenes that turns off parallel test runs.
 */
using UnityEngine;
using Xunit;

// The rules the gameplay rests on: playerphysics' look-ahead collision test, the kill borders and
// the ghost borders, and activeobjectinterface's dispatch by id.
public class PhysicsRulesTests
{
	static GameObject hero;
	static playerphysics physics;

	/// <summary>
	/// Builds the level with the hero at rest at x = -10 and runs one frame before the test calls
	/// into the physics.
	/// </summary>
	static void Still(System.Action layout)
	{
		hero = Scenes.Flight(0, layout);
		physics = hero.GetComponent<playerphysics>();
		Host.Frame();
	}

	[Fact]
	public void TheCollisionTestLooksTwoStepsAheadOnLayerZeroAgainstTheMotion()
	{
		GameObject wall = null;
		Still(() => wall = Layout.Box("Wall", new Vector3(-9, 0, 0), new Vector3(1, 4, 1), true));
		// The wall's near face is at x = -9.5, half a unit right of the hero's centre: a speed of
		// 10 falls short, 20 reaches it, and -20 points away from it.
		physics.setPlayerV(new Vector3(10, 0, 0));
		Assert.False(physics.checkCollision());
		physics.setPlayerV(new Vector3(-20, 0, 0));
		Assert.False(physics.checkCollision());
		physics.setPlayerV(new Vector3(20, 0, 0));
		Assert.True(physics.checkCollision());
		Assert.Equal(wall.collider, physics.getHit().collider);
		Assert.Equal(new Vector3(-1, 0, 0), physics.getHit().normal);
		// Layer 9 is outside the collision test, and with zero velocity even a layer 0 wall gives
		// no hit, so the look-ahead depends on the motion.
		wall.layer = 9;
		Assert.False(physics.checkCollision());
		physics.setPlayerV(Vector3.zero);
		wall.layer = 0;
		Assert.False(physics.checkCollision());
	}

	[Fact]
	public void LeavingTheBoxByMoreThanOneUnitKillsExceptAtTheTopAndAGhostIsHeldInside()
	{
		Still(() => { });
		// The level box is 60 by 40 about the origin, so its edges are at ±30 and ±20: 21.5 above
		// the top survives, 0.9 past the left edge survives, and 1.1 below the bottom kills.
		hero.transform.position = new Vector3(0, 21.5f, 0);
		physics.checkKillBorders();
		Assert.False(physics.isDead());
		hero.transform.position = new Vector3(-30.9f, 0, 0);
		physics.checkKillBorders();
		Assert.False(physics.isDead());
		hero.transform.position = new Vector3(0, -21.1f, 0);
		physics.checkKillBorders();
		Assert.True(physics.isDead());

		// Rebuilt because the hero is already dead.
		Still(() => { });
		hero.transform.position = new Vector3(31.1f, 0, 0);
		physics.checkKillBorders();
		Assert.True(physics.isDead());

		Still(() => { });
		// Ghost borders pull the hero back to one unit inside each edge, (29, 19) and (-29, -19),
		// and zero its velocity.
		physics.setPlayerV(new Vector3(5, 5, 0));
		hero.transform.position = new Vector3(40, 25, 0);
		physics.checkGhostBorders();
		Assert.Equal(new Vector3(29, 19, 0), hero.transform.position);
		Assert.Equal(Vector3.zero, physics.getPlayerV());
		hero.transform.position = new Vector3(-40, -25, 0);
		physics.checkGhostBorders();
		Assert.Equal(new Vector3(-29, -19, 0), hero.transform.position);
	}

	[Fact]
	public void ObjectsAnswerByTheirIdAndAGhostTouchesOnlyTheGoal()
	{
		GameObject stick = null, goal = null, plain = null;
		Still(() =>
		{
			stick = Scenes.LevelObject("Stick", new Vector3(-11, 0, 0), new Vector3(1, 4, 1), false, typeof(stickscript));
			goal = Scenes.LevelObject("Goal", new Vector3(10, 0, 0), Vector3.one, false, typeof(goalscript));
			plain = Layout.Make("Plain", typeof(activeobjectinterface));
		});
		activeobjectinterface stickId = stick.GetComponent<activeobjectinterface>();
		Assert.Equal(2, stickId.getActiveObjectId());
		Assert.Equal(8, goal.GetComponent<activeobjectinterface>().getActiveObjectId());
		Assert.Equal(-1, plain.GetComponent<activeobjectinterface>().getActiveObjectId());
		plain.GetComponent<activeobjectinterface>().collidePlayer(plain);

		// ghostMode is static, so it is cleared again before NoErrors; a ghost hitting the stick
		// leaves no active object, while the goal still completes the level.
		gameStateStore.ghostMode = true;
		physics.setPlayerV(new Vector3(-1, 0, 0));
		stickId.collidePlayer(stick);
		Assert.Null(physics.getActiveObject());
		goal.GetComponent<activeobjectinterface>().collidePlayer(goal);
		Assert.True(Camera.main.GetComponent<gameStateStore>().isComplete());
		gameStateStore.ghostMode = false;
		Scenes.NoErrors();
	}
}
