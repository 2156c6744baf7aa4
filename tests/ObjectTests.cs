/*
 * Puts the hero in flight toward one level object at a time and checks how that object takes hold
 * of it. Reach resets the game, stores world 1 level 2 as current, builds a level scene with the
 * hero and the object, lets an optional setup add parts before the load, and then sets the hero's
 * velocity. The hero and its physics stay in static fields for the test body. Most checks go
 * through playerphysics: getActiveObject names the object holding the hero, getPlayerV gives its
 * velocity, and shoot launches it. Blow makes the particle prefab several objects use for their
 * effect.
 */
using System;
using UnityEngine;
using Xunit;

// Job 8: the level objects that hold or move the hero, each reached by the hero in flight.
public class ObjectTests
{
	static GameObject hero;
	static playerphysics physics;

	static GameObject Reach(Type script, Vector3 at, Vector3 scale, Vector3 heroAt, Vector3 heroV, Action<GameObject> setup = null)
	{
		Scenes.Reset();
		PlayerPrefs.SetInt("CurrentLocId", 1);
		PlayerPrefs.SetInt("CurrentLvlId", 2);
		GameObject obj = null;
		Host.Scene("lvl", () =>
		{
			Layout.Camera(10, typeof(gameStateStore), typeof(camerascript), typeof(gamescreengui));
			hero = Scenes.Level(heroAt, new Vector3(60, 40, 1));
			obj = Scenes.LevelObject(script.Name, at, scale, true, script);
			if (setup != null) setup(obj);
		});
		Host.LoadLevel("lvl");
		physics = hero.GetComponent<playerphysics>();
		physics.setPlayerV(heroV);
		return obj;
	}

	static Transform Blow() { return Scenes.Prefab("Blow", typeof(EllipsoidParticleEmitter)).transform; }


	[Fact]
	public void AStickyWallStopsTheHeroAndLaunchesItAlongTheShot()
	{
		// Flying right at 15 toward a wall one unit wide at x 5, the hero stops against it with
		// zero velocity, its centre between 3.5 and 4.6.
		GameObject stick = Reach(typeof(stickscript), new Vector3(5, 0, 0), new Vector3(1, 8, 1), Vector3.zero, new Vector3(15, 0, 0));
		Host.Run(0.5f);
		Assert.Equal(stick, physics.getActiveObject());
		Assert.Equal(Vector3.zero, physics.getPlayerV());
		Assert.InRange(hero.transform.position.x, 3.5f, 4.6f);

		// Shooting frees the hero. The expected speed is 25 times the shot's length, sqrt 50, over
		// 5, which is about 35.4.
		physics.shoot(new Vector3(-5, 5, 0));
		Assert.Null(physics.getActiveObject());
		Assert.Equal(25 * Mathf.Sqrt(50) / 5, physics.getPlayerV().magnitude, 2);
		Scenes.NoErrors();
	}

	[Fact]
	public void AnIceBlockHoldsTheHeroOnceAndBreaksOnTheSecondLanding()
	{
		GameObject ice = Reach(typeof(icescript), Vector3.zero, new Vector3(4, 1, 1), new Vector3(0, 3, 0), Vector3.zero,
			o =>
			{
				// There are three textures for the ice states, and the second shows after the
				// first landing.
				o.GetComponent<icescript>().texArr = new Texture[] { new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1) };
				o.GetComponent<icescript>().collisionBlowPrefab = Blow();
			});
		icescript script = ice.GetComponent<icescript>();
		Host.Run(1);
		Assert.Equal(1, script.state);
		Assert.Equal(ice, physics.getActiveObject());
		Assert.Same(script.texArr[1], ice.renderer.material.mainTexture);

