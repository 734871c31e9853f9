/*
 * The result screen's gatcha: the wallet pays price for a random locked costume, which is unlocked
 * and shown. With every costume unlocked nothing is paid and allUnlocked shows instead.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;

/// <summary>
/// Show takes its price in the same call that picks and unlocks the costume and saves. The flash
/// and the reveal only present that stored result, and Restart reads the same picked costume.
/// </summary>
public class TG_GatchaScreen : MonoBehaviour
{
	/// <summary>
	/// Subtracted from coinWallet only when Show finds a locked costume; with none left the wallet
	/// is untouched.
	/// </summary>
	public int price = 500;
	public Text coinText;
	public RectTransform heroPlaceHolder;
	public Text heroName;
	public Text heroDesc;	//	has an I2 Localize
	public GameObject allUnlocked;
	public GameObject white;
	public Image whiteImage;
	public ParticleSystem particle;
	public Button next;
	public Button play;
	public int heroLayerOrder;

	/// <summary>
	/// Set by each Show and read later by Reveal and Restart; null means no costume was locked.
	/// </summary>
	private TG_Costume costume;

	void Start ()
	{
		next.onClick.AddListener (Hide);
		play.onClick.AddListener (Restart);
	}

	public void Show ()
	{
		// Payment, unlock and save all happen here, before any animation, so closing the screen
		// early cannot undo the purchase.
		costume = PickLockedCostume ();
		if (costume != null)
		{
			TG_Statistic.instance.coinWallet -= price;
			costume.isLocked = false;
			// Adding it here keeps the list current at once; FindTotalUnlockedCostume checks
			// Contains, so it will not add this costume a second time.
			TG_CostumeManager.instance.unlockedCostumes.Add (costume);
			TG_SaveLoad.Save ();

			TG_GoogleAnalyticManager.instance.TrackEvent ("Gatcha", costume.id, costume.name, price);
			Dictionary<string, string> data = new Dictionary<string, string> ();
			data.Add ("Hero ID", costume.id);
			data.Add ("Hero Name", costume.name);
			TG_Appflyer.instance.TrackRichEvent ("Gatcha", data);
		}

		GetComponent<TG_UIAnimations> ().FadeIn ();
		heroPlaceHolder.gameObject.SetActive (false);
		heroName.gameObject.SetActive (false);
		heroDesc.gameObject.SetActive (false);
		allUnlocked.SetActive (false);
		next.gameObject.SetActive (false);
		play.gameObject.SetActive (false);
		// The white cover starts fully transparent and reaches full opacity in 0.2 s; Reveal then
		// swaps the content in while the cover hides it.
		white.SetActive (true);
		Color c = whiteImage.color;
		c.a = 0;
		whiteImage.color = c;
		whiteImage.DOFade (1, 0.2f).OnComplete (Reveal);

		TG_GoogleAnalyticManager.instance.TrackScreen ("Gatcha Screen");
		Dictionary<string, string> parameter = new Dictionary<string, string> ();
		parameter.Add ("Screen", "Gatcha Screen");
		TG_Appflyer.instance.TrackRichEvent ("Game Screen", parameter);
	}

	TG_Costume PickLockedCostume ()
	{
		List<TG_Costume> locked = new List<TG_Costume> ();
		List<TG_Costume> all = TG_CostumeManager.instance.allCostumes;
		for (int i = 0; i < all.Count; i++)
		{
			if (all [i].isLocked)
				locked.Add (all [i]);
		}
		if (locked.Count == 0)
			return null;
		// The integer Random.Range excludes its upper bound, so with 3 locked costumes the index
		// is 0, 1 or 2, each equally likely.
		return locked [Random.Range (0, locked.Count)];
	}

	void Reveal ()
	{
		whiteImage.DOFade (0, 0.2f).OnComplete (HideWhite);
		next.gameObject.SetActive (true);
		// Without a costume only next and allUnlocked are shown, so play stays hidden and Restart
		// is never reached with a null costume.
		if (costume == null)
		{
			allUnlocked.SetActive (true);
			return;
		}

		ReplaceHero ();
		// It grows from almost nothing to scale 2 in 0.5 s, and OutBack overshoots slightly before
		// settling.
		heroPlaceHolder.localScale = new Vector3 (0.01f, 0.01f, 1f);
		heroPlaceHolder.gameObject.SetActive (true);
		heroPlaceHolder.DOScale (2f, 0.5f).SetEase (Ease.OutBack);
		heroName.gameObject.SetActive (true);
		heroName.text = costume.name;
		heroDesc.gameObject.SetActive (true);
		heroDesc.GetComponent<I2.Loc.Localize> ().SetTerm (costume.languageID, null);
		play.gameObject.SetActive (true);
		particle.Play ();
		TG_SoundManager.instance.playCompletedLetterSound ();
	}

	void ReplaceHero ()
	{
		//	detached first: Destroy only takes effect at the end of the frame
		while (heroPlaceHolder.childCount > 0)
		{
			Transform child = heroPlaceHolder.GetChild (0);
			child.SetParent (null);
			Destroy (child.gameObject);
		}
		// The preview is shown unlocked: the locked base is turned off, and the character and its
		// base get heroLayerOrder as their sorting order.
		GameObject character = Instantiate (costume.costumeSelectionPrefab);
		character.GetComponent<RectTransform> ().localScale = new Vector3 (200f, 200f, 1f);
		character.transform.SetParent (heroPlaceHolder, false);
		TG_HeroSelection selection = character.GetComponent<TG_HeroSelection> ();
		selection.character.GetComponent<SpriteRenderer> ().sortingOrder = heroLayerOrder;
		selection.baseLocked.SetActive (false);
		selection.baseUnlocked.SetActive (true);
		selection.baseUnlocked.GetComponent<SpriteRenderer> ().sortingOrder = heroLayerOrder;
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

	//	the next run wears the new costume
	void Restart ()
	{
		TG_SoundManager.instance.playClickSound ();
		// randomHero is cleared so the picked costume is the one worn, and both values are saved
		// before the scene transition starts.
		TG_CostumeManager.instance.selectedCostume = costume;
		TG_Statistic.instance.randomHero = false;
		TG_SaveLoad.Save ();
		TG_Transition.instance.sceneName = TG_GameManager.instance.inGameScene;
		TG_Transition.instance.FadeIn ();
	}

	void Update ()
	{
		// The wallet text is refreshed every frame, so the price deducted in Show appears without
		// any extra call.
		coinText.text = "" + TG_Statistic.instance.coinWallet;
	}

	//	after every Update, so the result screen beneath still sees this one open this frame
	void LateUpdate ()
	{
		// Escape or Z only works once next is visible, that is after Reveal, and then acts the
		// same as pressing next.
		if (next.gameObject.activeInHierarchy && (Input.GetKeyUp (KeyCode.Escape) || Input.GetKeyUp (KeyCode.Z)))
			Hide ();
	}
}
