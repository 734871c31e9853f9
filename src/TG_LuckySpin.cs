/*
 * Runs a slot-style lucky spin. Awake pools two copies of every bonus prefab, leaving out the
 * Start3Heroes entry when fewer than three costumes are unlocked. Start lays out the first items.
 * FadeIn opens the screen only when the wallet covers coinPrice and otherwise goes straight to the
 * challenges screen. _Spin takes the price and runs DoSpin, which scrolls the strip left while
 * recycling and spawning items, slows down, snaps the nearest item to the center, flashes white
 * and passes that item's name to GetReward. GetReward sets a reward flag on the game manager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class TG_LuckySpin : MonoBehaviour
{
    [Header("UI Element")]
    [SerializeField] Button spinButton;
    [SerializeField] Button skipButton;
    [SerializeField] Text coinText;
    [SerializeField] Text diamondText;
    [SerializeField] GameObject activateText;

    [SerializeField]
    [Header("Reward UI Element")]
    GameObject wheelObject;
    /// <summary>
    /// Indexed by GetReward from 0 (ExtraLife) to 9 (BadLuck), so it needs at least ten entries in
    /// that order.
    /// </summary>
    [SerializeField] GameObject[] rewardGO;
    [SerializeField] Image whiteImage;
    [SerializeField] ParticleSystem particle;

    [SerializeField]
    [Header("Spin Item")]
    Transform bonusParentTransform;
    /// <summary>
    /// Prefab names must match the case labels in GetReward, because pooled copies keep these
    /// names.
    /// </summary>
    [SerializeField] GameObject[] bonuses;

    [Header("Spin Setting")]
    public int coinPrice;
    [SerializeField] bool isSpining;
    [SerializeField] float spinSpeed;
    [SerializeField] float spinTime;
    [SerializeField] float fadeSpeed;
    /// <summary>
    /// pooledBonuses holds every instance. activeBonuses holds those currently placed on the strip,
    /// in spawn order.
    /// </summary>
    List<GameObject> pooledBonuses;
    List<GameObject> activeBonuses;

    #region
    Vector3 lastBonusRectPos;
    float bonusFrameWidth;
    Vector3 newPos;
    string bonusName;
    float distanceTomid;
    /// <summary>
    /// Index in bonuses that is left out of the pool while fewer than three costumes are unlocked.
    /// </summary>
    public int indexOfStart3Heroes;
    #endregion

    int unlockedHeroesTotal = 1;

    void Awake()
    {
        // This must be set before PoolBonus, which reads it to decide on the skip.
        unlockedHeroesTotal = TG_CostumeManager.instance.FindTotalUnlockedCostume();

        activeBonuses = new List<GameObject>();
        pooledBonuses = new List<GameObject>();

        PoolBonus();

        RectTransform bonusRect = bonuses[0].GetComponent<RectTransform>();
        // All spacing uses the first prefab's width, so every item is laid out one such width
        // apart.
        bonusFrameWidth = bonusRect.sizeDelta.x;

        isSpining = false;

        if ( TG_Statistic.instance != null )
        {
            coinText.text = "" + TG_Statistic.instance.coinWallet;
            diamondText.text = "" + TG_Statistic.instance.diamond;
        }

        particle.Stop();
        particle.gameObject.SetActive(false);
    }

    void Start()
    {
        int bonusTotal = bonuses.Length;

        // At least four items are placed. For example, with three prefabs and width 200, items go
        // to x = -200, 0, 200 and 400.
        if (bonuses.Length < 4)
        {
            bonusTotal = 4;
        }
        else
        {
            bonusTotal = bonuses.Length;
        }

        for (int i = 0; i < bonusTotal; i++)
        {
            newPos.x = bonusFrameWidth * (i - 1);
            // The non-random pick can fail and return null, in which case that slot is left empty.
            SpawnBonus(newPos, false);
        }

        activateText.SetActive(false);
    }

    void OnEnable()
    {
        // Listeners are added on enable and removed on disable, so reopening the screen does not
        // register duplicates.
        spinButton.onClick.AddListener(_Spin);
        skipButton.onClick.AddListener( _Skip );
    }

    void OnDisable()
    {
        spinButton.onClick.RemoveAllListeners();
        skipButton.onClick.RemoveAllListeners();
    }

    public void FadeIn()
    {
		TG_SoundManager.instance.playMenuMusic();

        int tempCoin = TG_Statistic.instance.coinWallet;
        // Only this check gates the spin; _Spin later subtracts coinPrice without testing the
        // wallet again.
        if (tempCoin >= coinPrice)
        {
            gameObject.SetActive(true);
            gameObject.GetComponent<TG_UIAnimations>().FadeIn();

			TG_SoundManager.instance.playMenuMusic();

            if ( TG_GoogleAnalyticManager.instance != null )
            {
                TG_GoogleAnalyticManager.instance.TrackScreen("LuckySpin Screen");

                var dictionary = new Dictionary<string,string>();
                dictionary.Add("Screen", "LuckySpin" );

                TG_Appflyer.instance.TrackRichEvent("Game Screen", dictionary );
            }
        }
        else
        {
            gameObject.SetActive(false);

            TG_StaticVars.instance.challengesScreen.FadeIn(true);
        }
    }

    public void DelayedFadeIn(float delayTime)
    {
        // Invoke finds the method by its string name, so renaming FadeIn would silently stop this
        // call.
        Invoke("FadeIn", delayTime);
    }

    public void FadeOut()
    {
        gameObject.GetComponent<TG_UIAnimations>().FadeOut(0);
    }

    void SpawnBonus(Vector3 pos, bool isRandom)
    {
        GameObject tempBonus = GetPooledGO(isRandom);
        if (tempBonus == null)
        {
            return;
        }
        tempBonus.SetActive(true);
        RectTransform tempRect = tempBonus.GetComponent<RectTransform>();
        tempRect.anchoredPosition3D = pos;
        activeBonuses.Add(tempBonus);
    }

    void PoolBonus()
    {

        for (int i = 0; i < 2; i++)
        {
            for (int j = 0; j < bonuses.Length; j++)
            {
                // While fewer than three costumes are unlocked, the Start3Heroes prefab never
                // enters the pool and cannot be won.
                if (unlockedHeroesTotal < 3 && j == indexOfStart3Heroes)
                {
                    continue;
                }

                GameObject tempBonus = Instantiate(bonuses[j]);
                // Instantiate appends "(Clone)" to the name, so the prefab name is restored for
                // the match in GetReward.
                tempBonus.name = bonuses[j].name;
                RectTransform tempRect = tempBonus.GetComponent<RectTransform>();
                // With worldPositionStays false, the copy keeps its prefab-local layout under the
                // strip parent.
                tempRect.SetParent(bonusParentTransform, false);
                tempBonus.SetActive(false);
                pooledBonuses.Add(tempBonus);
            }
        }
    }

    GameObject GetPooledGO(bool isRandom)
    {
        if (isRandom)
        {
            // Only one random attempt is made. If that instance is already active, null is
            // returned and nothing spawns this frame.
            int random = Random.Range(0, pooledBonuses.Count);

            if (!pooledBonuses[random].activeInHierarchy)
            {
                return pooledBonuses[random];
            }


        }
        else
        {
            // This makes pool-count random attempts rather than a scan, so it can still miss a
            // free instance and return null.
            for (int i = 0; i < pooledBonuses.Count; i++)
            {
                int random = Random.Range(0, pooledBonuses.Count);

                if (!pooledBonuses[random].activeInHierarchy)
                {
                    return pooledBonuses[random];
                }
            }
        }


        return null;
    }

    void _Skip()
    {
        TG_StaticVars.instance.allBackgrounds.SetActive(false);
        TG_SoundManager.instance.playClickSound();
        FadeOut();
        TG_StaticVars.instance.challengesScreen.gameObject.SetActive(true);
        TG_StaticVars.instance.challengesScreen.FadeIn(true);
    }

    IEnumerator DoSkip()
    {
        FadeOut();

        yield return null;

        TG_StaticVars.instance.challengesScreen.gameObject.SetActive(true);
        TG_StaticVars.instance.challengesScreen.FadeIn(true);
    }

    void _Spin()
    {
        TG_StaticVars.instance.allBackgrounds.SetActive(false);
        activateText.SetActive(false);
        TG_SoundManager.instance.playClickSound();
        int tempCoin = TG_Statistic.instance.coinWallet;
        tempCoin -= coinPrice;
        TG_Statistic.instance.coinWallet = tempCoin;
        isSpining = true;
        TG_SoundManager.instance.playLuckySpinSound();

        StartCoroutine(DoSpin());
    }

    IEnumerator DoSpin()
    {
        if (TG_Statistic.instance != null)
        {
            coinText.text = "" + TG_Statistic.instance.coinWallet;
            diamondText.text = "" + TG_Statistic.instance.diamond;
        }

        spinButton.interactable = false;
        skipButton.gameObject.SetActive( false );

        // spinTime and spinSpeed are consumed during the spin; these copies restore them at the
        // end for the next spin.
        float spinTimeReset = spinTime;
        float speedReset = spinSpeed;
        yield return null;
        #region
        while (isSpining)
        {
            for (int i = 0; i < activeBonuses.Count; i++)
            {
                RectTransform bonuseRect = activeBonuses[i].GetComponent<RectTransform>();
                Vector3 tempPos = bonuseRect.localPosition;
                // Unscaled delta time keeps the spin moving even while Time.timeScale is changed.
                tempPos.x -= (spinSpeed * Time.unscaledDeltaTime);
                bonuseRect.localPosition = tempPos;
            }

            spinTime -= Time.unscaledDeltaTime;
            if (spinTime == 0)
            {
                spinTime -= 0.1f;
            }
            // The last item in activeBonuses is the rightmost one, and the next spawn is placed
            // relative to it.
            RectTransform lastBonusRect = activeBonuses[activeBonuses.Count - 1].GetComponent<RectTransform>();
            lastBonusRectPos = lastBonusRect.localPosition;

            if (spinTime <= 0f)
            {
                isSpining = false;
                TG_SoundManager.instance.stopMultiFunctionSound();
            }
            else
            {
                for (int i = 0; i < pooledBonuses.Count; i++)
                {
                    RectTransform pooledBonusRect = pooledBonuses[i].GetComponent<RectTransform>();
                    newPos = pooledBonusRect.localPosition;
                    // Items more than four frame widths left of center are turned off and removed
                    // from the strip, which frees them for reuse.
                    if (newPos.x < -bonusFrameWidth * 4)
                    {
                        pooledBonuses[i].SetActive(false);
                        activeBonuses.Remove(pooledBonuses[i]);
                    }
                }

                // A new item is placed one frame width to the right of the last one. If the random
                // pick fails, nothing is added.
                newPos.x = lastBonusRectPos.x + bonusFrameWidth;
                SpawnBonus(newPos, true);

                // In the second half of the spin, speed drops by speed/spinTime per second. For
                // example, with 1000 speed, 2 s left and a 0.02 s frame, it loses 10; the loss
                // grows as spinTime nears zero.
                if (spinTime <= spinTimeReset * 0.5f)
                {
                    spinSpeed -= spinSpeed / spinTime * Time.unscaledDeltaTime;
                }

                if (spinTime < 0f)
                {
                    TG_SoundManager.instance.stopMultiFunctionSound();
                }
            }
            yield return null;
        }
        #endregion
        spinSpeed = 0;
        yield return null;

        // Items within half a frame width of x = 0 count as being in the center slot.
        float borderX = bonusFrameWidth * 0.5f;

        #region
        for (int i = 0; i < activeBonuses.Count; i++)
        {
            newPos = activeBonuses[i].transform.localPosition;
            if (newPos.x > -borderX
                && newPos.x < borderX)
            {
                // Rounding to a whole number means a quarter of the offset is exact in float, so
                // the four steps below land on exactly 0.
                distanceTomid = Mathf.Round(newPos.x);
            }
        }
        yield return null;
        #endregion


        // The offset is closed in four equal frames. For example, an offset of 40 gives steps of
        // -10 over four frames.
        float tempSpeed = distanceTomid * -0.25f;
        if (tempSpeed != 0f)
        {
            while (distanceTomid != 0)
            {
                for (int i = 0; i < activeBonuses.Count; i++)
                {
                    RectTransform bonusRect = activeBonuses[i].GetComponent<RectTransform>();
                    newPos = bonusRect.localPosition;
                    newPos.x += tempSpeed;
                    bonusRect.localPosition = newPos;
                }
                distanceTomid += tempSpeed;
                yield return null;
            }

        }
        else
        {
            // With no offset, items from index 1 on are placed at (i - 2) × frame width, giving
            // -width, 0, width and so on; index 0 is left where it is.
            int m = -2;
            for (int i = 1; i < activeBonuses.Count; i++)
            {
                m += 1;
                RectTransform bonusRect = activeBonuses[i].GetComponent<RectTransform>();
                newPos = bonusRect.localPosition;
                newPos.x = borderX * 2 * m;
                bonusRect.localPosition = newPos;
            }
        }

        distanceTomid = 0;
        yield return null;

        for (int i = 0; i < activeBonuses.Count; i++)
        {
            newPos = activeBonuses[i].transform.localPosition;
            if (newPos.x >= -borderX &&
                newPos.x <= borderX)
            {
                // If more than one item falls inside the window, the last one in the list wins.
                bonusName = activeBonuses[i].name;
            }
        }

        yield return new WaitForSeconds(1.0f);

        wheelObject.SetActive(false);

        spinButton.gameObject.SetActive( false );
        Color clr = whiteImage.color;
        clr.a = 0f;
        whiteImage.color = clr;
        whiteImage.gameObject.SetActive(true);

        // Alpha rises by fadeSpeed per second. For example, fadeSpeed 2 takes about 0.5 s to turn
        // opaque and the same to clear.
        while (clr.a < 1.0f)
        {
            clr.a += fadeSpeed * Time.unscaledDeltaTime;
            whiteImage.color = clr;
            yield return null;
        }

        clr.a = 1;
        whiteImage.color = clr;

        yield return null;

        while (clr.a > 0f)
        {
            clr.a -= fadeSpeed * Time.unscaledDeltaTime;
            whiteImage.color = clr;
            yield return null;
        }
        clr.a = 0;
        whiteImage.color = clr;

        yield return null;
        whiteImage.gameObject.SetActive(false);

        TG_SoundManager.instance.playCompletedLetterSound();

        // The reward is granted only after the flash has cleared.
        GetReward(bonusName);

        isSpining = false;
        spinTime = spinTimeReset;
        spinSpeed = speedReset;
        skipButton.gameObject.SetActive( true );
        yield return null;
        activateText.SetActive(true);
        particle.gameObject.SetActive(true);
        particle.Play();
    }

    /// <summary>
    /// Sets the matching reward flag on TG_GameManager and shows its panel. BadLuck only shows a
    /// panel, and any unknown name just logs an error.
    /// </summary>
    void GetReward(string bonuseName)
    {

        switch (bonuseName)
        {
            case "ExtraLife":
                rewardGO[0].SetActive(true);
                TG_GameManager.instance.rewardExtraLife = true;
                break;
            case "Shield":
                rewardGO[1].SetActive(true);
                TG_GameManager.instance.rewardShield = true;
                break;
            case "RandomPowerUp":
                rewardGO[2].SetActive(true);
                TG_GameManager.instance.rewardRandomPowerUp = true;
                break;
            case "BoostStart250m":
                rewardGO[3].SetActive(true);
                TG_GameManager.instance.rewardBoost250m = true;
                break;
            case "BoostStart500m":
                rewardGO[4].SetActive(true);
                TG_GameManager.instance.rewardBoost500m = true;
                break;
            case "CoinsDouble":
                rewardGO[5].SetActive(true);
                TG_GameManager.instance.rewardCoinsDouble = true;
                break;
            case "CoinsTriple":
                rewardGO[6].SetActive(true);
                TG_GameManager.instance.rewardCoinsTriple = true;
                break;
            case "Start2Heroes":
                rewardGO[7].SetActive(true);
                TG_GameManager.instance.rewardStart2Hero = true;
                break;
            case "Start3Heroes":
                rewardGO[8].SetActive(true);
                TG_GameManager.instance.rewardStart3Hero = true;
                break;
            case "BadLuck":
                rewardGO[9].SetActive(true);
                break;
            default:
                Debug.LogError("couldn't find any name");
                break;
        }
    }

    /// <summary>
    /// Clears all nine reward flags that GetReward can set.
    /// </summary>
    public void ResetFlag()
    {
        TG_GameManager.instance.rewardBoost250m = false;
        TG_GameManager.instance.rewardBoost500m = false;
        TG_GameManager.instance.rewardCoinsDouble = false;
        TG_GameManager.instance.rewardCoinsTriple = false;
        TG_GameManager.instance.rewardExtraLife = false;
        TG_GameManager.instance.rewardRandomPowerUp = false;
        TG_GameManager.instance.rewardShield = false;
        TG_GameManager.instance.rewardStart2Hero = false;
        TG_GameManager.instance.rewardStart3Hero = false;
    }
    void ListenToInput()
    {
        if (TG_StaticVars.instance == null)
        {
            return;
        }

        if (TG_StaticVars.instance.settingScreen.gameObject.activeInHierarchy)
        {
            return;
        }

        if (Input.GetKeyUp(KeyCode.Escape) ||
            Input.GetKeyUp(KeyCode.Z))
        {
            // DoSpin hides the skip button while spinning, so back keys do nothing until the
            // reward has been shown.
            if (skipButton.gameObject.activeInHierarchy)
            {
                _Skip();
            }
        }
    }

    void Update()
    {
        ListenToInput();
    }
}
