/*
 * Drives the in-game HUD every frame by showing distance and coins from TG_Statistic, and swapping
 * the enemy kill counter for a "heroes maxed" label once the player count reaches a cap. The cap
 * is the smaller of TG_PlayerManager's maxHeroes and the unlocked costume count that Start reads.
 * The same Update then polls Escape or F11. When TG_GameManager.mainMenuPlayed is set, the key
 * closes the Play Games panel or sub menu, or else offers a native quit dialog. Otherwise it
 * pauses by opening the settings screen and setting timeScale to 0.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TG_InGameMenuBar : MonoBehaviour 
{
    public Text distanceValue;
    public Text coinValue;
    public GameObject coinIcon;
    public Text enemyValue;
    /// <summary>
    /// Remembers that the cap was reached on an earlier frame, so that falling below it again
    /// triggers one recalculation of the kill target.
    /// </summary>
    bool heroesMaxed = false;

    public GameObject sliderFuelObject;
    public Slider sliderFuel;
    public Button pauseButton;
    public GameObject skullIcon;

    public GameObject imageParent;
    public Text heroesMaxedText;

    /// <summary>
    /// Only Start reassigns this, so costumes unlocked later in the scene do not raise the cap used
    /// by Update.
    /// </summary>
    int totalUnlockedHero = 2;

    private void Start()
    {
        pauseButton.onClick.AddListener(PauseGame);

        totalUnlockedHero = TG_CostumeManager.instance.FindTotalUnlockedCostume();
    }
    private void Update()
    {
        // Skips the whole frame, including input polling, while the statistics singleton is
        // missing.
        if (TG_Statistic.instance == null) return;

        distanceValue.text = "" + (int)TG_Statistic.instance.distanceCurrent + " m";
        coinValue.text = "" + TG_Statistic.instance.coinCurrent;

        int _maxHeroes = TG_PlayerManager.instance.maxHeroes;
        
        // Example: maxHeroes 5 with 3 unlocked costumes gives a cap of 3, so 3 players already
        // count as maxed.
        if (_maxHeroes > totalUnlockedHero)
        {
            _maxHeroes = totalUnlockedHero;
        }

        if (TG_PlayerManager.instance.allPlayers.Count >= _maxHeroes)
        {
            heroesMaxed = true;
            skullIcon.SetActive(false);
            enemyValue.gameObject.SetActive(false);
            heroesMaxedText.gameObject.SetActive(true);
        }
        else
        {
            skullIcon.SetActive(true);
            enemyValue.gameObject.SetActive(true);
            heroesMaxedText.gameObject.SetActive(false);

            // Runs only on the first frame after leaving the maxed state; clearing the flag keeps
            // the recalculation from repeating every frame.
            if (heroesMaxed)
            {
                TG_PlayerManager.instance.CalculateEnemyNeededToBeKilledToGetNewHero(0);
                heroesMaxed = false;
            }
            // Shown as "killed/needed", for example "4/10".
            enemyValue.text = "" + TG_Statistic.instance.enemyKilledCountToGetNewHero + "/" + TG_Statistic.instance.enemyNeededToBeKilledToGetNewHero;
        }

        ListenToInput();
    }

    void PauseGame()
    {
        TG_SoundManager.instance.playClickSound();
        TG_StaticVars.instance.settingScreen.ShowOnInGame();
        Time.timeScale = 0f;
        // Time is frozen before it is recorded, so savedTimeBeforePowerUp receives 0 here.
        TG_StaticVars.instance.savedTimeBeforePowerUp = Time.timeScale;
    }

    void ListenToInput()
    {
        if (TG_StaticVars.instance == null) return;
        // The key is ignored while any of these overlays is active, so it does not also pause or
        // quit underneath them; the language and leaderboard screens poll the same keys
        // themselves.
        if (TG_StaticVars.instance.settingScreen.gameObject.activeInHierarchy)    return;
        if (TG_StaticVars.instance.resultScreen.gameObject.activeInHierarchy)     return;
        if (TG_StaticVars.instance.challengesScreen.gameObject.activeInHierarchy) return;
        if (TG_StaticVars.instance.languageScreen.gameObject.activeInHierarchy)   return;
        if (TG_StaticVars.instance.leaderboardScreen.gameObject.activeInHierarchy) return;
        if (TG_StaticVars.instance.facebookPanel.gameObject.activeInHierarchy) return;
        if (TG_StaticVars.instance.luckySpinScreen.gameObject.activeInHierarchy) return;

        if (Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.F11))
        {
            if (TG_GameManager.instance.mainMenuPlayed)
            {
                // Order of precedence: the Play Games panel closes first, then an open sub menu;
                // the quit dialog appears only when neither is showing.
                if (TG_StaticVars.instance.playGamesUI.playgamesPanel.activeInHierarchy)
                {
                    TG_StaticVars.instance.playGamesUI._ClosePanel();
                }
                else if (TG_StaticVars.instance.mainMenuBar.subMenuShown)
                {
                    TG_StaticVars.instance.mainMenuBar.HideSubMenu();
                }
                else
                {
                    MobileNativeDialog dialog = new MobileNativeDialog("Quit", "Do you want to quit the game?", "Yes", "No");
                    // The answer arrives later through OnDialogClose.
                    dialog.OnComplete += OnDialogClose;
                }
            }
            else
            {
                PauseGame();
            }
        }
    }

    void OnDialogClose(MNDialogResult result)
    {
        switch (result)
        {
            // Only YES quits the application; NO leaves the game running as it was.
            case MNDialogResult.YES:
                Application.Quit();
                break;
            case MNDialogResult.NO:
                break;
        }
    }
}