		// Shot straight up, the hero lands again, which breaks the ice, moves it to z -1000 and
		// lets the hero fall through.
		physics.shoot(new Vector3(0, 5, 0));
		Host.Run(2);
		Assert.True(script.broken);
		Assert.Equal(-1000f, ice.transform.position.z);
		Assert.True(hero.transform.position.y < -1);
		Scenes.NoErrors();
	}

	[Fact]
	public void AJumperThrowsTheHeroBackUpFasterThanItFell()
	{
		// Each pad gets a MeshFilter and a JumperBangScript beside its jumperscript.
		Action<GameObject> pad = o =>
		{
			o.AddComponent<MeshFilter>();
			o.AddComponent<JumperBangScript>();
		};
		GameObject jumper = Reach(typeof(jumperscript), Vector3.zero, new Vector3(4, 1, 1), new Vector3(0, 4, 0), Vector3.zero, pad);
		float fastestUp = 0;
		// The fastest upward speed over 50 frames is the bounce.
		for (int i = 0; i < 50; i++)
		{
			Host.Frame();
			fastestUp = Mathf.Max(fastestUp, physics.getPlayerV().y);
		}
		// Falling 3 units gives about 15.5; the jumper doubles it.
		Assert.InRange(fastestUp, 28f, 35f);
		Assert.True(hero.transform.position.y > 4);
		Scenes.NoErrors();

		// A pad away from the origin with a target up and to its right throws the hero there.
		Reach(typeof(jumperscript), new Vector3(10, -5, 0), new Vector3(4, 1, 1), new Vector3(10, -1, 0), Vector3.zero,
			o => { pad(o); o.GetComponent<jumperscript>().targetPos = new Vector3(14, -2, 0); });
		// Runs until the hero moves up, for at most one second, then checks that it also heads
		// right.
		Scenes.RunUntil(() => physics.getPlayerV().y > 0, 1);
		Assert.True(physics.getPlayerV().x > 5);
		Scenes.NoErrors();
	}

	[Fact]
	public void AFlyFieldCatchesTheHeroAndLetsItShootInTheAir()
	{
		// In a fly field a shot of (3, 0, 0) gives exactly 25 along x, so the shot's length does
		// not scale the speed here as it does on the sticky wall.
		GameObject fly = Reach(typeof(flyscript), Vector3.zero, new Vector3(6, 6, 1), new Vector3(0, 5, 0), Vector3.zero);
		Host.Run(0.5f);
		Assert.Equal(fly, physics.getActiveObject());
		physics.shoot(new Vector3(3, 0, 0));
		Assert.Equal(new Vector3(25, 0, 0), physics.getPlayerV());
		Scenes.NoErrors();
	}

	[Fact]
	public void AGravityFieldTurnedUpPushesTheFallingHeroBackUp()
	{
		// Turned 90 degrees about z, the field pushes up and reverses the caught hero's fall
		// within the next 0.3 seconds.
		GameObject gravity = Reach(typeof(gravityscript), Vector3.zero, new Vector3(6, 6, 1), new Vector3(0, 5, 0), Vector3.zero,
			o => o.transform.eulerAngles = new Vector3(0, 0, 90));
		Host.Run(0.3f);
		Assert.Equal(gravity, physics.getActiveObject());
		Host.Run(0.3f);
		Assert.True(physics.getPlayerV().y > 0);
		Scenes.NoErrors();
	}

	[Fact]
	public void ASliderCarriesTheHeroDownItsSlope()
	{
		GameObject slider = Reach(typeof(sliderscript), Vector3.zero, new Vector3(10, 0.5f, 1), new Vector3(0, 3, 0), Vector3.zero,
			o =>
			{
				// Tilted 20 degrees and flipped about y, the slider slopes down to the right. The
				// hero rides it at speed 4, (4 cos 20, -4 sin 20) ≈ (3.76, -1.37), covering 1.7 to
				// 2 units of x in 0.5 seconds.
				o.transform.eulerAngles = new Vector3(0, 180, 20);
				o.GetComponent<sliderscript>().handDistance = 0.75f;
			});
		Host.Run(0.6f);
		Assert.Equal(slider, physics.getActiveObject());
		Vector3 along = new Vector3(Mathf.Cos(20 * Mathf.PI / 180), -Mathf.Sin(20 * Mathf.PI / 180), 0) * 4;
		Assert.Equal(along.x, physics.getPlayerV().x, 1);
		Assert.Equal(along.y, physics.getPlayerV().y, 1);
		float x = hero.transform.position.x;
		Host.Run(0.5f);
		Assert.InRange(hero.transform.position.x - x, 1.7f, 2f);
		Scenes.NoErrors();
	}

	[Fact]
	public void AMeltingBlockHoldsTheHeroUntilItHasMelted()
	{
		// Two blocks share the one melting effect.
		GameObject melt = Reach(typeof(meltscript), Vector3.zero, new Vector3(4, 1, 1), new Vector3(0, 3, 0), Vector3.zero,
			o =>
			{
				foreach (GameObject block in new[] { o, Scenes.LevelObject("Melt2", new Vector3(10, 0, 0), new Vector3(4, 1, 1), true, typeof(meltscript)) })
				{
					meltscript m = block.GetComponent<meltscript>();
					m.texArr = new Texture[] { new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1) };
					m.collisionBlowPrefab = Blow();
				}
				// One MeltingPs object serves both blocks, and it must still exist once the first
				// block starts melting.
				Layout.Make("MeltingPs");
			});
		meltscript script = melt.GetComponent<meltscript>();
		Host.Run(0.6f);
		Assert.Equal(melt, physics.getActiveObject());
		Assert.True(GameObject.Find("MeltingPs") != null);
		Host.Run(0.5f);
		// Partway through, the block shows one of its later textures. Once melted it is hidden and
		// the hero drops below it.
		Assert.InRange(System.Array.IndexOf(script.texArr, melt.renderer.material.mainTexture), 1, 3);
		Host.Run(1);
		Assert.True(script.melted);
		Assert.False(melt.renderer.enabled);
		Assert.True(hero.transform.position.y < 0);
		Scenes.NoErrors();
	}

	[Fact]
	public void AnElevatorCarriesTheHeroThatLandsOnIt()
	{
		ElevatorScript script = null;
		// A wall with an ElevatorScript added and startAfterTouch set stays still until the hero
		// lands, then heads for x 8.
		GameObject elevator = Reach(typeof(wallscript), Vector3.zero, new Vector3(4, 1, 1), new Vector3(0, 3, 0), Vector3.zero,
			o =>
			{
				script = o.AddComponent<ElevatorScript>();
				script.finish = new Vector3(8, 0, 0);
				script.startAfterTouch = true;
			});
		Host.Run(0.6f);
		Assert.Equal(elevator, physics.getActiveObject());
		// While carried, the hero keeps its offset from the elevator.
		float offset = hero.transform.position.x - elevator.transform.position.x;
		Host.Run(1);
		Assert.True(elevator.transform.position.x > 3);
		Assert.Equal(elevator.transform.position.x + offset, hero.transform.position.x, 2);

		// It waits at its finish; after the hero's death it is back at its start and the hero
		// landing on it again sends it off toward the finish.
		Scenes.RunUntil(() => script.stop, 2);
		// Shot off at the finish, the hero is left to die and respawn. Each wait is capped at two
		// seconds.
		physics.shoot(new Vector3(5, 0, 0));
		Scenes.RunUntil(() => physics.isDead(), 2);
		Scenes.RunUntil(() => !physics.isDead(), 2);
		Assert.Equal(0f, elevator.transform.position.x);
		Host.Run(2);
		Assert.True(elevator.transform.position.x > 3);
		Scenes.NoErrors();
	}

	[Fact]
	public void ABubbleCarriesTheHeroAndPopsWhenItShoots()
	{
		GameObject bubble = Reach(typeof(bubblescript), new Vector3(0, 0, 0), new Vector3(2, 2, 1), new Vector3(0, 3, 0), Vector3.zero,
			o => o.GetComponent<bubblescript>().finish = new Vector3(0, 10, 0));
		Host.Run(0.5f);
		Assert.Equal(bubble, physics.getActiveObject());
		// While carried, the hero stays within 0.1 of the bubble's height.
		Assert.Equal(bubble.transform.position.y, hero.transform.position.y, 0.1);
		// Shooting from the bubble gives speed 30 along the shot and pops it, and the bubble
		// object is gone within 0.3 seconds.
		physics.shoot(new Vector3(1, 0, 0));
		Assert.Equal(new Vector3(30, 0, 0), physics.getPlayerV());
		Assert.True(bubble.GetComponent<bubblescript>().blowed);
		Host.Run(0.3f);
		Assert.True(bubble == null);
		Scenes.NoErrors();
	}

	[Fact]
	public void WaterSlowsTheHeroAndGivesSpeedBackWhenItLeaves()
	{
		GameObject drop = null;
		GameObject water = Reach(typeof(waterscript), new Vector3(0, -3, 0), new Vector3(10, 4, 1), new Vector3(0, 3, 0), Vector3.zero,
			o =>
			{
				o.AddComponent<MeshFilter>();
				o.AddComponent<MakeWaterScript>().waterBgPrefab = Scenes.Prefab("WaterBg", typeof(MeshFilter)).transform;
				o.GetComponent<waterscript>().player = GameObject.FindWithTag("Player");
				drop = Layout.Box("Drop", new Vector3(3, -3, 0), Vector3.one, false);
			});
		float before = 0;
		// Steps frame by frame until the water takes the hero, keeping the last falling speed
		// before entry. Entering cuts that speed to about a fifth.
		for (int i = 0; i < 30 && physics.getActiveObject() == null; i++)
		{
			before = physics.getPlayerV().y;
			Host.Frame();
		}
		Assert.Equal(water, physics.getActiveObject());
		Assert.InRange(physics.getPlayerV().y, before / 5 - 0.5f, before / 5 + 0.5f);
		Assert.True(hero.transform.Find("WaterTail").gameObject.active);
		// Another object leaving the water leaves the hero in it.
		Host.Run(0.2f);
		drop.transform.position = new Vector3(20, 10, 0);
		Host.Frame();
		Assert.Equal(water, physics.getActiveObject());

		// A shot out of the water is 12 along its direction. Leaving the water gives speed back,
		// so the upward speed ends above 12.
		physics.shoot(new Vector3(0, 1, 0));
		Assert.Equal(new Vector3(0, 12, 0), physics.getPlayerV());
		for (int i = 0; i < 50 && physics.getActiveObject() != null; i++) Host.Frame();
		Assert.Null(physics.getActiveObject());
		Assert.True(physics.getPlayerV().y > 12);
		Scenes.NoErrors();
	}

	[Fact]
	public void APortalSendsTheHeroToItsTargetAlongItsFlight()
	{
		GameObject exit = null;
		// The hero flies right at 20 from x -4 through the portal at the origin. It comes out by
		// the exit at (10, 5) still moving right, so after 0.5 seconds it is past x 11.
		Reach(typeof(portalscript), Vector3.zero, new Vector3(2, 2, 1), new Vector3(-4, 1, 0), new Vector3(20, 0, 0),
			o =>
			{
				Layout.Child(o, "PortalPS");
				exit = Layout.Make("Exit");
				exit.transform.position = new Vector3(10, 5, 0);
				o.GetComponent<portalscript>().target = exit;
				o.GetComponent<portalscript>().player = GameObject.FindWithTag("Player");
			});
		Host.Run(0.5f);
		Assert.True(hero.transform.position.x > 11);
		Assert.InRange(hero.transform.position.y, -3, 5);
		Scenes.NoErrors();
	}

	[Fact]
	public void ALeverSwitchesTheGateAndThePortalItIsLinkedTo()
	{
		GameObject gate = null, portal = null;
		GameObject lever = Reach(typeof(leverscript), Vector3.zero, new Vector3(2, 2, 1), new Vector3(0, 3, 0), Vector3.zero,
			o =>
			{
				Layout.Child(o, "LeverOn");
				Layout.Child(o, "LeverOff");
				gate = Scenes.LevelObject("Gate", new Vector3(10, 0, 0), Vector3.one, true, typeof(gatescript));
				Layout.Child(gate, "GateGrate");
				portal = Scenes.LevelObject("Portal", new Vector3(-10, 0, 0), Vector3.one, true, typeof(portalscript));
				Layout.Child(portal, "PortalPS");
				portal.GetComponent<portalscript>().player = GameObject.FindWithTag("Player");
				o.GetComponent<leverscript>().targetArray = new GameObject[] { gate, portal };
			});
		// Before the hero lands the gate is closed and its grate shows.
		Host.Frame();
		Assert.True(gate.transform.Find("GateGrate").gameObject.active);
		// Landing on the lever turns it on, opens the gate, hides the grate and switches the
		// portal off.
		Host.Run(0.6f);
		Assert.True(lever.GetComponent<leverscript>().on);
		Assert.True(lever.transform.Find("LeverOn").gameObject.active);
		Assert.True(gate.GetComponent<gatescript>().opened);
		Assert.False(gate.transform.Find("GateGrate").gameObject.active);
		Assert.False(portal.GetComponent<portalscript>().on);
		Scenes.NoErrors();
	}

	[Fact]
	public void ASpinningSphereBouncesTheHeroBackAtHalfSpeed()
	{
		Reach(typeof(spinspherescript), Vector3.zero, new Vector3(2, 2, 1), new Vector3(0, 4, 0), Vector3.zero,
			o => o.GetComponent<spinspherescript>().collisionBlowPrefab = Blow());
		float fastestUp = 0;
		for (int i = 0; i < 40; i++)
		{
			Host.Frame();
			fastestUp = Mathf.Max(fastestUp, physics.getPlayerV().y);
		}
		// Falling about 2.5 units gives about 14; half of it comes back.
		Assert.InRange(fastestUp, 6f, 8f);
		Scenes.NoErrors();
	}

	[Fact]
	public void ASpinningSpearGripsTheHeroCarriesItRoundAndFlingsItOnTheShot()
	{
		// The spear hangs under a spinning parent, turns with local rotation and has its end half
		// a unit out.
		GameObject spear = Reach(typeof(spinspearscript), Vector3.zero, new Vector3(4, 1, 1), new Vector3(0, 3, 0), Vector3.zero,
			o =>
			{
				GameObject spin = Layout.Make("Spin", typeof(spinscript));
				o.transform.parent = spin.transform;
				o.AddComponent<RotateScript>().localRotation = true;
				o.GetComponent<spinspearscript>().collisionBlowPrefab = Blow();
				Layout.Child(o, "SpearEnd").transform.localPosition = new Vector3(0.5f, 0, 0);
			});
		Host.Run(0.5f);
		Assert.Equal(spear, physics.getActiveObject());
		Assert.True(spear.GetComponent<spinspearscript>().gripped);
		Vector3 before = hero.transform.position;
		// Gripped, the hero moves more than a unit in a quarter second while staying 0.5 to 4
		// units from the centre.
		Host.Run(0.25f);
		Assert.True((hero.transform.position - before).magnitude > 1);
		Assert.InRange(hero.transform.position.magnitude, 0.5f, 4f);

		// Even a zero shot flings the hero off at speed 30.
		physics.shoot(Vector3.zero);
		Assert.Null(physics.getActiveObject());
		Assert.Equal(30f, physics.getPlayerV().magnitude, 2);
		Scenes.NoErrors();
	}
}
