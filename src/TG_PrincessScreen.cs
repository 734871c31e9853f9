/*
 * Plays the rescue sequence for one captive and hands out its reward. Start picks the captive,
 * unlocks it and builds its preview copies. Show then runs a chain of tween callbacks: the cage
 * shakes while the background flashes, a white flash follows, then a spinning congratulation
 * banner, and finally the freed character with a reward button. That button and next both go
 * through OnNextButtonClicked, which flashes once into GetBonus to give either the bonus costume
 * or bonus coins, and hides the screen on the second press. selectedHostage, showHero and gotBonus
 * carry state between these steps, and analytics events are sent at selection and at each reward.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections.Generic;

public class TG_PrincessScreen : MonoBehaviour {
	public RectTransform cage;

	public GameObject white;
	public Image checkerBG;
	public RectTransform hero;
	public GameObject title;
	public GameObject desc;
	public Button play;
	public Button back;
	public Button next;
	public Button getReward;
	public Text coinText;
	public Text heroName;
	public Text heroDesc;
	public RectTransform hostageParent;
	public RectTransform bonusHero;
	public RectTransform bonusCoin;
	public Text bonusCoinText;
	public ParticleSystem particle;
	public int heroLayerOrder;
	public Text newText;
	public Text heroText;
	public Transform congratulation;
	private Image whiteImage;
	/// <summary>
	/// False until the first next or reward press has paid out; OnNextButtonClicked uses it to
	/// choose between flashing into the reward and hiding, and Show clears it.
	/// </summary>
	private bool gotBonus;

	private TG_Hostage selectedHostage;
	/// <summary>
	/// Set once in Start: true only when the captive has a bonus costume and was still locked when
	/// picked; GetBonus reads it to give the costume rather than coins.
	/// </summary>
	private bool showHero;

	void Start () {
		SelectHostage ();
		ReplaceCurrentHostage();
		ReplaceCurrentHostageBig();
		// This check must come before isLocked is cleared below, or every captive would already
		// look freed and only coins would ever be given.
		if (selectedHostage.bonusCostume != null && selectedHostage.isLocked) {
			ReplaceBonusHero();
			showHero = true;
		}else{
			showHero = false;
		}
		// The unlock happens as soon as the screen starts, before any animation has played.
		selectedHostage.isLocked = false;
		TG_HostageManager.instance.unlockedHostages.Add (selectedHostage);

		coinText.text = ""+TG_Statistic.instance.coinWallet;
		whiteImage = white.GetComponent<Image> ();
		next.onClick.AddListener (OnNextButtonClicked);
		play.onClick.AddListener (Restart);
		getReward.onClick.AddListener (OnNextButtonClicked);
	}

	/// <summary>
	/// Closes the screen on Escape or Z unless the settings screen is open; Update only calls this
	/// once next is visible, so the sequence can't be closed early.
	/// </summary>
	void ListenToInput(){
		if (TG_StaticVars.instance == null) {
			return;
		}
		if (TG_StaticVars.instance.settingScreen.gameObject.activeInHierarchy) {
			return;
		}
		if (Input.GetKeyUp (KeyCode.Escape) || Input.GetKeyUp (KeyCode.Z)) {
			Hide ();
		}
	}

	/// <summary>
	/// A still-locked captive is preferred; only when none is left is a random one picked, so
	/// rescues after all captives are freed still show one.
	/// </summary>
	void SelectHostage(){
		selectedHostage = TG_HostageManager.instance.FindLockedHostage ();
		if (selectedHostage == null) {
			selectedHostage = TG_HostageManager.instance.GetRandomHostage();
		}
		TG_GoogleAnalyticManager.instance.TrackEvent ("Hostage Saved", selectedHostage.id, selectedHostage.name, 1);
		Dictionary<string, string> data = new Dictionary<string, string>();
		data.Add ("Hostage ID", selectedHostage.id);
		data.Add ("Hostage Name", selectedHostage.name);
		TG_Appflyer.instance.TrackRichEvent ("Hostage Saved", data);
	}

	void ReplaceCurrentHostage(){
		// Each child is detached before Destroy because Destroy only takes effect at the end of
		// the frame; without SetParent(null), childCount would not drop and this loop would never
		// end.
		while (hostageParent.childCount > 0) {  
			Transform child = hostageParent.GetChild(0);
			child.SetParent(null);
			Destroy(child.gameObject);
		}
		GameObject character = Instantiate (selectedHostage.hostageSelectionPrefab);
		RectTransform rect1 = character.GetComponent<RectTransform>();
		// Scale and position are set while the copy has no parent; SetParent with
		// worldPositionStays false keeps them as local values, so the copy sits at the parent's
		// origin at 200 times scale.
		rect1.localScale = new Vector3 (200f, 200f, 1f);
		rect1.position = new Vector3 (0f, 0f, 0f);
		character.transform.SetParent(hostageParent, false);
		TG_HeroSelection selection = character.GetComponent<TG_HeroSelection> ();
		// The sprites draw at the inspector's heroLayerOrder, and both bases are hidden so the
		// small copy shows the character alone.
		selection.character.GetComponent<SpriteRenderer> ().sortingOrder = heroLayerOrder;
		selection.baseLocked.SetActive (false);
		selection.baseUnlocked.SetActive (false);
	}

	void ReplaceCurrentHostageBig(){
		while (hero.childCount > 0) {  
			Transform child = hero.GetChild(0);
			child.SetParent(null);
			Destroy(child.gameObject);
		}
		GameObject character = Instantiate (selectedHostage.hostageSelectionPrefab);
		RectTransform rect1 = character.GetComponent<RectTransform>();
		rect1.localScale = new Vector3 (200f, 200f, 1f);
		// Unlike the small copy, this one is offset by (50, 50) locally and shows its unlocked
		// base at the same sorting order.
		rect1.position = new Vector3 (50f, 50f, 0f);
		character.transform.SetParent(hero, false);
		TG_HeroSelection selection = character.GetComponent<TG_HeroSelection> ();
		selection.character.GetComponent<SpriteRenderer> ().sortingOrder = heroLayerOrder;
		selection.baseLocked.SetActive (false);
		selection.baseUnlocked.SetActive (true);
		selection.baseUnlocked.GetComponent<SpriteRenderer> ().sortingOrder = heroLayerOrder;
	}

	void ReplaceBonusHero(){
		while (bonusHero.childCount > 0) {  
			Transform child = bonusHero.GetChild(0);
			child.SetParent(null);
			Destroy(child.gameObject);
		}
		// Built from the bonus costume's prefab rather than the captive's; Start only calls this
		// when that costume exists.
		GameObject character = Instantiate (selectedHostage.bonusCostume.costumeSelectionPrefab);
		RectTransform rect1 = character.GetComponent<RectTransform>();
		rect1.localScale = new Vector3 (200f, 200f, 1f);
		rect1.position = new Vector3 (50f, 50f, 0f);
		character.transform.SetParent(bonusHero, false);
		TG_HeroSelection selection = character.GetComponent<TG_HeroSelection> ();
		selection.character.GetComponent<SpriteRenderer> ().sortingOrder = heroLayerOrder;
		selection.baseLocked.SetActive (false);
		selection.baseUnlocked.SetActive (true);
		selection.baseUnlocked.GetComponent<SpriteRenderer> ().sortingOrder = heroLayerOrder;
	}
	// Update is called once per frame
	void Update () {
		// Refreshed every frame, so coins added by ShowBonusCoin appear without another call.
		coinText.text = ""+TG_Statistic.instance.coinWallet;
		if(next.gameObject.activeInHierarchy){
			ListenToInput();
		}
	}

	void Restart(){
		TG_SoundManager.instance.playClickSound ();
		// When the captive has a bonus costume, it is equipped and randomHero is turned off before
		// the in-game scene loads through the transition fade.
		if (selectedHostage && selectedHostage.bonusCostume != null) {
			TG_CostumeManager.instance.selectedCostume = selectedHostage.bonusCostume;
			TG_Statistic.instance.randomHero = false;
		}
		TG_Transition.instance.sceneName = TG_GameManager.instance.inGameScene;
		TG_Transition.instance.FadeIn ();
	}

	public void Show(){
		gotBonus = false;
		gameObject.SetActive (true);
		RunPrincess ();
	}

	public void Hide(){
		gameObject.SetActive (false);
		// Saving happens here, after the unlock and any reward have been applied in memory.
		TG_SaveLoad.Save ();
	}

	void OnNextButtonClicked(){
		TG_SoundManager.instance.playClickSound ();
		if (!gotBonus) {
			// Alpha is zeroed first so the flash always starts from clear; GetBonus runs when the
			// 0.2 s fade to full white finishes, and the reward button goes so it pays only once.
			getReward.gameObject.SetActive (false);
			Color c = whiteImage.color;
			c.a = 0;
			whiteImage.color = c;
			white.SetActive(true);
			whiteImage.DOFade(1, 0.2f).OnComplete(GetBonus);
		} else {
			Hide();
		}
	}

	/// <summary>
	/// Runs behind the full white flash, so the freed character and texts are hidden before the
	/// reward appears.
	/// </summary>
	void GetBonus(){
		gotBonus = true;
		whiteImage.DOFade (0, 0.2f);
		hero.gameObject.SetActive (false);
		title.SetActive (false);
		desc.SetActive (false);
		if(showHero){
			ShowBonusHero();
		}else{
			ShowBonusCoin();
		}
	}

	void ShowBonusHero(){
		// The reward starts at 1% scale and grows to 2x in 0.5 s with an OutBack overshoot.
		bonusHero.localScale = new Vector3 (0.01f, 0.01f, 1f);
		bonusHero.gameObject.SetActive (true);
		particle.Play ();
		TG_SoundManager.instance.playCompletedLetterSound ();
		bonusHero.DOScale (2f, 0.5f).SetEase (Ease.OutBack);

		// ini bakal show new yg di desc
		if (selectedHostage && selectedHostage.bonusCostume != null && selectedHostage.bonusCostume.isLocked) {
			newText.gameObject.SetActive (true);
			heroText.gameObject.SetActive (true);
			newText.transform.localScale = new Vector3 (0.01f, 0.01f, 1f);
			heroText.transform.localScale = new Vector3 (0.01f, 0.01f, 1f);
			
			newText.transform.DOScale (1f, 0.5f).SetEase (Ease.OutBack);
			heroText.transform.DOScale (1f, 0.5f).SetEase (Ease.OutBack);		
		}



		// The unlock comes after the isLocked check above, so the New labels appear only the first
		// time this costume is won.
		selectedHostage.bonusCostume.isLocked = false;
		heroName.text = selectedHostage.bonusCostume.name;
		// The description text is swapped by handing the Localize component the costume's term.
		heroDesc.GetComponent<I2.Loc.Localize> ().SetTerm (selectedHostage.bonusCostume.languageID, null);

		whiteImage.DOFade (0, 0.2f).OnComplete (HideWhite);
		title.SetActive (true);
		desc.SetActive (true);
		// After a hero reward both next (close) and play (restart wearing this costume) are
		// offered.
		next.gameObject.SetActive (true);
		play.gameObject.SetActive (true);
		getReward.gameObject.SetActive (false);


		TG_GoogleAnalyticManager.instance.TrackEvent ("Bonus Hero From Hostage Saved", selectedHostage.bonusCostume.id, selectedHostage.bonusCostume.name, 1);
		Dictionary<string, string> data = new Dictionary<string, string>();
		data.Add ("Hostage ID", selectedHostage.id);
		data.Add ("Hostage Name", selectedHostage.name);
		data.Add ("Bonus Hero ID", selectedHostage.bonusCostume.id);
		data.Add ("Bonus Hero Name", selectedHostage.bonusCostume.name);
		TG_Appflyer.instance.TrackRichEvent ("Bonus Hero From Hostage Saved", data);
	}

	void ShowBonusHeroName(){
	}

	void ShowBonusCoin(){
		bonusCoinText.text = ""+selectedHostage.bonusCoin;
		// The coin reward is added to both the total and the wallet; for example, a bonusCoin of
		// 50 raises each by 50.
		TG_Statistic.instance.coinTotal += selectedHostage.bonusCoin;
		TG_Statistic.instance.coinWallet += selectedHostage.bonusCoin;
		bonusCoin.localScale = new Vector3 (0.01f, 0.01f, 1f);
		bonusCoin.gameObject.SetActive (true);
		particle.Play ();
		TG_SoundManager.instance.playCompletedLetterSound ();
		bonusCoin.DOScale (2.5f, 0.5f).SetEase (Ease.OutBack).OnComplete (ShowBonusCoinName);
		whiteImage.DOFade (0, 0.2f).OnComplete (HideWhite);
		title.SetActive (false);
		desc.SetActive (false);
		next.gameObject.SetActive (true);
		play.gameObject.SetActive (false);
		getReward.gameObject.SetActive (false);
		TG_GoogleAnalyticManager.instance.TrackEvent ("Bonus Coin From Hostage Saved", selectedHostage.id, selectedHostage.name, selectedHostage.bonusCoin);
		Dictionary<string, string> data = new Dictionary<string, string>();
		data.Add ("Hostage ID", selectedHostage.id);
		data.Add ("Hostage Name", selectedHostage.name);

		data.Add ("Bonus Coin", ""+selectedHostage.bonusCoin);
		TG_Appflyer.instance.TrackRichEvent ("Bonus Coin From Hostage Saved", data);
	}

	void ShowBonusCoinName(){

	}

	public void RunPrincess(){
		play.gameObject.SetActive (false);
		back.gameObject.SetActive (false);
		next.gameObject.SetActive (false);
		getReward.gameObject.SetActive (false);
		title.SetActive (false);
		desc.SetActive (false);
		white.SetActive (false);
		
		cage.gameObject.SetActive (true);
		hero.gameObject.SetActive (false);
		
		// Both angles keep the cage's x and y and set z to -10 or +10 degrees; the cage snaps to
		// -10 and tweens to +10.
		Vector3 cageLeft = cage.rotation.eulerAngles;
		Vector3 cageRight = cage.rotation.eulerAngles;
		cageLeft.z = -10f;
		cageRight.z = 10f;
		cage.rotation = Quaternion.Euler (cageLeft);
		// Five yoyo loops of 0.3 s last 1.5 s, and with an odd count both tweens end at their
		// target, so the background stays yellow until DelayWhite resets it.
		cage.DORotate (cageRight, 0.3f).SetLoops (5, LoopType.Yoyo);
		checkerBG.DOColor (new Color (1f, 1f, 0f), 0.3f).SetLoops (5, LoopType.Yoyo).OnComplete (ShowWhite);
	}
	
	void ShowWhite(){
		Color c = whiteImage.color;
		c.a = 0;
		whiteImage.color = c;
		white.SetActive (true);
		whiteImage.DOFade (1, 0.2f).OnComplete (DelayWhite);		
	}
	
	void DelayWhite(){
		// The cage is hidden and the background restored while the screen is still white, so the
		// swap is not seen.
		whiteImage.DOFade (0, 0.2f).OnComplete (ShowCongratulation);		
		cage.gameObject.SetActive (false);
		checkerBG.color = new Color (1f, 1f, 1f, 1f);
	}

	void ShowCongratulation(){
		congratulation.gameObject.SetActive (true);
		Vector3 temp = congratulation.localScale;
		temp.Set(0.01f, 0.01f, 0.01f);
		congratulation.localScale = temp;
		// The banner pops to full size while turning once; after a 2 s delay it shrinks with
		// InBack while turning again, and ScaleHero runs when that second turn ends, 2.5 s after
		// the banner appeared.
		congratulation.DOScale (1f, 0.5f).SetEase (Ease.OutBack);
		congratulation.DORotate (new Vector3 (10f, 0f, 360f), 0.5f, RotateMode.LocalAxisAdd);
		congratulation.DOScale (0.01f, 0.5f).SetDelay (2).SetEase (Ease.InBack);
		congratulation.DORotate (new Vector3 (10f, 0f, 720f), 0.5f, RotateMode.LocalAxisAdd).SetDelay (2).OnComplete (ScaleHero);

	}

	void ScaleHero(){
		congratulation.gameObject.SetActive (false);

		hero.localScale = new Vector3 (0.01f, 0.01f, 1f);
		hero.gameObject.SetActive (true);
		hero.DOScale (2f, 0.5f).SetEase (Ease.OutBack);
		particle.Play ();
		TG_SoundManager.instance.playCompletedLetterSound ();
		// The name and the localized description are the captive's own here; ShowBonusHero later
		// overwrites them with the costume's.
		heroName.text = selectedHostage.name;
		heroDesc.GetComponent<I2.Loc.Localize> ().SetTerm (selectedHostage.languageID, null);
	
		whiteImage.DOFade (0, 0.2f).OnComplete (HideWhite);
		title.SetActive (true);
		desc.SetActive (true);
		// Only getReward is offered now; next appears after the reward, which also enables the
		// Escape/Z close in Update.
		next.gameObject.SetActive (false);
		getReward.gameObject.SetActive (true);
	}

	void ShowName(){

	}

	/// <summary>
	/// Used as the fade-out callback, so the white overlay doesn't stay active at zero alpha.
	/// </summary>
	void HideWhite(){
		white.SetActive (false);
	}
}
