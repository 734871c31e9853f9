/*
 * Runs the end-of-run result screen. It shows this run's distance, coins and progress toward the
 * current destination, plus the currency, gift, gatcha, rewarded-ad and Facebook-share buttons.
 * Awake adds the run's distance to the accumulated destination distance. FadeIn resets the
 * counters and swaps in the selected hero. A chain of tweens then plays in a fixed order:
 * distance, then coins, then the destination slider. A touch on the frame it begins finishes the
 * current step at once. Once the slider step ends, animationComplete is set and Update starts
 * accepting the restart keys.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;

public class TG_ResultScreen : MonoBehaviour
{
	#region Public Variables
	public Button nextButton;
	public Button backButton;
	public Button heroButton;
	public Button settingButton;
	public Button giftButton;
	public Button adButton;
	public Button gatchaButton;
	public Text coinText;
	public Text diamondText;
	public Image iconCage;
	public GameObject screenShotCanvas;
	public Image screenShotImage;
	public Button screenShotShareButton;
	public Button screenShotBackButton;
	public GameObject screenShotBlinds;
	public GameObject giftObject;
	public GameObject adObject;
	public GameObject gatchaObject;
	public Text buttonGiftText;
	public Text buttonAdText;
	public Text buttonGatchaText;
	public Text buttonGatchaNeedAmountText;
	public Text buttonGatchaNotifText;
	public Text timeText;
	public Text adsTimerText;
	public Text nextRewardText;
	public Text titleText;
	public Text distanceText;
	public Text bestDistanceText;
	public Text coinsEarned;
	public Text newBest;
	public ParticleSystem particle;
	public GameObject heroPlaceHolder;
	public Slider slider;
	public Text destinationValue;
	/// <summary>
	/// Integer value tweened from the previous accumulated distance up to the new one while the
	/// destination slider animates.
	/// </summary>
	public int destinationCurrent;
	public ParticleSystem destParticle;

	#endregion

	#region Destination Related
	/// <summary>
	/// Guards against playing destParticle twice, since both the per-tick update and the end
	/// handler may see the destination reached.
	/// </summary>
	private bool destParticlePlayed = false;
	private Tweener destTween;
	#endregion

	#region Private Variables

	private int distCurrent = 0;
	private int coinCurrent = 0;
	private Tweener distTween, coinTween;
	private Texture2D snapShot;
	/// <summary>
	/// Accumulated destination distance as it was before this run was added in Awake; it is the
	/// starting point of the slider animation.
	/// </summary>
	private float distanceLast = 0f;
	public int heroLayerOrder;
    /// <summary>
    /// Set only at the end of the destination step, the last in the chain; it stops the running
    /// tweens early and enables keyboard restart.
    /// </summary>
    bool animationComplete;
	public Text freeGiftText;
	public Text moreGiftText;
	/// <summary>
	/// Debounce flag shared by ShowPrincess and GoToHeroSelection; it is cleared by FadeInMakeFalse
	/// 0.7 seconds later.
	/// </summary>
	bool fadingIn = false;
	public List<Text> phrases;
	/// <summary>
	/// Remembers which phrase GetRandomTitle picked, so RealChangeTitle can reapply it after a
	/// language change.
	/// </summary>
	private int phraseIndex;

	#endregion

	#region Functions
	[Header("Facebook Share Element")]
	[SerializeField] GameObject fbShareButtonObject;
	[SerializeField] Button fbShareButton;
	[SerializeField] Text fbShareText;
	[SerializeField] Text fbShareThanksText;
	bool bonusShareGiven = false;

	void Awake(){
        coinText.text = "" + TG_Statistic.instance.coinWallet;
		diamondText.text = "" + TG_Statistic.instance.diamond;

		backButton.onClick.AddListener (delegate {
			GoToChallenge ();
		});

		nextButton.onClick.AddListener (delegate {
			Restart ();
		});

		heroButton.onClick.AddListener (delegate {
			GoToHeroSelection ();
		});

		settingButton.onClick.AddListener (delegate {
			ShowSetting();
		});

		giftButton.onClick.AddListener (delegate {
			ShowGift();
		});

		gatchaButton.onClick.AddListener (delegate {
			ShowGatcha();
		});

		adButton.onClick.AddListener (delegate {
			ShowAds();
		});

		fbShareButton.onClick.AddListener(delegate {
			ShareToFacebook();
		});

		newBest.enabled = false;

        // Keep the old total before adding the run. For example, a prior total of 300 and a run of
        // 150 leaves the field at 300 and the statistic at 450, and the slider starts from 300.
        distanceLast = TG_Statistic.instance.distanceLast;
        TG_Statistic.instance.distanceLast += TG_Statistic.instance.distanceCurrent;
        SetSliderPercentage(distanceLast, TG_Statistic.instance.distanceLast, TG_Statistic.instance.destinationCurrent);

		if(TG_FacebookController.instance != null){
			if (TG_FacebookController.instance.GetLoginStatus()){
				TG_FacebookController.instance.StartSendingMyBestDistance();
			}
		}
    }

	void Start(){
		fbShareButtonObject.SetActive(true);
	}        

    void OnEnable(){
		// Runs on every enable, so each time the result screen is shown again it triggers another
		// online save.
		TG_DataFunction.instance.SaveOnline();
	}
    
    void Update()
    {
		CheckInput ();
		coinText.text = "" + TG_Statistic.instance.coinWallet;
		diamondText.text = "" + TG_Statistic.instance.diamond;

		// Example: a price of 500 with 320 coins is not enough, so the button is hidden and the
		// missing 180 is shown instead.
		if(TG_Statistic.instance.coinWallet >= TG_StaticVars.instance.gatchaScreen.price){
			gatchaObject.SetActive (true);
			gatchaButton.gameObject.SetActive (true);
			buttonGatchaText.gameObject.SetActive (true);
			buttonGatchaNeedAmountText.gameObject.SetActive (false);
			buttonGatchaNotifText.gameObject.SetActive (false);
		}
		else{
			int need = TG_StaticVars.instance.gatchaScreen.price - TG_Statistic.instance.coinWallet;
			buttonGatchaNeedAmountText.text = "" + need;
			gatchaObject.SetActive (true);
			gatchaButton.gameObject.SetActive (false);
			buttonGatchaText.gameObject.SetActive (false);
			buttonGatchaNeedAmountText.gameObject.SetActive (true);
			buttonGatchaNotifText.gameObject.SetActive (true);
		}

		if (TG_DataFunction.instance.gameData.giftTime > 0f) {
			buttonGiftText.text = moreGiftText.text;
			buttonGiftText.font = moreGiftText.font;
			buttonGiftText.fontSize = moreGiftText.fontSize;

			// The remaining seconds are rounded up and split into hours and leftover minutes. For
			// example, 3725 seconds gives hour 1 and minute 2.
			int totalSecond = Mathf.CeilToInt (TG_DataFunction.instance.gameData.giftTime);
			int hour = totalSecond / 3600;
			int minute = (totalSecond % 3600) / 60;
			minute = Mathf.CeilToInt (minute);
			string hourText = "" + hour;
			if (hour < 10) {
				hourText = "0" + hour;
			}
			int addedMinute = minute;
			// Minutes are shown one higher unless already 59, so 3725 seconds displays as
			// "01h:03m" and a remaining partial minute never reads as zero.
			if (minute < 59) {
				addedMinute = minute + 1;
			}
			string minuteText = "" + addedMinute;
			if (addedMinute < 10) {
				minuteText = "0" + addedMinute;
			}
			timeText.text = hourText + "h:" + minuteText + "m";
			timeText.gameObject.SetActive (true);
			giftButton.gameObject.SetActive (false);
		} else {
			buttonGiftText.text = freeGiftText.text;
			buttonGiftText.font = freeGiftText.font;
			buttonGiftText.fontSize = freeGiftText.fontSize;
			timeText.gameObject.SetActive (false);
			giftButton.gameObject.SetActive (true);
		}

		// After a rewarded ad has been watched, the countdown replaces the ad button, but only
		// while the ad panel itself is visible.
		if (adObject.activeInHierarchy && TG_AdsManager.instance.rewardedAdsShown) {
			adsTimerText.gameObject.SetActive (true);
			nextRewardText.gameObject.SetActive (true);
			adButton.gameObject.SetActive (false);
			buttonAdText.gameObject.SetActive (false);
		} else {
			adsTimerText.gameObject.SetActive (false);
			nextRewardText.gameObject.SetActive (false);
			adButton.gameObject.SetActive (true);
			buttonAdText.gameObject.SetActive (true);
		}

		if (animationComplete) {
			ListenToInput();
		}

		if (TG_FacebookController.instance != null) {
			if (TG_FacebookController.instance.GetBonusStatus()) {
				fbShareButton.gameObject.SetActive (false);
				fbShareThanksText.gameObject.SetActive (true);
				fbShareText.gameObject.SetActive (false);
			} else {
				fbShareButton.gameObject.SetActive (true);
				fbShareThanksText.gameObject.SetActive (false);
				fbShareText.gameObject.SetActive (true);
			}
		}

		// Uses the same hour/minute rounding as the gift timer above.
		if (TG_AdsManager.instance.rewardedDelayCounter > 0f) {
			int totalSecond = Mathf.CeilToInt (TG_AdsManager.instance.rewardedDelayCounter);
			int hour = totalSecond / 3600;
			int minute = (totalSecond % 3600) / 60;
			minute = Mathf.CeilToInt (minute);
			string hourText = "" + hour;
			if (hour < 10) {
				hourText = "0" + hour;
			}
			int addedMinute = minute;
			if (minute < 59) {
				addedMinute = minute + 1;
			}
			string minuteText = "" + addedMinute;
			if (addedMinute < 10) {
				minuteText = "0" + addedMinute;
			}
			adsTimerText.text = hourText + "h:" + minuteText + "m";
		}
    }

	/// <summary>
	/// Keyboard restart is blocked while any overlay screen is open or a rewarded ad is playing, so
	/// those keys cannot start a new run behind them.
	/// </summary>
	void ListenToInput(){
		if (TG_StaticVars.instance == null) {
			return;
		}
		if (TG_StaticVars.instance.hostageSelectionScreen.gameObject.activeInHierarchy) {
			return;
		}
		if (TG_StaticVars.instance.settingScreen.gameObject.activeInHierarchy) {
			return;
		}
		if (TG_StaticVars.instance.giftScreen.gameObject.activeInHierarchy) {
			return;
		}
		if (TG_StaticVars.instance.gatchaScreen.gameObject.activeInHierarchy) {
			return;
		}
		if (TG_StaticVars.instance.adScreen.gameObject.activeInHierarchy) {
			return;
		}
		if (TG_StaticVars.instance.shareBonusScreen.gameObject.activeInHierarchy) {
			return;
		}
		if (TG_AdsManager.instance.rewardedAdIsShowing) {
			return;
		}

		if (Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp (KeyCode.Z)) {
			if (screenShotCanvas.gameObject.activeInHierarchy == false) {
				Restart ();
			}
		}
	}

	void ShowAds(){
		TG_AdsManager.instance.ShowRewardedAds ();
	}

	void ShowSetting(){
		TG_SoundManager.instance.playClickSound ();
		TG_StaticVars.instance.settingScreen.Show ();
	}

	void ShowGift(){
		TG_SoundManager.instance.playClickSound ();
		TG_StaticVars.instance.giftScreen.Show ();
	}

	void ShowGatcha(){
		TG_SoundManager.instance.playClickSound ();
		TG_StaticVars.instance.gatchaScreen.Show ();
	}

	void ShowPrincess(){
		if (fadingIn == false) {
			Vector3 newScale = iconCage.gameObject.transform.localScale;
			newScale.Set (1f, 1f, 1f);
			iconCage.gameObject.transform.localScale = newScale;
			TG_Statistic.instance.distanceLast = 0;
			TG_Statistic.instance.destinationCounter++;
			TG_Statistic.instance.CalculateCurrentDestination ();
			// The accumulated distance was just reset to 0, so the label restarts at 0 over the
			// newly calculated destination.
			destinationValue.text = "" + Mathf.Floor (0) + "/" + Mathf.Floor (TG_Statistic.instance.destinationCurrent) + " M";
			slider.value = 0;
			TG_StaticVars.instance.princessScreen.Show ();
			fadingIn = true;
			Invoke ("FadeInMakeFalse", 0.7f);
		}
	}

	void FadeInMakeFalse(){
		fadingIn = false;
	}

	public void SetSliderPercentage(float valueInitial, float valueStart, float valueEnd){
		destinationValue.text = "" + Mathf.Floor(valueInitial)+"/"+Mathf.Floor(valueEnd)+" M";
		// Example: 120 of 500 sets the slider to 0.24 and the label to "120/500 M".
		slider.value = valueInitial/valueEnd;
	}

    /// <summary>
    /// Animating destination slider
    /// </summary>
	public void StartAnimatingSlider(){
        destParticlePlayed = false;
		// Target of the tween is the new accumulated total set in Awake; the start is the pre-run
		// total saved in the distanceLast field.
		int distTempCurrent = Mathf.FloorToInt(TG_Statistic.instance.distanceLast);
		destinationCurrent = Mathf.FloorToInt (distanceLast);
		// If the player is already touching or the chain was already finished, the final state is
		// applied directly instead of animating.
		if (!isTouching () && !animationComplete) {
			destTween = DOTween.To (() => destinationCurrent, x => destinationCurrent = x, distTempCurrent, 1.5f).OnUpdate (UpdateDestinationText).OnComplete (EndOfAnimatingDestination);
		} else {
			EndOfAnimatingDestination ();
		}
    }

	private void UpdateDestinationText(){
		if(!isTouching() && !animationComplete){
			destinationValue.text = "" + Mathf.Floor(destinationCurrent)+"/"+Mathf.Floor(TG_Statistic.instance.destinationCurrent)+" M";
			slider.value = destinationCurrent/TG_Statistic.instance.destinationCurrent;
			if (slider.value >= 1f && !destParticlePlayed) {
				destParticlePlayed = true;
				destParticle.Play ();
			}
			TG_SoundManager.instance.playScoreCalcSound ();
			return;
		}
		else{
			// Kill without completing does not fire OnComplete, so the end handler is called here
			// exactly once instead.
			destTween.Kill ();
			EndOfAnimatingDestination ();
		}
	}

	private void EndOfAnimatingDestination(){
		// Always lands on the exact final values, whether the tween completed or was cut short.
		destinationValue.text = "" + Mathf.FloorToInt (TG_Statistic.instance.distanceLast)+"/"+Mathf.Floor(TG_Statistic.instance.destinationCurrent)+" M";
		slider.value = TG_Statistic.instance.distanceLast/TG_Statistic.instance.destinationCurrent;
		// Reaching or passing the destination shows the princess screen. That step resets the
		// total to 0 and moves to the next destination, so the slider drops back to empty.
		if (TG_Statistic.instance.distanceLast >= TG_Statistic.instance.destinationCurrent) {
			if (!destParticlePlayed) {
				destParticlePlayed = true;
				destParticle.Play ();
			}
			ShowPrincess ();
		}
        animationComplete = true;
        gameObject.GetComponent<TG_UIAnimations>().FadeIn2();
	}

	void ShareToFacebook(){
		TG_SoundManager.instance.playClickSound ();
		if (TG_FacebookController.instance != null) {
			if (TG_FacebookController.instance.GetLoginStatus ()) {
				TG_FacebookController.instance.FBShare ();
			} else {
				StartCoroutine (DoLoginAndShare ());
			}
		}
	}

	/// <summary>
	/// Waits a fixed half second after starting the login and then attempts the share, without
	/// checking whether login succeeded.
	/// </summary>
	IEnumerator DoLoginAndShare(){
		TG_FacebookController.instance.FBLogin ();
		yield return new WaitForSeconds (0.5f);
		TG_FacebookController.instance.FBShare ();
	}

	//Go to challenge screen after the main screen function.
	void GoToChallenge(){
		TG_SoundManager.instance.playClickSound ();
		FadeOut ();
		TG_StaticVars.instance.challengesScreen.FadeIn (false);
	}

	//Show hero selection screen
	void GoToHeroSelection(){
		if (!fadingIn) {
			TG_SoundManager.instance.playClickSound ();
			TG_StaticVars.instance.hostageSelectionScreen.FadeIn ();
			fadingIn = true;
			Invoke ("FadeInMakeFalse", 0.7f);
		}
	}

	//Go to loading scene for new run
	void Restart(){
		TG_SoundManager.instance.playClickSound ();
		// Loads the in-game scene through the transition fade and saves before leaving.
		TG_Transition.instance.sceneName = TG_GameManager.instance.inGameScene;
		TG_Transition.instance.FadeIn();
		TG_SaveLoad.Save ();
	}

	public void FadeIn(){
		ChangeToCurrentHero ();
		PutTextValues ();
		gameObject.GetComponent<TG_UIAnimations> ().FadeIn ();
		GetRandomTitle ();
		buttonAdText.gameObject.SetActive (true);
		adsTimerText.gameObject.SetActive (false);
		nextRewardText.gameObject.SetActive (false);

		if (TG_AdsManager.instance.IsRewardedAdsAvailable ()) {
			adObject.SetActive (true);
		} else {
			Debug.Log ("ads is not avaiable, disabled ads button");
			adObject.SetActive (false);
		}

		TG_GoogleAnalyticManager.instance.TrackScreen ("Result Screen");

		Dictionary<string, string> parameter = new Dictionary<string, string> ();
		parameter.Add ("Screen", "Result Screen");
		TG_Appflyer.instance.TrackRichEvent ("Game Screen", parameter);

		// The counter only advances while rating is allowed and not yet done. The prompt appears
		// once the threshold is reached, and the counter then restarts from 0.
		if (TG_MobileManager.instance.rateCanShow && !TG_MobileManager.instance.rateDone) {
			TG_MobileManager.instance.rateCounter ++;
			if (TG_MobileManager.instance.rateCounter >= TG_MobileManager.instance.rateCounterUntilShowsUp) {
				TG_StaticVars.instance.rateUsScreen.Show ();
				TG_MobileManager.instance.rateCounter = 0;
			}
		}
	}

	public void FadeOut(){
		gameObject.GetComponent<TG_UIAnimations> ().FadeOut (0f);
		gameObject.GetComponent<TG_UIAnimations> ().FadeOut2 ();
	}

    /// <summary>
    /// Animate distance counter
    /// </summary>
    public void StartAnimating()
    {
        // The distance counter tweens from distCurrent, which starts at 0, up to the run's
        // whole-metre distance over one second.
        var distTempCurrent = Mathf.FloorToInt(TG_Statistic.instance.distanceCurrent);
		if (!isTouching ()) {
			distTween = DOTween.To (() => distCurrent, x => distCurrent = x, distTempCurrent, 1f).OnUpdate (UpdateDistanceText).OnComplete (EndOfAnimatingDistance);
		} else {
			EndOfAnimatingDistance ();
		}
    }

    void UpdateDistanceText()
    {
		// A new touch or an already finished chain skips straight to the final value.
		if(!isTouching() && !animationComplete){
			if (distanceText != null) {
				distanceText.text = "" + distCurrent+" m";
			}
		} else {
			distTween.Kill ();
			EndOfAnimatingDistance ();
		}

		TG_SoundManager.instance.playScoreCalcSound ();
    }

    void EndOfAnimatingDistance()
    {
        if (distanceText != null)
        {
            distanceText.text = "" + Mathf.FloorToInt(TG_Statistic.instance.distanceCurrent) + " m";

            // A new best is recorded here, so the best label and stored best update only after the
            // distance count finishes.
            if (TG_Statistic.instance.distanceCurrent > TG_Statistic.instance.distanceBest)
            {
                newBest.enabled = true;
                particle.Play();
                bestDistanceText.text = distanceText.text;
                TG_Statistic.instance.distanceBest = TG_Statistic.instance.distanceCurrent;
            }

            // The coin step starts only from inside this null check, so the rest of the chain
            // depends on distanceText being assigned.
            StartAnimatingCoin();
        }
	}

    /// <summary>
    /// Animate collected coin on the screen
    /// </summary>
	public void StartAnimatingCoin(){
        var coinTempCurrent = Mathf.FloorToInt(TG_Statistic.instance.coinCurrent);
		// With zero coins there is nothing to count, so the step ends immediately and the chain
		// moves on to the slider.
		if (!isTouching () && !animationComplete && coinTempCurrent>0) {
			coinTween = DOTween.To(()=> coinCurrent, x=> coinCurrent = x, coinTempCurrent, 1f).OnUpdate(UpdateCoinText).OnComplete(EndOfAnimatingCoin);
		} else {
			EndOfAnimatingCoin ();
		}
	}

	void UpdateCoinText(){
		if(!isTouching()){
			coinsEarned.text = "" + coinCurrent;
			TG_SoundManager.instance.playScoreCalcSound ();
		}else {
			coinTween.Kill ();
			EndOfAnimatingCoin ();
		}
	}

	void EndOfAnimatingCoin(){
        coinsEarned.text = "" + Mathf.FloorToInt(TG_Statistic.instance.coinCurrent);
		StartAnimatingSlider ();
	}

    /// <summary>
    /// Check input for styping the animation incase user clicks/tap on anywhere of the screen
    /// </summary>
	void CheckInput()
	{
		// Kill(true) completes the tween before killing it, so OnComplete still fires and the
		// chain jumps to the next step.
		for (int i =0; i < Input.touchCount; i++) {
			var touch =  Input.GetTouch (i);
			if (touch.phase == TouchPhase.Began) {
				if (distTween != null) {
					distTween.Kill (true);
				}
				if (coinTween != null) {
					coinTween.Kill (true);
				}
			}
		}
	}

    // Remove/Reset values for the counter so it starts from 0 again
    void PutTextValues()
    {
		distanceText.text =  0 + " m";
		bestDistanceText.text = "" + Mathf.FloorToInt(TG_Statistic.instance.distanceBest) + " m";
		coinsEarned.text = "" + 0;
    }

	void GetRandomTitle(){
		// Random.Range with integer bounds excludes the upper bound, so the index is always valid;
		// phrases must contain at least one entry.
		int index = Random.Range (0, phrases.Count);
		titleText.text = phrases [index].text;
		titleText.font = phrases [index].font;
		titleText.fontSize = phrases [index].fontSize;
		phraseIndex = index;
	}

	public void ChangeTitleLanguage(){
		// Waits half a second before reapplying the stored phrase, giving the localized Text
		// components time to update; only the text is copied, not the font.
		DOVirtual.DelayedCall (0.5f, RealChangeTitle);
	}

	void RealChangeTitle(){
		titleText.text = phrases [phraseIndex].text;
	}

	/// <summary>
	/// Change the hero image we use from the select hero screen
	/// </summary>
	void ChangeToCurrentHero(){
		// Assumes the placeholder already holds a hero as its first child; its anchored position
		// is reused for the replacement.
		Transform currentHeroTransform = heroPlaceHolder.transform.GetChild (0);

		Vector3 originalPos = currentHeroTransform.GetComponent<RectTransform>().anchoredPosition;

		// Destroy takes effect at the end of the frame, so the old child still exists while the
		// new one is being added.
		Destroy (currentHeroTransform.gameObject);// destroy the hero Costume

		GameObject hero = Instantiate (TG_CostumeManager.instance.selectedCostume.costumeSelectionPrefab);

		Vector3 newScaleHero = hero.transform.localScale;
		newScaleHero.Set (1f, 1f, 1f);
		hero.transform.localScale = newScaleHero;

		TG_HeroSelection heroSelection = hero.GetComponent<TG_HeroSelection> ();
		heroSelection.ForResultScreen ();
		heroSelection.character.GetComponent<SpriteRenderer>().sortingOrder = heroLayerOrder;
		// worldPositionStays false keeps the unit local scale set above relative to the
		// placeholder.
		hero.transform.SetParent(heroPlaceHolder.transform,false);
		hero.GetComponent<RectTransform> ().anchoredPosition = originalPos;
	}

	bool isTouching()
	{
		// Returns true only on the frame a touch begins, not while a finger is held down.
		for (int i =0; i < Input.touchCount; i++) {
			var touch =  Input.GetTouch (i);
			if (touch.phase == TouchPhase.Began) {
				return true;
			}
		}
		return false;
	}
	#endregion
}
