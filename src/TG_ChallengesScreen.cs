/*
 * The three current challenges after a run. FadeIn(false) comes from the result screen: each
 * completed challenge is ticked and paid in turn (TG_ChallengeItem.CompleteAnimation, whose
 * callbacks pay through coinChallengeBonus and come back to ChangeChallenge), then next leads on
 * to the lucky spin. FadeIn(true) comes after the spin or its skip, and next restarts the run.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using I2.Loc;
using System.Collections.Generic;

public class TG_ChallengesScreen : MonoBehaviour
{
	public TG_ChallengeItem[] challengeItems;
	public TG_CoinChallengeBonus coinChallengeBonus;
	public Button nextButton;
	public Text coinText;

	[HideInInspector]
	public int currentIndex;

	private bool afterSpin;
	//	true while the completed challenges are paid and once the screen is left
	private bool busy;

	void Start ()
	{
		nextButton.onClick.AddListener (Next);
	}

	public void FadeIn (bool afterSpin)
	{
		this.afterSpin = afterSpin;
		if (afterSpin)
			TG_StaticVars.instance.allBackgrounds.SetActive (false);

		GetComponent<TG_UIAnimations> ().FadeIn ();
		for (int i = 0; i < challengeItems.Length; i++)
			GetChallengeNext (i);

		busy = true;
		DOVirtual.DelayedCall (0.5f, PayFirst, true);

		TG_GoogleAnalyticManager.instance.TrackScreen ("Challenges Screen");
		Dictionary<string, string> parameter = new Dictionary<string, string> ();
		parameter.Add ("Screen", "Challenges Screen");
		TG_Appflyer.instance.TrackRichEvent ("Game Screen", parameter);
	}

	void PayFirst ()
	{
		ChangeChallenge (-1);
	}

	//	shows the challenge now in slot index on its item
	public void GetChallengeNext (int index)
	{
		TG_Challenge challenge = TG_ChallengeManager.instance.currentChallenges [index];
		TG_ChallengeItem item = challengeItems [index];
		if (challenge == null)
			return;

		item.Restart ();
		string text = LocalizationManager.GetTranslation (challenge.description);
		item.title.text = string.Format (string.IsNullOrEmpty (text) ? challenge.description : text, challenge.goal);
		item.currentProgress.text = challenge.currentCounter + "/" + challenge.goal;
		item.slider.value = (float)challenge.currentCounter / challenge.goal;
	}

	/// <summary>
	/// Slot index has its new challenge: the next completed one after it is ticked and paid, and
	/// when none is left the screen takes input again and the game is saved.
	/// </summary>
	public void ChangeChallenge (int index)
	{
		if (index >= 0)
		{
			Transform item = challengeItems [index].transform;
			item.localScale = new Vector3 (0.01f, 0.01f, 1f);
			item.DOScale (1f, 0.3f).SetEase (Ease.OutBack).SetUpdate (true);
		}

		for (int i = index + 1; i < challengeItems.Length; i++)
		{
			TG_Challenge challenge = TG_ChallengeManager.instance.currentChallenges [i];
			if (challenge != null && challenge.completed)
			{
				currentIndex = i;
				challengeItems [i].CompleteAnimation ();
				return;
			}
		}

		busy = false;
		//	after the caller is done: a skip sets its timer once this returns
		DOVirtual.DelayedCall (0f, TG_SaveLoad.Save, true);
	}

	void Next ()
	{
		if (busy)
			return;

		TG_SoundManager.instance.playClickSound ();
		if (afterSpin)
		{
			Restart ();
		}
		else
		{
			GetComponent<TG_UIAnimations> ().FadeOut (0f);
			TG_StaticVars.instance.allBackgrounds.SetActive (true);
			TG_StaticVars.instance.luckySpinScreen.DelayedFadeIn (0.3f);
		}
	}

	void Restart ()
	{
		busy = true;
		TG_SaveLoad.Save ();
		TG_Transition.instance.sceneName = TG_GameManager.instance.inGameScene;
		TG_Transition.instance.FadeIn ();
	}

	void Update ()
	{
		coinText.text = "" + TG_Statistic.instance.coinWallet;
		nextButton.interactable = !busy;

		bool canSkip = !busy && TG_DataFunction.instance.gameData.skipTime <= 0f;
		for (int i = 0; i < challengeItems.Length; i++)
		{
			if (challengeItems [i].skipButton != null)
				challengeItems [i].skipButton.interactable = canSkip;
		}
	}

	//	busy also holds off the key that brought the screen in (Escape on the lucky spin skips)
	void LateUpdate ()
	{
		if (busy || TG_StaticVars.instance.settingScreen.gameObject.activeInHierarchy)
			return;

		if (Input.GetKeyUp (KeyCode.Escape) || Input.GetKeyUp (KeyCode.Z))
			Next ();
	}
}
