/*
 * Covers the hazards that kill the hero and what follows a death. Fly builds a flying level
 * through Scenes.Flight at a given speed and keeps the hero, its physics and the game state in
 * static fields for the asserts. The mine test samples the death replay every frame and checks
 * that the level time, the gate and the lever go back to how they started. The other tests cover
 * fire with its burn limit, the kill gizmo and a moving saw.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Job 9: hazards and death, and the replay, respawn and restore that follow.
public class HazardTests
{
	static GameObject hero;
	static playerphysics physics;
	static gameStateStore state;

	/// <summary>
	/// speed is passed to Scenes.Flight unchanged; layout adds the level's objects inside the scene
	/// builder.
	/// </summary>
	static void Fly(float speed, Action layout)
	{
		hero = Scenes.Flight(speed, layout);
		physics = hero.GetComponent<playerphysics>();
		state = Camera.main.GetComponent<gameStateStore>();
	}

	[Fact]
	public void AMineKillsAndTheDeathReplaysTheTrailBackToTheStartAndRestoresTheObjects()
	{
		GameObject lever = null, gate = null;
		AudioClip deathClip = new AudioClip();
		Fly(5, () =>
		{
			// The hero's clips are set by hand; track 1 is its death.
			playeraudio sounds = GameObject.FindWithTag("Player").GetComponent<playeraudio>();
			sounds.manualSet = true;
			sounds.clips = new[] { new AudioClip(), deathClip };
			sounds.volumes = new float[2];
			// The lever lies on the hero's path before the mine and opens the gate through
			// targetArray.
			lever = Scenes.LevelObject("Lever", new Vector3(-2, 0, 0), new Vector3(1, 2, 1), true, typeof(leverscript));
			Layout.Child(lever, "LeverOn");
			Layout.Child(lever, "LeverOff");
			gate = Scenes.LevelObject("Gate", new Vector3(0, 10, 0), Vector3.one, true, typeof(gatescript));
			Layout.Child(gate, "GateGrate");
			lever.GetComponent<leverscript>().targetArray = new GameObject[] { gate };
			Scenes.LevelObject("Mine", new Vector3(10, 0, 0), new Vector3(1, 2, 1), true, typeof(minescript));
		});
		// At speed 5 the death comes between 3.5 and 4 seconds of level time, with the death clip
		// on the hero and the gate open.
		Scenes.RunUntil(() => physics.isDead(), 5);
		Assert.Same(deathClip, hero.audio.clip);
		Assert.True(gate.GetComponent<gatescript>().opened);
		Assert.InRange(state.getLvlTime(), 3.5f, 4f);

		// One point a second was recorded, so the replay walks back over a few of them, newest
		// first, and ends well within a second.
		List<float> replay = new List<float>();
		Scenes.RunUntil(() =>
		{
			replay.Add(hero.transform.position.x);
			return !physics.isDead();
		}, 1);
		// Each sampled x is no greater than the one before, so the replay moves backward; the
		// second to last sample is already left of 0.
		for (int i = 1; i < replay.Count; i++) Assert.True(replay[i] <= replay[i - 1]);
		Assert.True(replay[replay.Count - 2] < 0);
		// After the replay the hero is back at x -10 at rest, the level time is reset, and the
		// gate is closed again.
		Assert.Equal(new Vector3(-10, 0, 0), hero.transform.position);
		Assert.Equal(Vector3.zero, physics.getPlayerV());
		Assert.True(state.getLvlTime() < 0.1f);
		Assert.False(gate.GetComponent<gatescript>().opened);
		// The restored lever is a clone of a clone, hence the doubled suffix; the old reference
		// compares equal to null and the new lever is off.
		GameObject restoredLever = GameObject.Find("Lever(Clone)(Clone)");
		Assert.True(lever == null && restoredLever != null);
		Assert.False(restoredLever.GetComponent<leverscript>().on);
	}

	[Fact]
	public void FireBurnsTheHeroToDeathUnlessFireDownPutsItOut()
	{
		Fly(10, () =>
		{
			// A burn limit of one second; FireDown lies 5 units further on, at the origin.
			Scenes.LevelObject("Fire", new Vector3(-5, 0, 0), new Vector3(1, 2, 1), true, typeof(firescript)).GetComponent<firescript>().burnTimeLimit = 1;
			Scenes.LevelObject("FireDown", new Vector3(0, 0, 0), new Vector3(1, 2, 1), true, typeof(firedownscript));
		});
		// At speed 10 the hero catches fire with its fire tail shown, then FireDown puts it out,
		// and a further second shows it survived.
		Scenes.RunUntil(() => physics.isBurning, 1);
		Assert.True(hero.transform.Find("FireTail").gameObject.active);
		Scenes.RunUntil(() => !physics.isBurning, 1);
		Host.Run(1);
		Assert.False(physics.isDead());

		// Without FireDown the hero is still alive 0.9 seconds into the burn and dead within 0.3
		// more, around burnTimeLimit 1.
		Fly(10, () =>
			Scenes.LevelObject("Fire", new Vector3(-5, 0, 0), new Vector3(1, 2, 1), true, typeof(firescript)).GetComponent<firescript>().burnTimeLimit = 1);
		Scenes.RunUntil(() => physics.isBurning, 1);
		Host.Run(0.9f);
		Assert.False(physics.isDead());
		Scenes.RunUntil(() => physics.isDead(), 0.3f);
		Scenes.NoErrors();
	}

	[Fact]
	public void TheKillGizmoKills()
	{
		// A still hero; the kill gizmo is made after the scene has loaded, and on the next frame
		// the hero is dead and the gizmo is gone.
		Fly(0, () => { });
		Host.Frame();
		Layout.Make("KillGizmo", typeof(KillGizmoScript));
		Host.Frame();
		Assert.True(physics.isDead());
		Assert.True(GameObject.Find("KillGizmo") == null);
	}

	[Fact]
	public void AMovingSawKillsTheHeroItReaches()
	{
		GameObject saw = null;
		Fly(0, () =>
		{
			// The saw starts 4 units left and moves toward x -14 while the hero stays still.
			saw = Scenes.LevelObject("Saw", new Vector3(-4, 0, 0), new Vector3(1, 2, 1), true, typeof(minescript));
			SawMoovingScript moving = saw.AddComponent<SawMoovingScript>();
			moving.useMoovingScript = true;
			moving.stop = false;
			moving.start = saw.transform.position;
			moving.finish = new Vector3(-14, 0, 0);
		});
		Scenes.RunUntil(() => physics.isDead(), 2);
		Assert.True(saw.transform.position.x < -4);
	}
}
