/*
 * Spawns rocks as its own children and holds the static settings and live-piece counter that every
 * rock reads. Activating the first rock starts the jaw animation and shows the reset button four
 * seconds later. Reset clears all children and spawns a new inert boulder.
 */
using UnityEngine;
using System.Collections;

public class RockSpawnControllerB : MonoBehaviour {
	public static int maxShards = 32;
	public static int physicalShards;
	public static float rockHardness;
	public static float timeRate;

	public GameObject firstBoulderPrefab;
	GameObject spawnedBoulder;

	public CCSliderControl CControllerScript;

	public GameObject SplitRockPrefab;

	public GameObject ResetButton;
	IEnumerator ResetWaitIE;
	Coroutine ResetWaitRoutine;

	public  GameObject MovingJaw;
	AudioSource MovingJawAudio;
	Animation MovingJawAnim;

	AudioSource source;

	// Use this for initialization
	void Start () {
		timeRate = 1f;
		physicalShards = 0;
		rockHardness = 2f;
		source = GetComponent<AudioSource> ();
		MovingJawAudio = MovingJaw.GetComponent<AudioSource> ();
		MovingJawAnim =  MovingJaw.GetComponent<Animation> ();
	}
	
	public void CreateFreshRock()
	{
		spawnedBoulder = Instantiate (firstBoulderPrefab, transform.position, transform.rotation, transform);
		CControllerScript.SyncToNewRock (spawnedBoulder); 
	}

	public void ActivateFirstRock()
	{
		// The boulder stays inert until here, where adding the rock component gives it physics and
		// starts its damage.
		spawnedBoulder.AddComponent<LiveRockB> ();
		MovingJawAudio.Play ();
		MovingJawAnim.Play ("CCHeadSwivel");
		ResetWaitIE = ReadyResetButton();
		ResetWaitRoutine = StartCoroutine (ResetWaitIE);
	}

	IEnumerator ReadyResetButton ()
	{	yield return new WaitForSeconds (4f);
		ResetButton.SetActive(true);
		StopCoroutine(ResetWaitRoutine);
	}

	public void PlayRockSplitSound (float intensity)
	{
		source.volume = .287f * intensity;
		// Volume grows with size while pitch falls: size 0.5 gives pitch 2, and size 2 gives
		// volume 0.574 and pitch 0.426.
		if (intensity <= 1)
			source.pitch = 1 + .5f / intensity;
		else
			source.pitch = 1 -  source.volume;	

		source.Play ();
	}

	public void UpdateRockHardness(float newHardness)
	{
		rockHardness = newHardness;
	}

	public void ResetScene(){
		Time.timeScale = 0;
		// The counter is zeroed by hand because children destroyed here never reach their own
		// decrement.
		physicalShards = 0;
		MovingJawAudio.Stop ();
		MovingJawAnim.Stop("CCHeadSwivel");

		KillAllChildren ();
		CreateFreshRock ();

		Time.timeScale = 1;
	}

	private void KillAllChildren ()
	{
		foreach  (Transform child in transform) {
			Destroy (child.gameObject);
		}
	}
}
