/*
 * Links UI sliders to the scene: one scales the current boulder, one moves the crushing jaw anchor
 * up or down, and mouse-over swaps a panel's button for its matching slider.
 */
using UnityEngine;
using UnityEngine.UI;

public class CCSliderControl : MonoBehaviour {
	public GameObject GapAnchor;
	public GameObject RockSpawner;
	GameObject firstBoulder;
	Vector3 crushingJawStartPos;
	Vector3 crushingJawNewPos;

	float size;

	GameObject SliderButton;
	GameObject ActiveSliderGO;
	public GameObject[] panelInputs;
	public GameObject[]SlidersGO;

	public  Slider BoulderSizeSlider;

	private bool inputActive;
	private static float rockHardness;

	void Start () {
		crushingJawStartPos = GapAnchor.transform.position;
		crushingJawNewPos = crushingJawStartPos;

	}


	/// <summary>
	/// Called for each new rock so it takes the size the slider already shows.
	/// </summary>
	public void SyncToNewRock(GameObject rock)
	{
		firstBoulder = rock;
		UpdateBoulderSize (BoulderSizeSlider.value);
	}

	public void UpdateBoulderSize(float newSize)
	{
		size = newSize;
		firstBoulder.transform.localScale = new Vector3 (size, size, size);
	}

	public void UpdateGapSize(float newGap)
	{
		
		// Only y changes, and x and z stay at the anchor's start position, so a gap of 2 puts the
		// anchor at y = -2.
		crushingJawNewPos.y = -newGap; 
		GapAnchor.transform.position = crushingJawNewPos;	}

	public void SetActiveInput(int mousedOverIndex)
	{	
		SliderButton = panelInputs [mousedOverIndex];
		ActiveSliderGO = SlidersGO [mousedOverIndex];
		toggleInputButtons (true);
	}

	public void ClearActiveInput()
	{	if (inputActive == true) {
			toggleInputButtons (false);		
		}
	}

	private void toggleInputButtons(bool on)
	{
		inputActive = on;
		SliderButton.SetActive (!on);
		ActiveSliderGO.SetActive (on);
	}
	}
