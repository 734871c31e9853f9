/*
 * Shows Unity Ads rewarded ("rewardedVideo") and interstitial ("video") placements through one
 * static instance, and counts their cooldowns down in Update. Each show method sets its showing
 * flag and passes a result callback. The callback clears that flag, starts the cooldown on
 * Finished or Skipped, and leaves it off on Failed. Only a finished rewarded video calls
 * GiveReward, which opens the TG_StaticVars ad screen. An interstitial needs deadDelayCounter to
 * reach deadDelay, and with the timer on it waits interstitalDelay seconds after each show.
 */
using UnityEngine.Advertisements;
using UnityEngine;
using DG.Tweening;

public class TG_AdsManager : MonoBehaviour {
	public static TG_AdsManager instance;
	[Header("Rewarded Ads Setting")]
	public float rewardedDelay = 30;
	public bool rewardedAdIsShowing;
	public bool rewardedAdsShown;
	public float rewardedDelayCounter;

	[Header("Interstitial Ads Setting")]
	[SerializeField]
	private float interstitalDelay = 90;
	public bool interstitalIsShowing;
	public bool interstitalShown;
	public int deadDelay;
	public int deadDelayCounter;
	[SerializeField]
	private bool interstitalUseTimer;
	[SerializeField]
	private float interstitalDelayCounter;
	private bool coinRewarded;
	private float coinDelay = 10f;
	private float coinDelayCounter;
	// Use this for initialization
	void Awake () {
		// A newer instance becomes the static reference, and the older component is destroyed
		// rather than its GameObject.
		if (instance != null)
		{
			Destroy(instance);
		}
		instance = this;
	}
	
	void Start () {
		// With the timer on, interstitials start blocked until the first interstitalDelay seconds
		// have passed.
		if (interstitalUseTimer){
			interstitalShown = true;
		}
		
		rewardedDelayCounter = rewardedDelay;
	}
	
	// Update is called once per frame
	void Update () {
		if (rewardedAdsShown){
			rewardedDelayCounter -= Time.deltaTime;
			if (rewardedDelayCounter <= 0){
				rewardedDelayCounter = rewardedDelay;
				rewardedAdsShown = false;
			}
		}
		if (coinRewarded){
			coinDelayCounter += Time.deltaTime;
			if (coinDelayCounter >= coinDelay){
				coinDelayCounter = 0;
				coinRewarded = false;
			}
		}
		if (interstitalShown && interstitalUseTimer){
			interstitalDelayCounter += Time.deltaTime;
			if (interstitalDelayCounter > interstitalDelay){
				interstitalDelayCounter = 0;
				interstitalShown = false;
			}
		}
	}
	
	public void ShowRewardedAds()
	{
		if (Advertisement.IsReady("rewardedVideo")){
			var option = new ShowOptions{resultCallback =HandleRewardedShowResult};
			Advertisement.Show("rewardedVideo", option);
			rewardedAdIsShowing = true;
		}else {
			Debug.Log("Somehow, it become unavailable");
		}
	}
	
	public void ShowAds() {
		// deadDelayCounter is set back to 0 after every finished or skipped interstitial, so it
		// must climb back to deadDelay before the next one.
		if (deadDelayCounter >= deadDelay && IsAdsAvailable()) {
			var option = new ShowOptions {resultCallback = HandleShowResult};
			Advertisement.Show("video", option);
			interstitalIsShowing = true;
		}
	}

	private void HandleRewardedShowResult(ShowResult result)
	{
		switch(result){
			case ShowResult.Finished:
				rewardedAdIsShowing = false;
				rewardedAdsShown = true;
				GiveReward();
				break;
			case ShowResult.Skipped:
				rewardedAdIsShowing = false;
				rewardedAdsShown = true;
				break;
			case ShowResult.Failed:
				rewardedAdIsShowing = false;
				rewardedAdsShown = false;
				break;
		}
	}
	private void HandleShowResult(ShowResult result) {
		switch (result) {
			case ShowResult.Finished:
				interstitalIsShowing = false;
				if (interstitalUseTimer){
					interstitalShown = true;
				}
				deadDelayCounter = 0;
				break;
			case ShowResult.Skipped:
				interstitalIsShowing = false;
				if (interstitalUseTimer){
					interstitalShown = true;
				}
				deadDelayCounter = 0;
				break;
			case ShowResult.Failed:
				interstitalIsShowing = false;
				// A failed interstitial starts no cooldown, so the next ShowAds call can try again
				// at once.
				interstitalShown = false;
				break;
		}
	}

	public bool IsRewardedAdsAvailable()
	{
		if (Advertisement.IsReady("rewardedVideo")){
			return true;
		}else if (rewardedAdsShown){
			return false;
		}else{
			return false;
		}
	}
	public bool IsAdsAvailable() {
		if (Advertisement.IsReady("video") && !interstitalShown) {
			return true;
		} else {
			return false;
		}
	}

	public void GiveReward() {
		rewardedAdIsShowing = false;
		// coinRewarded blocks a second ad screen until Update has counted coinDelay, which is 10
		// seconds.
		if (!coinRewarded) {
			TG_StaticVars.instance.adScreen.Show();
			coinRewarded = true;
		}
	}
}
