/*
 * Every hostage's preview, freed ones on their unlocked base, and how many are freed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class TG_HostageSelectionScreen : MonoBehaviour
{
	public RectTransform hostageParent;
	public Text freedText;
	public Button back;
	public int heroLayerOrder;
	/// <summary>
	/// Applied as the local scale of each instantiated preview.
	/// </summary>
	public float previewScale = 100f;
	public int columns = 4;
	/// <summary>
	/// Horizontal and vertical distance between grid cells, in the parent's anchored units.
	/// </summary>
	public Vector2 spacing = new Vector2 (150f, 150f);

	void Start ()
	{
		back.onClick.AddListener (Hide);
	}

	public void FadeIn ()
	{
		GetComponent<TG_UIAnimations> ().FadeIn ();

		//	detached first: Destroy only takes effect at the end of the frame
		while (hostageParent.childCount > 0)
		{
			Transform child = hostageParent.GetChild (0);
			child.SetParent (null);
			Destroy (child.gameObject);
		}

		List<TG_Hostage> hostages = TG_HostageManager.instance.allHostages;
		int freed = 0;
		// Rebuilt from the list on every FadeIn, so it always shows the current isLocked state.
		for (int i = 0; i < hostages.Count; i++)
		{
			TG_Hostage hostage = hostages [i];
			GameObject character = Instantiate (hostage.hostageSelectionPrefab);
			RectTransform rect = character.GetComponent<RectTransform> ();
			rect.localScale = new Vector3 (previewScale, previewScale, 1f);
			// Passing false keeps the local values, so the scale set above stays the preview's
			// scale inside the parent.
			character.transform.SetParent (hostageParent, false);
			// Fills rows left to right and moves down one row after each full row: with 4 columns,
			// i = 5 lands in column 1, row 1, at (150, -150).
			rect.anchoredPosition = new Vector2 ((i % columns) * spacing.x, -(i / columns) * spacing.y);

			TG_HeroSelection selection = character.GetComponent<TG_HeroSelection> ();
			selection.character.GetComponent<SpriteRenderer> ().sortingOrder = heroLayerOrder;
			// Exactly one base is shown for each preview: the locked one while the hostage is
			// locked, otherwise the unlocked one.
			selection.baseLocked.SetActive (hostage.isLocked);
			selection.baseUnlocked.SetActive (!hostage.isLocked);
			if (!hostage.isLocked)
				freed++;
		}
		// For example, 3 freed out of 8 reads "3/8".
		freedText.text = freed + "/" + hostages.Count;

		TG_GoogleAnalyticManager.instance.TrackScreen ("Hostage Selection Screen");
		Dictionary<string, string> parameter = new Dictionary<string, string> ();
		parameter.Add ("Screen", "Hostage Selection Screen");
		TG_Appflyer.instance.TrackRichEvent ("Game Screen", parameter);
	}

	public void Hide ()
	{
		TG_SoundManager.instance.playClickSound ();
		GetComponent<TG_UIAnimations> ().FadeOut (0f);
	}

	//	after every Update, so the result screen beneath still sees this one open this frame
	void LateUpdate ()
	{
		if (Input.GetKeyUp (KeyCode.Escape) || Input.GetKeyUp (KeyCode.Z))
			Hide ();
	}
}
