/*
 * The credits, opened from the settings screen.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class TG_CreditScreen : MonoBehaviour
{
	public Button back;

	void Start ()
	{
		back.onClick.AddListener (Hide);
	}

	public void Show ()
	{
		GetComponent<TG_UIAnimations> ().FadeIn ();

		TG_GoogleAnalyticManager.instance.TrackScreen ("Credit Screen");
		Dictionary<string, string> parameter = new Dictionary<string, string> ();
		parameter.Add ("Screen", "Credit Screen");
		TG_Appflyer.instance.TrackRichEvent ("Game Screen", parameter);
	}

	public void Hide ()
	{
		TG_SoundManager.instance.playClickSound ();
		GetComponent<TG_UIAnimations> ().FadeOut (0f);
	}

	//	after every Update, so the settings screen beneath still sees this one open this frame
	void LateUpdate ()
	{
		if (Input.GetKeyUp (KeyCode.Escape) || Input.GetKeyUp (KeyCode.Z))
			Hide ();
	}
}
