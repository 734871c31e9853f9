/*
 * The result screen's free gift: a random amount of coins, then giftHours of countdown in
 * TG_GameData.giftTime before the next one (the result screen shows it).
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;

public class TG_GiftScreen : MonoBehaviour
{
	public List<int> bonusCoins;
	public float giftHours = 6f;
	public Text bonusCoinText;
	public Text coinText;
	public RectTransform coinObject;
	public GameObject white;
	public Image whiteImage;
	public ParticleSystem particle;
	public Button next;

	void Start ()
	{
		next.onClick.AddListener (Hide);
	}

	public void Show ()
	{
		// The countdown is set when the screen opens, before any coins are given; with the default
		// 6 hours it is 21600 seconds.
		TG_DataFunction.instance.gameData.giftTime = giftHours * 3600f;

		GetComponent<TG_UIAnimations> ().FadeIn ();
		next.gameObject.SetActive (false);
		coinObject.gameObject.SetActive (false);
		white.SetActive (true);
		Color c = whiteImage.color;
		c.a = 0;
		whiteImage.color = c;
		// The white cover fades in over 0.2 s, and GiveGift runs only once it is fully opaque.
		whiteImage.DOFade (1, 0.2f).OnComplete (GiveGift);

		TG_GoogleAnalyticManager.instance.TrackScreen ("Gift Screen");
		Dictionary<string, string> parameter = new Dictionary<string, string> ();
		parameter.Add ("Screen", "Gift Screen");
		TG_Appflyer.instance.TrackRichEvent ("Game Screen", parameter);
	}

	void GiveGift ()
	{
		// Each entry of bonusCoins is equally likely, so an amount listed twice comes up twice as
		// often.
		int coins = bonusCoins [Random.Range (0, bonusCoins.Count)];
		// The coins go both to the wallet and to the lifetime total.
		TG_Statistic.instance.coinWallet += coins;
		TG_Statistic.instance.coinTotal += coins;
		bonusCoinText.text = "" + coins;

		coinObject.localScale = new Vector3 (0.01f, 0.01f, 1f);
		coinObject.gameObject.SetActive (true);
		coinObject.DOScale (2f, 0.5f).SetEase (Ease.OutBounce);
		particle.Play ();
		TG_SoundManager.instance.playCompletedLetterSound ();
		whiteImage.DOFade (0, 0.2f).OnComplete (HideWhite);
		// next appears only after the coins are paid, which also gates the Escape and Z check in
		// LateUpdate.
		next.gameObject.SetActive (true);

		TG_GoogleAnalyticManager.instance.TrackEvent ("Bonus Coin From Gift", "Free Gift", "Earn Cash", coins);
		Dictionary<string, string> data = new Dictionary<string, string> ();
		data.Add ("Bonus Coin", "" + coins);
		TG_Appflyer.instance.TrackRichEvent ("Bonus Coin From Gift", data);

		// A single save here stores both the paid coins and the giftTime set in Show.
		TG_SaveLoad.Save ();
	}

	void HideWhite ()
	{
		white.SetActive (false);
	}

	public void Hide ()
	{
		TG_SoundManager.instance.playClickSound ();
		GetComponent<TG_UIAnimations> ().FadeOut (0f);
	}

	void Update ()
	{
		coinText.text = "" + TG_Statistic.instance.coinWallet;
	}

	//	after every Update, so the result screen beneath still sees this one open this frame
	void LateUpdate ()
	{
		if (next.gameObject.activeInHierarchy && (Input.GetKeyUp (KeyCode.Escape) || Input.GetKeyUp (KeyCode.Z)))
			Hide ();
	}
}
