/*
 * Drives the settings panel in two modes. Show opens it from the menu with credits, back and login
 * or logout, while ShowOnInGame opens it over play with resume, retry and a half-transparent
 * backdrop. Each pair of toggle buttons shows only the one that matches the current state, and
 * clicking it flips both the buttons and the setting in TG_SoundManager or TG_GameManager. Update
 * closes the panel on Escape or Z and, outside the game, keeps login and logout in step with
 * TG_MobileManager's connection flag.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class TG_SettingsScreen : MonoBehaviour
{
    public Button soundOn;
    public Button soundOff;
    public Button creditButton;
    public Button back;
    public Button resumeButton;
    public Button languageButton;
    public Button tutorialOn;
    public Button tutorialOff;
    public Button retryButton;
    public Button loginButton;
    public Button logoutButton;
    public Image whiteBG;
    public Image purpleBGTop;
    public Image purpleBGBot;
    public Image checkerBG;
    public Text title;
    public TG_LanguageScreen languageScreen;
    /// <summary>
    /// Set to false by Show and to true by ShowOnInGame. While it is true, Update stops refreshing
    /// the login and logout buttons, which ShowOnInGame hides.
    /// </summary>
    private bool inGame;

    // Use this for initialization
    void Start()
    {
        // The visible button of each pair shows the current state, so clicking soundOn turns sound
        // off and clicking tutorialOn turns the tutorial off.
        soundOn.onClick.AddListener(MakeSoundOff);
        soundOff.onClick.AddListener(MakeSoundOn);
        creditButton.onClick.AddListener(ShowCreditScreen);
        back.onClick.AddListener(Hide);
        resumeButton.onClick.AddListener(Hide);
        languageButton.onClick.AddListener(ShowLanguageSelection);
        tutorialOn.onClick.AddListener(MakeTutorialOff);
        tutorialOff.onClick.AddListener(MakeTutorialOn);
        retryButton.onClick.AddListener(RetryGame);
        loginButton.onClick.AddListener(Login);
        logoutButton.onClick.AddListener(Logout);
    }

    /// <summary>
    /// Stores inGameScene as TG_Transition's target, and FadeIn loads it once the fade to opaque
    /// completes.
    /// </summary>
    private void RetryGame()
    {
        TG_SoundManager.instance.playClickSound();
        TG_Transition.instance.sceneName = TG_GameManager.instance.inGameScene;
        TG_Transition.instance.FadeIn();
    }

    /// <summary>
    /// Closes the panel when Escape or Z is released. It returns early if TG_StaticVars has no
    /// instance, or if the credit or language screen is active, so the key does not also close this
    /// panel underneath them.
    /// </summary>
    private void ListenToInput()
    {

        if (TG_StaticVars.instance == null)
        {
            return;
        }
        //for credit screen
        if (TG_StaticVars.instance.creditScreen.gameObject.activeInHierarchy)
        {
            return;
        }
        if (languageScreen.gameObject.activeInHierarchy)
        {
            return;
        }

        if (Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.Z))
        {
            Hide();
        }
    }

    private void Update()
    {
        ListenToInput();

        // Only in menu mode, this refreshes login and logout every frame so they follow the
        // connection flag as it changes after Login or Logout.
        if (!inGame)
        {
            DisplayLogButton();
        }
    }

    /// <summary>
    /// Does nothing when already connected; otherwise it sets nextCommand to empty and calls
    /// Connect(true).
    /// </summary>
    private void Login()
    {
        TG_SoundManager.instance.playClickSound();
        if (!TG_MobileManager.instance.connected)
        {
            TG_MobileManager.instance.nextCommand = string.Empty;
            TG_MobileManager.instance.Connect(true);
            Debug.Log("Login");
        }
    }

    /// <summary>
    /// Disconnects only when connected, though the click sound plays either way.
    /// </summary>
    private void Logout()
    {
        TG_SoundManager.instance.playClickSound();
        if (TG_MobileManager.instance.connected)
        {
            TG_MobileManager.instance.Disconnect();
            Debug.Log("Logout");
        }
    }

    private void DisplayLogButton()
    {
        loginButton.gameObject.SetActive(!TG_MobileManager.instance.connected);
        logoutButton.gameObject.SetActive(TG_MobileManager.instance.connected);
    }

    private void MakeTutorialOn()
    {
        TG_SoundManager.instance.playClickSound();
        tutorialOn.gameObject.SetActive(true);
        tutorialOff.gameObject.SetActive(false);
        TG_GameManager.instance.tutorialOn = true;
        // SetTutorial is applied only while gameStarted is false; during a game only the stored
        // flag changes.
        if (!TG_StaticVars.instance.gameStarted)
        {
            TG_StaticVars.instance.SetTutorial();
        }
    }

    private void MakeTutorialOff()
    {
        TG_SoundManager.instance.playClickSound();
        tutorialOn.gameObject.SetActive(false);
        tutorialOff.gameObject.SetActive(true);
        TG_GameManager.instance.tutorialOn = false;
        if (!TG_StaticVars.instance.gameStarted)
        {
            TG_StaticVars.instance.SetTutorial();
        }
    }

    private void ShowLanguageSelection()
    {
        TG_SoundManager.instance.playClickSound();
        languageScreen.gameObject.SetActive(true);
        languageScreen.Show();
    }

    public void Show()
    {
        // In menu mode the white backdrop is fully opaque and the checker and title are shown.
        // Login and logout are set here at once rather than waiting for the first Update.
        inGame = false;
        this.gameObject.SetActive(true);


        resumeButton.gameObject.SetActive(false);
        retryButton.gameObject.SetActive(false);
        back.gameObject.SetActive(true);
        creditButton.gameObject.SetActive(true);

        if (TG_MobileManager.instance.connected)
        {
            loginButton.gameObject.SetActive(false);
            logoutButton.gameObject.SetActive(true);
        }
        else
        {
            loginButton.gameObject.SetActive(true);
            logoutButton.gameObject.SetActive(false);
        }

        var temp = whiteBG.color;
        temp.a = 1.0f;
        whiteBG.color = temp;
        checkerBG.gameObject.SetActive(true);
        title.gameObject.SetActive(true);

        // Initialize sets the sound pair, then the tutorial pair is set from
        // TG_GameManager.instance.tutorialOn.
        Initialize();
        if (TG_GameManager.instance.tutorialOn)
        {
            tutorialOn.gameObject.SetActive(true);
            tutorialOff.gameObject.SetActive(false);
        }
        else
        {
            tutorialOn.gameObject.SetActive(false);
            tutorialOff.gameObject.SetActive(true);
        }

        // Only this menu mode reports the screen to analytics; ShowOnInGame sends nothing.
        TG_GoogleAnalyticManager.instance.TrackScreen("Setting Screen");

        Dictionary<string, string> eventParameters = new Dictionary<string, string>();
        eventParameters.Add("Screen", "Setting Screen");
        TG_Appflyer.instance.TrackRichEvent("Game Screen", eventParameters);
    }

    public void ShowOnInGame()
    {
        // In pause mode, alpha 0.5 on the white backdrop lets the game show through, and the
        // purple bars, checker, title and login controls are hidden.
        inGame = true;
        this.gameObject.SetActive(true);


        resumeButton.gameObject.SetActive(true);
        retryButton.gameObject.SetActive(true);
        back.gameObject.SetActive(false);
        creditButton.gameObject.SetActive(false);
		loginButton.gameObject.SetActive(false);
		logoutButton.gameObject.SetActive(false);

        var temp = whiteBG.color;
        temp.a = 0.5f;
        whiteBG.color = temp;
        purpleBGBot.gameObject.SetActive(false);
        purpleBGTop.gameObject.SetActive(false);
        checkerBG.gameObject.SetActive(false);
        title.gameObject.SetActive(false);

        Initialize();
        if (TG_GameManager.instance.tutorialOn)
        {
            tutorialOn.gameObject.SetActive(true);
            tutorialOff.gameObject.SetActive(false);
        }
        else
        {
            tutorialOn.gameObject.SetActive(false);
            tutorialOff.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Wired to both back and resume. Time.timeScale returns to 1 unless tutorialPaused is set, so
    /// closing the panel does not restart time while TG_TutorialScreen holds it at 0.
    /// </summary>
    public void Hide()
    {
        TG_SoundManager.instance.playClickSound();
        if (!TG_StaticVars.instance.tutorialPaused)
        {
            Time.timeScale = 1;
        }
        this.gameObject.SetActive(false);
    }

    private void MakeSoundOff()
    {
        soundOff.gameObject.SetActive(true);
        soundOn.gameObject.SetActive(false);
        TG_SoundManager.instance.MuteAll();
        TG_SoundManager.instance.playClickSound();
    }

    private void MakeSoundOn()
    {
        soundOff.gameObject.SetActive(false);
        soundOn.gameObject.SetActive(true);
        TG_SoundManager.instance.EnableAll();
        TG_SoundManager.instance.playClickSound();
    }

    private void ShowCreditScreen()
    {
        TG_SoundManager.instance.playClickSound();
        TG_StaticVars.instance.creditScreen.Show();
    }

    /// <summary>
    /// Matches the sound pair to TG_SoundManager.instance.isSoundOn; both Show and ShowOnInGame
    /// call it each time the panel opens.
    /// </summary>
    public void Initialize()
    {
        if (TG_SoundManager.instance.isSoundOn)
        {
            soundOn.gameObject.SetActive(true);
            soundOff.gameObject.SetActive(false);
        }
        else
        {
            soundOn.gameObject.SetActive(false);
            soundOff.gameObject.SetActive(true);
        }
    }
}
