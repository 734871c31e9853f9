/*
 * Star-rating prompt: the stars fill up to the chosen count, four or more stars open the store
 * rating page, and each choice writes rateDone, rateCanShow and rateCounter on TG_MobileManager
 * before the screen fades out. Show must run before Hide, since Show fetches the TG_UIAnimations
 * that Hide fades with.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class TG_RateUsScreen : MonoBehaviour {
	public GameObject[] starsEmpty;
	public GameObject[] starsFull;
	public Button no;
	public Button later;

	private TG_UIAnimations uiAnimation;
	private bool fadingOut;
	// Use this for initialization
	void Start () {
		no.onClick.AddListener (NoRate);
		later.onClick.AddListener (LaterRate);
	}
	
	int FindStarIndex(GameObject star){
		int i = 0;
		int size = starsEmpty.Length;
		for (i = 0; i < size; i++) {
			if(starsEmpty[i] == star){
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Clears every full star, then lights the first size of them; for example, size 3 with five
	/// stars lights stars 0 to 2. starsFull must be at least as long as starsEmpty.
	/// </summary>
	public void FillStarUntil(int size){
		int i = 0;
		int length = starsEmpty.Length;
		for (i = 0; i < length; i++) {
			starsFull[i].SetActive(false);
		}
		for (i = 0; i < size; i++) {
			starsFull[i].SetActive(true);
		}
	}
	public void StarSelected(int size){
		int i = 0;
		int length = starsEmpty.Length;
		for (i = 0; i < length; i++) {
			starsFull[i].SetActive(false);
		}
		for (i = 0; i < size; i++) {
			starsFull[i].SetActive(true);
		}
		// 4 or 5 stars open the store page, while 1 to 3 only close the prompt, yet both set
		// rateDone.
		if (size >= 4) {
			//Redirect to rating page
			MNAndroidNative.RedirectStoreRatingPage(TG_MobileManager.instance.androidURL);
		}
		TG_MobileManager.instance.rateDone = true;
		TG_MobileManager.instance.rateCounter = 0;
		Hide ();
	}

	void HideStars(){
		int i = 0;
		int length = starsEmpty.Length;
		for (i = 0; i < length; i++) {
			starsFull[i].SetActive(false);
		}
	}

	void NoRate(){
		Hide ();
		TG_MobileManager.instance.rateDone = false;
		// The only difference from LaterRate: rateCanShow is false here and true there.
		TG_MobileManager.instance.rateCanShow = false;
		TG_MobileManager.instance.rateCounter = 0;
	}

	void LaterRate(){
		Hide ();
		TG_MobileManager.instance.rateDone = false;
		TG_MobileManager.instance.rateCanShow = true;
		TG_MobileManager.instance.rateCounter = 0;
	}
	
	public void Hide(){
		// fadingOut ignores repeated Hide calls for 0.7 s, after which FadingOutMakeFalse clears
		// it.
		if (!fadingOut) {
			uiAnimation.FadeOut(0);
			fadingOut = true;
			DOVirtual.DelayedCall(0.7f,FadingOutMakeFalse);
			// Game time is set back to normal speed whenever the prompt closes.
			Time.timeScale = 1;
		}
	}
	
	public void Show(){
		uiAnimation = GetComponent<TG_UIAnimations> ();
		gameObject.SetActive (true);
		HideStars ();
		uiAnimation.FadeIn ();
	}

	void ListenToInput(){
		if (!gameObject.activeInHierarchy) {
			return;
		}
		if (Input.GetKeyUp (KeyCode.Escape) || Input.GetKeyUp (KeyCode.Z)) {
			Hide ();
		}
	}
	
	void FadingOutMakeFalse(){
		fadingOut = false;
	}
	// Update is called once per frame
	void Update () {
		ListenToInput ();
	}
}
