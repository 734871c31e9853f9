/*
 * A costume's or hostage's preview (RectTransform root): the character with its SpriteRenderer and
 * an optional Animator, standing on a locked or an unlocked base.
 */
using UnityEngine;

public class TG_HeroSelection : MonoBehaviour
{
	public GameObject character;
	public GameObject baseLocked;
	public GameObject baseUnlocked;

	public void ForResultScreen ()
	{
		baseLocked.SetActive (false);
		baseUnlocked.SetActive (false);
	}

	public void PoseMode ()
	{
		Animator animator = character.GetComponent<Animator> ();
		if (animator != null)
			animator.SetBool ("pose", true);
	}
}
