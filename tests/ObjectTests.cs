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
		Host.Reset();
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

	static void NoErrors() { Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors)); }

	[Fact]
	public void AStickyWallStopsTheHeroAndLaunchesItAlongTheShot()
	{
		GameObject stick = Reach(typeof(stickscript), new Vector3(5, 0, 0), new Vector3(1, 8, 1), Vector3.zero, new Vector3(15, 0, 0));
		Host.Run(0.5f);
		Assert.Equal(stick, physics.getActiveObject());
		Assert.Equal(Vector3.zero, physics.getPlayerV());
		Assert.InRange(hero.transform.position.x, 3.5f, 4.6f);

		physics.shoot(new Vector3(-5, 5, 0));
		Assert.Null(physics.getActiveObject());
		Assert.Equal(25 * Mathf.Sqrt(50) / 5, physics.getPlayerV().magnitude, 2);
		NoErrors();
	}

	[Fact]
	public void AnIceBlockHoldsTheHeroOnceAndBreaksOnTheSecondLanding()
	{
		GameObject ice = Reach(typeof(icescript), Vector3.zero, new Vector3(4, 1, 1), new Vector3(0, 3, 0), Vector3.zero,
			o =>
			{
				o.GetComponent<icescript>().texArr = new Texture[] { new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1) };
				o.GetComponent<icescript>().collisionBlowPrefab = Blow();
			});
		icescript script = ice.GetComponent<icescript>();
		Host.Run(1);
		Assert.Equal(1, script.state);
		Assert.Equal(ice, physics.getActiveObject());
		Assert.Same(script.texArr[1], ice.renderer.material.mainTexture);

		physics.shoot(new Vector3(0, 5, 0));
		Host.Run(2);
		Assert.True(script.broken);
		Assert.Equal(-1000f, ice.transform.position.z);
		Assert.True(hero.transform.position.y < -1);
		NoErrors();
	}

	[Fact]
	public void AJumperThrowsTheHeroBackUpFasterThanItFell()
	{
		GameObject jumper = Reach(typeof(jumperscript), Vector3.zero, new Vector3(4, 1, 1), new Vector3(0, 4, 0), Vector3.zero,
			o =>
			{
				o.AddComponent<MeshFilter>();
				o.AddComponent<JumperBangScript>();
			});
		float fastestUp = 0;
		for (int i = 0; i < 50; i++)
		{
			Host.Frame();
			fastestUp = Mathf.Max(fastestUp, physics.getPlayerV().y);
		}
		// Falling 3 units gives about 15.5; the jumper doubles it.
		Assert.InRange(fastestUp, 28f, 35f);
		Assert.True(hero.transform.position.y > 4);
		NoErrors();
	}

	[Fact]
	public void AFlyFieldCatchesTheHeroAndLetsItShootInTheAir()
	{
		GameObject fly = Reach(typeof(flyscript), Vector3.zero, new Vector3(6, 6, 1), new Vector3(0, 5, 0), Vector3.zero);
		Host.Run(0.5f);
		Assert.Equal(fly, physics.getActiveObject());
		physics.shoot(new Vector3(3, 0, 0));
		Assert.Equal(new Vector3(25, 0, 0), physics.getPlayerV());
		NoErrors();
	}

	[Fact]
	public void AGravityFieldTurnedUpPushesTheFallingHeroBackUp()
	{
		GameObject gravity = Reach(typeof(gravityscript), Vector3.zero, new Vector3(6, 6, 1), new Vector3(0, 5, 0), Vector3.zero,
			o => o.transform.eulerAngles = new Vector3(0, 0, 90));
		Host.Run(0.3f);
		Assert.Equal(gravity, physics.getActiveObject());
		Host.Run(0.3f);
		Assert.True(physics.getPlayerV().y > 0);
		NoErrors();
	}
}
