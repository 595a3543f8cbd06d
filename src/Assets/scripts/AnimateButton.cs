using UnityEngine;

public class AnimateButton : MonoBehaviour
{

	//Buttons with transition type "animation" will also require an ANIMATION COMPONENT
	//Buttons with transition type "animation" can also have the toggle below, to create rollover items 


	Animator animController;
	Animation anim;
	void Start ()
	{
		animController = GetComponentInChildren<Animator> ();    //The Animator component needs to be a sub-object of the button
		anim = GetComponentInChildren<Animation> ();			 //The Animation component needs to be a sub-object of the button
	
	}

	/// <summary>
	/// true enables the Animator; false disables it and also stops any clip playing on the
	/// Animation component.
	/// </summary>
	public void BeginAnimation (bool on)
	{
		if (on == true) {
			animController.enabled = true;	
		} else {
			animController.enabled = false;
			anim.Stop ();
		}
	}

}
