/*
 * Runs a post-ad bonus-coin screen. Show, or RunGift after a yellow blink of the checker
 * background, starts a white flash whose fade-out hands off to ScaleBonus. ScaleBonus awards a
 * random amount from bonusCoins to the wallet and total, pops the coin, logs analytics events and
 * saves. Play starts a scene transition to the in-game scene. Next, or Escape/Z once Next is
 * visible, closes the screen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TG_AdScreen : MonoBehaviour
{

    /// <summary>
    /// Candidate bonus amounts, each equally likely in ScaleBonus; an empty list makes the index
    /// lookup there fail.
    /// </summary>
    public List<int> bonusCoins;
    public Text bonusCoinText;
    public GameObject white;
    public Image checkerBG;
    public RectTransform coinObject;
    public Button play;
    public Button next;
    public Text coinText;

    public Image whiteImage;
    public ParticleSystem particle;

    bool gotBonus;

    public int heroLayerOrder;

    void Start()
    {
        coinText.text = "" + TG_Statistic.instance.coinWallet;
        play.onClick.AddListener(Restart);
        next.onClick.AddListener(Hide);
    }

    void ListenToInput()
    {
        if (TG_StaticVars.instance == null)
        {
            return;
        }

        // Back keys are ignored while the settings screen is open, so one press does not also
        // close this screen.
        if (TG_StaticVars.instance.settingScreen.gameObject.activeInHierarchy)
        {
            return;
        }

        if (Input.GetKeyUp(KeyCode.Escape) ||
            Input.GetKeyUp(KeyCode.Z))
        {
            Hide();
        }
    }

    void Update()
    {
        // Refreshed every frame, so the coins added in ScaleBonus show without extra calls.
        coinText.text = "" + TG_Statistic.instance.coinWallet;

        // Next only becomes active at the end of ScaleBonus, so Escape/Z cannot close the screen
        // before the bonus is awarded.
        if (next.gameObject.activeInHierarchy)
        {
            ListenToInput();
        }
    }

    void Restart()
    {
        TG_SoundManager.instance.playClickSound();
        TG_Transition.instance.sceneName = TG_GameManager.instance.inGameScene;
        TG_Transition.instance.FadeIn();
    }

    public void Show()
    {
        gotBonus = false;
        gameObject.SetActive(true);
        ShowWhite();
    }

    public void Hide()
    {
        TG_SoundManager.instance.playClickSound();
        gameObject.SetActive(false);
    }

    public void RunGift()
    {
        play.gameObject.SetActive(false);
        next.gameObject.SetActive(false);
        white.SetActive(false);
        coinObject.gameObject.SetActive(false);
        // Ten yoyo loops of 0.15 s, about 1.5 s in all, flash the checker between its color and
        // yellow before the white flash starts.
        checkerBG.DOColor(new Color(1, 1f, 0), 0.15f).SetLoops(10, LoopType.Yoyo).OnComplete(ShowWhite);
    }

    void ShowWhite()
    {
        play.gameObject.SetActive(false);
        next.gameObject.SetActive(false);
        white.SetActive(true);
        // Alpha is forced to 0 first so the flash always fades up from transparent, even if a
        // previous fade left it opaque.
        Color newColor = whiteImage.color;
        newColor.a = 0;
        whiteImage.color = newColor;
        whiteImage.DOFade(1, 0.2f).OnComplete(DelayWhite);
    }

    void DelayWhite()
    {
        whiteImage.DOFade(0, 0.2f).OnComplete(ScaleBonus);
        // Puts the checker back to white after RunGift's yellow tint.
        checkerBG.color = new Color(1, 1, 1, 1);

    }

    void ScaleBonus()
    {
        // The int overload of Random.Range excludes the upper bound, so every list index can be
        // chosen.
        int random = Random.Range(0, bonusCoins.Count);
        int tempCoin = bonusCoins[random];
        bonusCoinText.text = ("" + tempCoin);

        TG_Statistic.instance.coinWallet += tempCoin;
        TG_Statistic.instance.coinTotal += tempCoin;
        gotBonus = true;
        // Starts almost invisible and bounces up to double size over 0.5 s.
        coinObject.localScale = new Vector3(0.01f, 0.01f, 1);
        coinObject.gameObject.SetActive(true);
        coinObject.DOScale(2, 0.5f).SetEase(Ease.OutBounce);
        particle.Play();
        TG_SoundManager.instance.playCompletedLetterSound();
        // When this fade ends, HideWhite turns the overlay object off.
        whiteImage.DOFade(0, 0.2f).OnComplete(HideWhite);
        next.gameObject.SetActive(true);
        TG_GoogleAnalyticManager.instance.TrackEvent("Bonus Coin After Ad", "After Ad", "Earn Cash", tempCoin);

		var dictionary = new Dictionary<string,string>();
        dictionary.Add("Category", "Bonus Coin After Ad" );
		dictionary.Add("Action", "After Ad" );
		dictionary.Add("Label", "Earn Cash" );
		dictionary.Add("Bonus Coin", "" + tempCoin );

		TG_Appflyer.instance.TrackRichEvent("Bonus Coin After Ad", dictionary );

        // Persists the wallet and total just changed above.
        TG_SaveLoad.Save();
    }

    void HideWhite()
    {
        white.SetActive(false);
    }
}
