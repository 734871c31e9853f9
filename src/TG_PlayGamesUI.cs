/*
 * Runs a panel for the platform's game services. Opening it pauses the game with Time.timeScale 0
 * and shows the login state from TG_MobileManager; closing it sets the scale back to 1. The
 * achievement and leaderboard buttons forward to TG_MobileManager, and every click plays the
 * shared click sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class TG_PlayGamesUI : MonoBehaviour {

    public GameObject playgamesPanel;

    [SerializeField]
    private Button playServiceButton;

    [SerializeField]
    private Button achievementButton;

    [SerializeField]
    private Button leaderboardButton;

    [SerializeField]
    private Button closeButton;

    [SerializeField]
    private Text loggedInText;

    [SerializeField]
    private Text playerName;

    [SerializeField]
    private Text enabledCloudText;

    [SerializeField]
    private Text disabledCloudText;



    // Use this for initialization
    void Awake () {
    		// Button handlers are registered once here in Awake; SetupPlayPanel toggles the
    		// separate panel object.
    		gameObject.SetActive(true);
            playServiceButton.onClick.AddListener(_OpenPanel);
            achievementButton.onClick.AddListener(_Achievement);
            leaderboardButton.onClick.AddListener(_Leaderboard);
            closeButton.onClick.AddListener(_ClosePanel);
            
        }


    void SetupPlayPanel(bool open)
    {
        if (open) {
            // Closing always restores a scale of 1, not whatever scale was in effect before
            // opening.
            Time.timeScale = 0;
            playgamesPanel.SetActive(true);
            DisplayUI();
        }
        else
        {
            Time.timeScale = 1;
            playgamesPanel.SetActive(false);
        }
    }

    void DisplayUI()
    {
		bool loggedIn = TG_MobileManager.instance.connected;

        // Both buttons stay visible in either state; only whether they can be clicked follows the
        // connection.
        if (loggedIn)
        {
            achievementButton.gameObject.SetActive(true);
            leaderboardButton.gameObject.SetActive(true);
            achievementButton.interactable = true;
            leaderboardButton.interactable = true;
            loggedInText.gameObject.SetActive(true);
            playerName.gameObject.SetActive(true);
            enabledCloudText.gameObject.SetActive(true);
            disabledCloudText.gameObject.SetActive(false);
            // A null name leaves the previous text in place.
            if (TG_MobileManager.instance.playerName != null)
            {
                playerName.text = TG_MobileManager.instance.playerName;
            }
        }
        else {
            // When logged out, the login label and player name are hidden, and the disabled-cloud
            // text replaces the enabled one.
            achievementButton.gameObject.SetActive(true);
            leaderboardButton.gameObject.SetActive(true);
            achievementButton.interactable = false;
            leaderboardButton.interactable = false;
            loggedInText.gameObject.SetActive(false);
            playerName.gameObject.SetActive(false);
            enabledCloudText.gameObject.SetActive(false);
            disabledCloudText.gameObject.SetActive(true);
        }
    }

    public void _ClosePanel()
    {
        TG_SoundManager.instance.playClickSound();
        SetupPlayPanel(false);

    }

    void _OpenPanel()
    {
        TG_SoundManager.instance.playClickSound();
		SetupPlayPanel (true);
    }

    void _Achievement()
    {
        TG_SoundManager.instance.playClickSound();
        TG_MobileManager.instance.ShowAchievements();
    }

    void _Leaderboard()
    {
        TG_SoundManager.instance.playClickSound();
		// The flag passed to ShowLeaderBoard is true here, whereas the main menu passes false.
		TG_MobileManager.instance.ShowLeaderBoard(true);
    }
}
