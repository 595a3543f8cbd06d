/*
 * Each test builds a new Scene, whose constructor resets the engine's static clock and script
 * list, then advances it with Engine.Run and text commands and checks the objects Scene exposes.
 * Played runs ten seconds so that the intro is over, and Crushed then sets a boulder size and
 * crushes. Runs are counted in fixed .02 s steps, so Run (2.1f) is 105 steps.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// One class: the tests share the engine's static frame loop.
public class GameTests
{
	static Scene Played ()
	{
		Scene scene = new Scene ();
		Engine.Run (10);
		return scene;
	}

	static Scene Crushed (float size)
	{
		Scene scene = Played ();
		scene.Command ("size " + size);
		scene.Command ("crush");
		return scene;
	}

	static float[] Sizes (Scene scene) => scene.Rocks ().Select (r => r.localScale.x).ToArray ();

	[Fact]
	public void Intro ()
	{
		Scene scene = new Scene ();
		Light[] lights = scene.intro.SceneLights;
		Engine.Run (.6f);
		float early = lights [0].intensity;
		Engine.Run (.4f);
		// The first light must already be lit at .6 s, yet be at least .5 brighter by 1 s, while
		// the second light is still dark.
		Assert.InRange (early, .01f, lights [0].intensity - .5f);
		Assert.Equal (0, lights [1].intensity);
		Engine.Run (9);
		Assert.All (lights, l => Assert.Equal (1, l.intensity));
		Assert.True (scene.intro.MainUI.activeSelf && scene.intro.InternalObjects.All (o => o.activeSelf));
		Assert.DoesNotContain (scene.intro.BGDetailObjects, o => o);
		Assert.Equal (new [] { 1f }, Sizes (scene));
		// The intro's own GameObject counts as destroyed once the intro has finished.
		Assert.False (scene.intro.gameObject);
	}

	[Fact]
	public void BoulderSize ()
	{
		Scene scene = Played ();
		scene.Command ("size 0.5");
		Assert.Equal (new [] { .5f }, Sizes (scene));
		scene.Command ("reset");
		Assert.Equal (new [] { .5f }, Sizes (scene));
	}

	[Fact]
	public void Gap ()
	{
		Scene scene = Played ();
		scene.Command ("gap 3");
		// The anchor moves down by the gap: gap 3 puts it at y = -3.
		Assert.Equal (-3, scene.sliders.GapAnchor.transform.position.y);
	}

	[Fact]
	public void Hardness ()
	{
		Scene scene = Crushed (1);
		scene.Command ("hardness 4");
		Engine.Run (2.1f);
		Assert.Single (scene.Rocks ());
		Engine.Run (2);
		// In Crush, hardness 1 has split the rock by 2.1 s; hardness 4 keeps it whole at that time
		// and splits it by 4.1 s.
		Assert.Equal (2, scene.Rocks ().Length);
	}

	[Fact]
	public void PanelHover ()
	{
		Scene scene = Played ();
		scene.Command ("leave");
		scene.Command ("hover 1");
		Assert.False (scene.sliders.panelInputs [1].activeSelf);
		Assert.True (scene.sliders.SlidersGO [1].activeSelf);
		scene.Command ("leave");
		Assert.True (scene.sliders.panelInputs [1].activeSelf);
		Assert.False (scene.sliders.SlidersGO [1].activeSelf);
	}

	[Fact]
	public void Crush ()
	{
		Scene scene = Crushed (1);
		Assert.NotNull (scene.Rocks () [0].GetComponent<LiveRockB> ());
		Assert.True (scene.spawner.MovingJaw.GetComponent<AudioSource> ().isPlaying);
		Assert.True (scene.spawner.MovingJaw.GetComponent<Animation> ().isPlaying);
		Engine.Run (2.1f);
		// The size-1 rock has split into two pieces, each scaled by 1 / 1.4, about .714.
		Assert.Equal (new [] { 1 / 1.4f, 1 / 1.4f }, Sizes (scene));
		AudioSource split = scene.spawner.GetComponent<AudioSource> ();
		Assert.True (split.isPlaying);
		// These are the values for size 1; CrushingRules checks that size 2 doubles the volume to
		// .574 and sets the pitch to 1 - .574 = .426.
		Assert.Equal (new [] { .287f, 1.5f }, new [] { split.volume, split.pitch });
		Engine.Run (1.8f);
		Assert.False (scene.spawner.ResetButton.activeSelf);
		Engine.Run (.2f);
		// The reset button appears between 3.9 s and 4.1 s after the crush.
		Assert.True (scene.spawner.ResetButton.activeSelf);
	}

	[Fact]
	public void Reset ()
	{
		Scene scene = Crushed (1);
		Engine.Run (3);
		scene.Command ("reset");
		Assert.Equal (new [] { 1f }, Sizes (scene));
		Assert.Null (scene.Rocks () [0].GetComponent<LiveRockB> ());
		Assert.False (scene.spawner.MovingJaw.GetComponent<AudioSource> ().isPlaying);
		Assert.False (scene.spawner.MovingJaw.GetComponent<Animation> ().isPlaying);
		Assert.Equal (0, RockSpawnControllerB.physicalShards);
	}

	[Fact]
	public void Rollover ()
	{
		Scene scene = Played ();
		Animator animator = scene.crushButton.GetComponentInChildren<Animator> ();
		Animation animation = scene.crushButton.GetComponentInChildren<Animation> ();
		animation.Play ();
		scene.Command ("rollover off");
		Assert.False (animator.enabled || animation.isPlaying);
		scene.Command ("rollover on");
		Assert.True (animator.enabled);
	}

	[Fact]
	public void Quit ()
	{
		Played ().Command ("quit");
		Engine.Run (1);
		// After "quit", Run advances no time, so the clock stays at the ten seconds Played ran.
		Assert.Equal (10, Time.time, .01f);
	}

	[Fact]
	public void CrushingRules ()
	{
		Scene scene = Crushed (.3f);
		Engine.Run (3);
		Assert.Empty (scene.Rocks ());

		// A new Scene clears the engine, so the previous scene's scripts stop running.
		scene = Crushed (1);
		Engine.Run (10);
		// A size-1 rock ends as 32 pieces, and the static shard count agrees.
		Assert.Equal (32, scene.Rocks ().Length);
		Assert.Equal (32, RockSpawnControllerB.physicalShards);

		scene = Crushed (1);
		Engine.Run (.1f);
		// Dropping the rock to y = -20 removes it within .1 s and brings the shard count back to
		// 0.
		scene.Rocks () [0].position = new Vector3 (0, -20, 0);
		Engine.Run (.1f);
		Assert.Empty (scene.Rocks ());
		Assert.Equal (0, RockSpawnControllerB.physicalShards);

		scene = Crushed (2);
		Engine.Run (4.1f);
		AudioSource split = scene.spawner.GetComponent<AudioSource> ();
		Assert.Equal (.574f, split.volume);
		Assert.Equal (1 - .574f, split.pitch, .0001f);
	}
}
