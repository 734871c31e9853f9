/*
 * A letter of the current word over a roof. Taken by a hero when it is the word's next letter: the
 * letter bar lights it, and the word's last one starts a new word (after the bar has lit it).
 * Pooled when taken or left behind.
 */
using UnityEngine;
using UnityEngine.UI;

public class TG_Letter : MonoBehaviour
{
	public Text text;

	bool taken;

	void OnEnable ()
	{
		taken = false;
	}

	void Update ()
	{
		if (Camera.main.WorldToViewportPoint (transform.position).x < -0.2f)
			TG_ObjectPooler.instance.SaveGameObject (gameObject);
	}

	void OnTriggerEnter (Collider other)
	{
		if (taken || !other.CompareTag ("Player"))
			return;

		taken = true;
		TG_StaticVars sv = TG_StaticVars.instance;
		if (sv.textIndex < sv.textCurrent.Length && text.text == sv.textCurrent.Substring (sv.textIndex, 1))
		{
			sv.textIndex++;
			sv.letterScreen.ActivateText ();
			TG_SoundManager.instance.playGetLetterSound ();
			if (sv.textIndex >= sv.textCurrent.Length)
			{
				TG_SoundManager.instance.playCompletedLetterSound ();
				//	the bar reads textIndex a few frames on, and spawns the new word after 2.2 s
				sv.Invoke ("GetRandomText", 1f);
				sv.letterScreen.ResetText ();
			}
		}
		TG_ObjectPooler.instance.SaveGameObject (gameObject);
	}
}
