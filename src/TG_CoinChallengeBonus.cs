/*
 * The coins of a completed challenge: paid into the wallet at once, then shown flying from the
 * challenge item to the wallet's coin icon (target, a sibling of this object).
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;

public class TG_CoinChallengeBonus : MonoBehaviour
{
	public Text coinText;
	public Transform target;

	public void Appear (Vector3 pos, float duration, int coins)
	{
		TG_Statistic.instance.coinWallet += coins;
		TG_Statistic.instance.coinTotal += coins;

		coinText.text = "+" + coins;
		gameObject.SetActive (true);
		transform.position = pos;
		transform.DOLocalMove (target.localPosition, duration).SetUpdate (true).OnComplete (Hide);
		TG_SoundManager.instance.playCoinSound ();

		TG_GoogleAnalyticManager.instance.TrackEvent ("Bonus Coin From Challenge", "Challenge", "Earn Cash", coins);
		Dictionary<string, string> data = new Dictionary<string, string> ();
		data.Add ("Bonus Coin", "" + coins);
		TG_Appflyer.instance.TrackRichEvent ("Bonus Coin From Challenge", data);
	}

	void Hide ()
	{
		gameObject.SetActive (false);
	}
}
