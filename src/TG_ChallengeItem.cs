/*
 * Drives one row of the challenge list. CompleteAnimation swaps to the checked box, shrinks it
 * from 5x to 1x in 0.3 s and then plays particles and the coin bonus. One second later,
 * ChangeChallenge has the manager and the challenges screen replace the challenge in the screen's
 * current slot. SkipChallenge replaces this row's own slot and sets a one-day skip timer.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TG_ChallengeItem : MonoBehaviour
{

    public GameObject checkedBox;
    public GameObject uncheckedBox;
    public Text title;
    public Text currentProgress;
    public Slider slider;
    public Image whiteImage;
    public ParticleSystem ps;

    [HideInInspector]
    public int currentCounter;

    public int index;
    public Button skipButton;

    void Start()
    {
        if( skipButton != null )
        {
            skipButton.onClick.AddListener( SkipChallenge );
            // The skip button starts non-interactable.
            skipButton.interactable = false;
        }
    }

    void SkipChallenge()
    {
        // The manager skips the challenge first, then supplies a new one for the same index, and
        // only then does the screen read and show it.
        int tempIndex = index;
        TG_ChallengeManager.instance.ChallengeSkip( tempIndex );
        TG_ChallengeManager.instance.GetChallenge(tempIndex);

        TG_StaticVars.instance.challengesScreen.GetChallengeNext(tempIndex);
        TG_StaticVars.instance.challengesScreen.ChangeChallenge( tempIndex );

        // 60 × 60 × 24 = 86400 seconds, one day.
        int timer = 60 * 60 * 24;
        TG_DataFunction.instance.gameData.skipTime = timer;
    }

    public void Restart()
    {
        uncheckedBox.SetActive(true);
        checkedBox.SetActive(false);

    }

    public void CompleteAnimation()
    {

        Vector3 scale = new Vector3(5, 5, 5);
        uncheckedBox.SetActive(false);
        checkedBox.SetActive(true);
        checkedBox.transform.localScale = scale;
        checkedBox.transform.DOScale(new Vector3(1, 1, 1), 0.3f).OnComplete(PlayParticleSystem);
        PlayWhiteImage();
 
    }

    void PlayParticleSystem()
    {

        ps.Play();

        int tempCurrentIndex = TG_StaticVars.instance.challengesScreen.currentIndex;
        // The bonus amount comes from the screen's currentIndex, not from this item's index field.
        TG_StaticVars.instance.challengesScreen.coinChallengeBonus.Appear(transform.position, 0.5f, TG_ChallengeManager.instance.currentChallenges[tempCurrentIndex].bonusCoin);


        // The final true makes the one-second delay ignore Time.timeScale.
        DOVirtual.DelayedCall(1, ChangeChallenge, true);

        TG_SoundManager.instance.playCompletedLetterSound();
  

    }

    void PlayWhiteImage()
    {
        // Plays the DOTweenAnimation tweens with id "start" on the white image.
        whiteImage.GetComponent<DOTweenAnimation>().DOPlayById("start");
    }

    public void ChangeChallenge()
    {
        int tempIndex = TG_StaticVars.instance.challengesScreen.currentIndex;
        TG_ChallengeManager.instance.GetChallenge(tempIndex);
        TG_StaticVars.instance.challengesScreen.GetChallengeNext( tempIndex );
        TG_StaticVars.instance.challengesScreen.ChangeChallenge( tempIndex );
    }
}
