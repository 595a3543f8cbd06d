/*
 * Builds the crusher scene from GameObjects (intro, rock spawner, slider panel, crush and quit
 * buttons, short generated audio clips) and links their fields so the scripts can reach one
 * another. Command turns a text line into a call on those scripts, and Status reads their state
 * back as one line. Rocks are the direct children of the spawner's transform, which both Status
 * and the tests read.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// The crusher scene as the editor would hold it, and the events that its controls send.
public class Scene
{
	public CCIntroController intro;
	public RockSpawnControllerB spawner;
	public CCSliderControl sliders;
	public AnimateButton crushButton;
	public QuitOnClick quitButton;

	public Scene ()
	{
		// Each MonoBehaviour adds itself to Engine.scripts when it is constructed, so the clear
		// has to come before the first AddComponent of a script; clearing later would drop this
		// scene's own scripts.
		Engine.Clear ();
		intro = Make ("Intro").AddComponent<CCIntroController> ();
		intro.gameObject.AddComponent<AudioSource> ().clip = Clip (1);
		intro.LightsOnSFX = Clip (.5f);
		intro.HeavySlide = Clip (6);
		intro.HeavySlam = Clip (1);
		intro.HeavyEquipment = Make ("HeavyEquipment");
		intro.HeavyEquipment.AddComponent<Animation> ();
		intro.BGDetailObjects = new [] { Make ("BGDetail1"), Make ("BGDetail2") };
		intro.InternalObjects = new [] { Make ("Internal1", false), Make ("Internal2", false) };
		intro.SceneLights = new [] { Make ("FizzingLight").AddComponent<Light> (), Make ("Light2").AddComponent<Light> () };
		intro.MainUI = Make ("MainUI", false);

		spawner = Make ("RockSpawner").AddComponent<RockSpawnControllerB> ();
		spawner.gameObject.AddComponent<AudioSource> ().clip = Clip (.5f);
		spawner.firstBoulderPrefab = Make ("Boulder");
		spawner.SplitRockPrefab = Make ("SplitRock");
		// Instantiate copies children recursively, so each clone of this prefab gets its own Half1
		// and Half2.
		Make ("Half1").transform.SetParent (spawner.SplitRockPrefab.transform);
		Make ("Half2").transform.SetParent (spawner.SplitRockPrefab.transform);
		spawner.ResetButton = Make ("ResetButton", false);
		spawner.MovingJaw = Make ("MovingJaw");
		spawner.MovingJaw.AddComponent<AudioSource> ().clip = Clip (5);
		spawner.MovingJaw.AddComponent<Animation> ();
		intro.RockSpawnerScript = spawner;

		sliders = Make ("SliderControl").AddComponent<CCSliderControl> ();
		sliders.GapAnchor = Make ("GapAnchor");
		sliders.RockSpawner = spawner.gameObject;
		sliders.panelInputs = new [] { Make ("SizeInput"), Make ("GapInput"), Make ("HardnessInput") };
		sliders.SlidersGO = new [] { Make ("SizeSlider", false), Make ("GapSlider", false), Make ("HardnessSlider", false) };
		sliders.BoulderSizeSlider = sliders.SlidersGO [0].AddComponent<Slider> ();
		sliders.BoulderSizeSlider.value = 1;
		spawner.CControllerScript = sliders;

		crushButton = Make ("CrushButton").AddComponent<AnimateButton> ();
		GameObject crushArt = Make ("CrushButtonArt");
		crushArt.AddComponent<Animator> ();
		crushArt.AddComponent<Animation> ();
		// The crush button itself has no Animator; Status and the Rollover test reach this one
		// through the child search of GetComponentInChildren.
		crushArt.transform.SetParent (crushButton.transform);
		quitButton = Make ("QuitButton").AddComponent<QuitOnClick> ();
	}

	static GameObject Make (string name, bool active = true)
	{
		GameObject go = new GameObject (name);
		go.SetActive (active);
		return go;
	}

	// A tone whose loudness rises and falls over the clip.
	static AudioClip Clip (float seconds)
	{
		// At frequency 1000 there are n samples, so the clip's length comes back as the given
		// seconds: Clip (.5f) holds 500 samples and lasts .5 s.
		int n = (int) (seconds * 1000);
		// Math.Sin (i) advances one radian per sample, and the second factor scales it from 0 at i
		// = 0 to 1 at i = n / 2 and back toward 0.
		return new AudioClip { frequency = 1000, data = Enumerable.Range (0, n).Select (i => (float) (Math.Sin (i) * Math.Sin (Math.PI * i / n))).ToArray () };
	}

	public Transform[] Rocks () => spawner.transform.Cast<Transform> ().ToArray ();

	public void Command (string line)
	{
		string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		// v stays 0 when the second word is missing or is not a number, so a bare "wait" runs no
		// frames and a bare "hover" picks input 0.
		float.TryParse (words.ElementAtOrDefault (1), out float v);
		switch (words.FirstOrDefault ()) {
		case "size": sliders.BoulderSizeSlider.value = v; sliders.UpdateBoulderSize (v); break;
		case "gap": sliders.UpdateGapSize (v); break;
		case "hardness": spawner.UpdateRockHardness (v); break;
		case "hover": sliders.SetActiveInput ((int) v); break;
		case "leave": sliders.ClearActiveInput (); break;
		// The whole line is tested, so "rollover on" passes true, while "rollover off" or
		// "rollover on" with a trailing space passes false.
		case "rollover": crushButton.BeginAnimation (line.EndsWith ("on")); break;
		case "crush": spawner.ActivateFirstRock (); break;
		case "reset": spawner.ResetScene (); break;
		case "quit": quitButton.Quit (); break;
		case "wait": Engine.Run (v); break;
		}
	}

	public string Status ()
	{
		AudioSource split = spawner.GetComponent<AudioSource> ();
		// details counts BGDetail objects not yet destroyed, because a destroyed GameObject
		// converts to false; slider is the index of the first active slider, or -1 when none is;
		// split shows the spawner's own AudioSource.
		return $"t={Time.time:0.00} lights={string.Join (",", intro.SceneLights.Select (l => l.intensity.ToString ("0.00")))} ui={intro.MainUI.activeSelf}"
			+ $" details={intro.BGDetailObjects.Count (o => o)} rocks=[{string.Join (",", Rocks ().Select (r => r.localScale.x.ToString ("0.00")))}]"
			+ $" shards={RockSpawnControllerB.physicalShards} gap={sliders.GapAnchor.transform.position.y:0.00} hardness={RockSpawnControllerB.rockHardness:0.00}"
			+ $" slider={Array.FindIndex (sliders.SlidersGO, s => s.activeSelf)} reset={spawner.ResetButton.activeSelf}"
			+ $" rollover={crushButton.GetComponentInChildren<Animator> ().enabled} split={split.volume:0.000}/{split.pitch:0.000} quit={Engine.quit}";
	}
}
