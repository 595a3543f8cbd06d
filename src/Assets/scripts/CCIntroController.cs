/*
 * Runs a one-time scripted intro from Start. While the source's assigned clip plays, the first
 * scene light flickers with its loudness. The scene then lights up and the heavy equipment slides
 * in with sound. Finally it reveals the controls, has the rock spawner create the first rock, and
 * destroys its own GameObject. Every stage shares one AudioSource, so each swaps in its clip
 * before playing.
 */
using UnityEngine;
using System.Collections;

public class CCIntroController : MonoBehaviour {

	AudioSource source;
	public AudioClip LightsOnSFX;
	public RockSpawnControllerB RockSpawnerScript;
	public GameObject MainUI;
	public GameObject HeavyEquipment;
	public GameObject[] BGDetailObjects;
	public GameObject[] InternalObjects;
	public Light[] SceneLights;

	Light FizzingLight;

	public AudioClip HeavySlide;
	public AudioClip HeavySlam;

	// Use this for initialization
	void Start () {
		source = GetComponent<AudioSource>();
		// The first scene light is the one that flickers, so the intro needs at least one light.
		FizzingLight = SceneLights [0];
		introRoutineIE = IntroSequence ();
		MainRoutine = StartCoroutine (introRoutineIE);
	
	}


	private IEnumerator IntroSequence()
	{
		yield return new WaitForSeconds (.5f);
		source.Play();

		// Waits until the first clip stops, since the flicker loop ends when the source goes
		// silent.
		yield return StartCoroutine (FlickerLight ());
		ActivateLights ();

		yield return new WaitForSeconds (.5f);
		source.clip = HeavySlide;

		Animation CCZoom = HeavyEquipment.GetComponent<Animation> ();
		source.Play ();
		CCZoom.Play ();
		// Waits six seconds before the slam clip replaces the slide clip.
		yield return new WaitForSeconds (6.0f);

		source.clip = HeavySlam;
		source.Play ();
		yield return new WaitForSeconds (1f);


		DisplayControls ();
		RemoveDisposableObjects ();

		yield return new WaitForSeconds (.5f);
		StopCoroutine (MainRoutine);
		Destroy (this.gameObject);

	}


	IEnumerator introRoutineIE;
	IEnumerator pauseRoutineIE;
	Coroutine MainRoutine, PauseRoutine;
	private IEnumerator FlickerLight ()
	{	while (source.isPlaying == true) {
			GetVolumeSetLight ();
			yield return null;
		}
	}

	private void GetVolumeSetLight ()
	{

		// Reads 32 output samples from channel 1 and sets the light's intensity to their root mean
		// square times 5; for example, samples that all equal 0.2 give an RMS of 0.2 and an
		// intensity of 1.
		int qSamples = 32;
		float[] samples = new float[qSamples];
		source.GetOutputData (samples, 1); // fill array with samples
		int i;
		float sum = 0;
		for (i = 0; i < qSamples; i++) {
			sum += samples [i] * samples [i]; // sum squared samples
		}

		float rmsVal = Mathf.Sqrt (sum / qSamples); // rms = square root of average

		FizzingLight.intensity = rmsVal * 5; // set light intensity
	}

	private void ActivateLights()
	{
		PlayLightsOnSound ();

		for(int i =0, j = SceneLights.Length; i < j; ++i)
		{
			SceneLights[i].intensity = 1;
		}
	}

	private void PlayLightsOnSound()
	{
		source.clip = LightsOnSFX;
		source.Play ();
	}

	private void RemoveDisposableObjects()
	{
		for(int i = 0, j = BGDetailObjects.Length; i<j;++i)
		{
			Destroy(BGDetailObjects [i]);
		}
	}

	private void DisplayControls()
	{
		PlayLightsOnSound ();
		EnableInternalObjects ();
		MainUI.SetActive(true);
		RockSpawnerScript.CreateFreshRock ();
	}

	private void EnableInternalObjects()
	{
		for(int i = 0, j = InternalObjects.Length; i<j;++i)
		{
			InternalObjects[i].SetActive(true);
		}
	}

}
