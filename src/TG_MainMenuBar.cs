/*
 * Runs the main menu: title art, the main buttons and a collapsible sub-menu, all animated with
 * DOTween. Awake caches the Image and Button components, and Start picks the title sprites. Init
 * must then run before Show, Hide, the sub-menu methods or MakeHideComplete, because it caches
 * every DOTweenAnimation and wires the button clicks. Show and Hide play the "show" or "hide"
 * tween on eight elements, and the showing and hiding flags block repeats until MakeShowComplete
 * or MakeHideComplete clears them. Update keeps the flag icon and leaderboard button in step with
 * shared singletons each frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class TG_MainMenuBar : MonoBehaviour {

    public GameObject title;
    public GameObject title2;
    public GameObject heroButton;
    public GameObject settingButton;
    public GameObject touchToStartText;
    public GameObject moreGamesButton;
    public GameObject flagButton;
    public Image flagImage;
    public GameObject hostageButton;
    public GameObject hiderButton;
    public Transform hiderIconTrans;
    public GameObject fbHolderObject;
    public GameObject fbButtonObject;
    public GameObject playButtonObject;
    public GameObject leaderboardButtonObject;


    public TG_LanguageScreen languageScreen;
    public Sprite[] flagSprites;

    /// <summary>
    /// Scene names handed to TG_Transition by ChangeScene; the defaults can be overridden in the
    /// Inspector.
    /// </summary>
    public string heroScene = "SelectHeroScene";
    public string hostageScene = "SelectHostageScene";

    /// <summary>
    /// showing and hiding are set when an animation starts and are cleared only by MakeShowComplete
    /// and MakeHideComplete. While either is true, the matching Show or Hide call does nothing.
    /// showComplete and hideComplete are the reverse, false while animating.
    /// </summary>
    public bool showComplete;
    public bool showing;
    public bool hideComplete;
    public bool hiding;

    DOTweenAnimation titleAnim;
    DOTweenAnimation titleAnim2;
    DOTweenAnimation heroButtonAnim;
    DOTweenAnimation settingButtonAnim;
    DOTweenAnimation touchToStartAnim;
    DOTweenAnimation moreGamesAnim;
    DOTweenAnimation flagAnim;
    DOTweenAnimation hostageAnim;
    DOTweenAnimation facebookAnim;
    DOTweenAnimation playServiceAnim;
    DOTweenAnimation leaderboardAnim;
    DOTweenAnimation hiderAnim;

    /// <summary>
    /// True while the settings, more-games, hostage and leaderboard buttons are shown. It also
    /// decides the hider icon's rotation: 180 degrees when open and 0 when closed.
    /// </summary>
    public bool subMenuShown;

    [Header("Localize Title Sprite")]
    [SerializeField] bool localizeTitle;
    [SerializeField] TitleSprites englishTitle;
    [SerializeField] TitleSprites indonesianTitle;
    [SerializeField] TitleSprites portugueseTitle;
    [SerializeField] TitleSprites vietnameseTitle;
    [SerializeField] TitleSprites thaiTitle;
    [SerializeField] TitleSprites japaneseTitle;
    [SerializeField] TitleSprites koreanTitle;
    [SerializeField] TitleSprites germanTitle;
    [SerializeField] TitleSprites frenchTitle;
    [SerializeField] TitleSprites italianTitle;
    [SerializeField] TitleSprites spanishTitle;
    [SerializeField] TitleSprites chineseTitle;
    [SerializeField] TitleSprites chineseTraditionalTitle;
    [SerializeField] TitleSprites russianTitle;
    /// <summary>
    /// One language's title artwork; useTitle2 decides whether the second title image is visible.
    /// </summary>
    [System.Serializable]
    public class TitleSprites
    {
        public Sprite titleSprite;
        public Sprite title2Sprite;
        public bool useTitle2;
    }
    Image titleImage;
    Image title2Image;
    Button leaderboardButton;

    // Use this for initialization
    void Awake () {

        titleImage = title.GetComponent<Image>();
        title2Image = title2.GetComponent<Image>();
        leaderboardButton = leaderboardButtonObject.GetComponent<Button>();
    }

	/// <summary>
	/// Awake has already run for this object, so titleImage and title2Image are cached before
	/// SwitchTitle or the English fallback assigns them.
	/// </summary>
	void Start () {
        subMenuShown = false;
        fbHolderObject.SetActive(true);

        if (localizeTitle)
        {
            SwitchTitle();
        }
        else
        {
            // Unlike SwitchTitle, this branch does not call SetSubtitle, so title2Image keeps the
            // color it already has.
            titleImage.sprite = englishTitle.titleSprite;
            title2Image.sprite = englishTitle.title2Sprite;
        }
    }
    public void Init()
    {
        // These cached tween components are null until Init runs, so calling the show, hide or
        // sub-menu methods before it fails.
        titleAnim = title.GetComponent<DOTweenAnimation>();
        titleAnim2 = title2.GetComponent<DOTweenAnimation>();
        heroButtonAnim = heroButton.GetComponent<DOTweenAnimation>();
        settingButtonAnim = settingButton.GetComponent<DOTweenAnimation>();
        touchToStartAnim = touchToStartText.GetComponent<DOTweenAnimation>();
        moreGamesAnim = moreGamesButton.GetComponent<DOTweenAnimation>();
        flagAnim = flagButton.GetComponent<DOTweenAnimation>();
        hostageAnim = hostageButton.GetComponent<DOTweenAnimation>();
        facebookAnim = fbButtonObject.GetComponent <DOTweenAnimation>();
        playServiceAnim = playButtonObject.GetComponent<DOTweenAnimation>();
        leaderboardAnim = leaderboardButtonObject.GetComponent<DOTweenAnimation>();
        hiderAnim = hiderButton.GetComponent<DOTweenAnimation>();

        // AddListener adds rather than replaces, so calling Init twice registers each handler
        // twice and a click then runs it twice.
        settingButton.GetComponent<Button>().onClick.AddListener(ShowSetting);
        heroButton.GetComponent<Button>().onClick.AddListener(ShowHeroSelection);
        moreGamesButton.GetComponent<Button>().onClick.AddListener(ShowMoreGames);
        hostageButton.GetComponent<Button>().onClick.AddListener(ShowHostage);
        flagButton.GetComponent<Button>().onClick.AddListener(ShowFlag);
        hiderButton.GetComponent<Button>().onClick.AddListener(ShowHideSubMenu);
        leaderboardButtonObject.GetComponent<Button>().onClick.AddListener(ShowLeaderboard);

        TG_StaticVars.instance.languageScreen.Refresh();
    }
    // Update is called once per frame
    void Update()
    {

        // Skips the frame while the shared singleton is not yet set.
        if (TG_StaticVars.instance == null)
            return;

        // The flag shows the sprite of the language entry at the language screen's selected index,
        // which must be a valid index into its languages collection.
        int selectedIndex = TG_StaticVars.instance.languageScreen.selectedIndex;
        flagImage.sprite = TG_StaticVars.instance.languageScreen.languages[selectedIndex].GetComponent<Image>().sprite;

        // The leaderboard button is clickable only while the mobile manager reports a connection,
        // rechecked every frame.
        leaderboardButton.interactable = TG_MobileManager.instance.connected;
    }

    public void SwitchTitle()
    {
        // Matches the exact language name strings. Any other value, including one that differs
        // only in letter case, falls back to the English sprites. Each branch sets both images and
        // the subtitle visibility.
        switch (TG_LanguageManager.instance.languageID)
        {
            case "English":
                titleImage.sprite = englishTitle.titleSprite;
                title2Image.sprite = englishTitle.title2Sprite;
                SetSubtitle(englishTitle.useTitle2);
                break;
            case "Indonesian":
                titleImage.sprite = indonesianTitle.titleSprite;
                title2Image.sprite = indonesianTitle.title2Sprite;
                SetSubtitle(indonesianTitle.useTitle2);
                break;
            case "Portuguese":
                titleImage.sprite = portugueseTitle.titleSprite;
                title2Image.sprite = portugueseTitle.title2Sprite;
                SetSubtitle(portugueseTitle.useTitle2);
                break;
            case "Vietnamese":
                titleImage.sprite = vietnameseTitle.titleSprite;
                title2Image.sprite = vietnameseTitle.title2Sprite;
                SetSubtitle(vietnameseTitle.useTitle2);
                break;
            case "Thai":
                titleImage.sprite = thaiTitle.titleSprite;
                title2Image.sprite = thaiTitle.title2Sprite;
                SetSubtitle(thaiTitle.useTitle2);
                break;
            case "Japanese":
                titleImage.sprite = japaneseTitle.titleSprite;
                title2Image.sprite = japaneseTitle.title2Sprite;
                SetSubtitle(japaneseTitle.useTitle2);
                break;
            case "Korean":
                titleImage.sprite = koreanTitle.titleSprite;
                title2Image.sprite = koreanTitle.title2Sprite;
                SetSubtitle(koreanTitle.useTitle2);
                break;
            case "German":
                titleImage.sprite = germanTitle.titleSprite;
                title2Image.sprite = germanTitle.title2Sprite;
                SetSubtitle(germanTitle.useTitle2);
                break;
            case "French (France)":
                titleImage.sprite = frenchTitle.titleSprite;
                title2Image.sprite = frenchTitle.title2Sprite;
                SetSubtitle(frenchTitle.useTitle2);
                break;
            case "Italian":
                titleImage.sprite = italianTitle.titleSprite;
                title2Image.sprite = italianTitle.title2Sprite;
                SetSubtitle(italianTitle.useTitle2);
                break;
            case "Spanish":
                titleImage.sprite = spanishTitle.titleSprite;
                title2Image.sprite = spanishTitle.title2Sprite;
                SetSubtitle(spanishTitle.useTitle2);
                break;
            case "Chinese":
                titleImage.sprite = chineseTitle.titleSprite;
                title2Image.sprite = chineseTitle.title2Sprite;
                SetSubtitle(chineseTitle.useTitle2);
                break;
            case "Chinese (Traditional)":
                titleImage.sprite = chineseTraditionalTitle.titleSprite;
                title2Image.sprite = chineseTraditionalTitle.title2Sprite;
                SetSubtitle(chineseTraditionalTitle.useTitle2);
                break;
            case "Russian":
                titleImage.sprite = russianTitle.titleSprite;
                title2Image.sprite = russianTitle.title2Sprite;
                SetSubtitle(russianTitle.useTitle2);
                break;
            default:
                titleImage.sprite = englishTitle.titleSprite;
                title2Image.sprite = englishTitle.title2Sprite;
                SetSubtitle(englishTitle.useTitle2);
                break;
        }
    }
    void SetSubtitle(bool isSet)
    {
        // Hiding uses a fully transparent color, so the image object itself stays active.
        if (!isSet)
        {
            title2Image.color = Color.clear;
        }
        else
        {
            title2Image.color = Color.white;

        }
    }
    void ShowHideSubMenu()
    {
        TG_SoundManager.instance.playClickSound();
        // Only the z angle changes; x and y keep their current values.
        Vector3 _euler = hiderIconTrans.localEulerAngles;
        if (!subMenuShown) {
            _euler.z = 180;
            hiderIconTrans.localEulerAngles = _euler;
            subMenuShown = true;
            // DORestartById replays each sub-menu tween from its beginning, so fast repeated taps
            // restart the motion rather than continue a half-played one.
            settingButtonAnim.DORestartById("show");
            moreGamesAnim.DORestartById("show");
            hostageAnim.DORestartById("show");
            leaderboardAnim.DORestartById("show");
        }
        else if (subMenuShown) {
            _euler.z = 0;
            hiderIconTrans.localEulerAngles = _euler;
            subMenuShown = false;
            settingButtonAnim.DORestartById("hide");
            moreGamesAnim.DORestartById("hide");
            hostageAnim.DORestartById("hide");
            leaderboardAnim.DORestartById("hide");
        }
    }

    /// <summary>
    /// Same collapse as ShowHideSubMenu but without the click sound, and it does nothing when the
    /// sub-menu is already closed.
    /// </summary>
    public void HideSubMenu()
    {
        Vector3 _euler = hiderIconTrans.localEulerAngles;
        if (subMenuShown)
        {
            _euler.z = 0;
            hiderIconTrans.localEulerAngles = _euler;
            subMenuShown = false;
            settingButtonAnim.DORestartById("hide");
            moreGamesAnim.DORestartById("hide");
            hostageAnim.DORestartById("hide");
            leaderboardAnim.DORestartById("hide");
        }
    }

    void ShowHostage()
    {
        TG_SoundManager.instance.playClickSound();
        ChangeScene(hostageScene);
    }

    void ShowFlag()
    {
        TG_SoundManager.instance.playClickSound();
        // The screen is activated before Show is called on it. Setting Time.timeScale to 0 freezes
        // scaled time, and this class never sets it back.
        languageScreen.gameObject.SetActive(true);
        languageScreen.Show();
        Time.timeScale = 0;
    }

    void ShowMoreGames()
    {
        // Hands a store listing address to Application.OpenURL; unlike the other buttons, no click
        // sound is played.
        Application.OpenURL("https://play.google.com/store/apps/dev?id=DEVELOPER_ID&hl=en");
    }

    void ShowLeaderboard()
    {
        TG_SoundManager.instance.playClickSound();
        TG_MobileManager.instance.ShowLeaderBoard(false);
    }

    void ShowSetting()
    {
        TG_SoundManager.instance.playClickSound();
        // Time.timeScale is set to 0 before it is copied, so savedTimeBeforePowerUp receives 0.
        TG_StaticVars.instance.settingScreen.Show();
        Time.timeScale = 0;
        TG_StaticVars.instance.savedTimeBeforePowerUp = Time.timeScale;
    }

    void ShowHeroSelection()
    {
        TG_SoundManager.instance.playClickSound();
        ChangeScene(heroScene);
    }

    public void ChangeScene(string sceneName)
    {
        // The target scene is stored on the transition singleton first, and then its fade-in is
        // started.
        TG_Transition.instance.sceneName = sceneName;
        TG_Transition.instance.FadeIn();
    }


    /// <summary>
    /// Clearing showing lets the next Show call run again.
    /// </summary>
    public void MakeShowComplete()
    {
        showComplete = true;
        showing = false;
    }

    public void MakeHideComplete()
    {
        hideComplete = true;
        hiding = false;

        // Each element's tweens are killed with true passed as the complete argument, and the
        // touch-to-start tween has its pause toggled first. The menu object is then deactivated,
        // so Update stops running until it is activated again.
        titleAnim.DOKill(true);
        titleAnim2.DOKill(true);
        heroButtonAnim.DOKill(true);
        settingButtonAnim.DOKill(true);
        touchToStartAnim.DOTogglePause();
        touchToStartAnim.DOKill(true);
        moreGamesAnim.DOKill(true);
        flagAnim.DOKill(true);
        hostageAnim.DOKill(true);
        facebookAnim.DOKill(true);
        playServiceAnim.DOKill(true);
        leaderboardAnim.DOKill(true);
        hiderAnim.DOKill(true);
        gameObject.SetActive(false);
    }

    public void Show()
    {


        // While a show is in progress the call is ignored. Only the eight main elements get
        // "show"; the sub-menu buttons stay as they are until toggled. DOPlayById plays the tween
        // rather than restarting it.
        if (showing == false)
        {
            showing = true;
            showComplete = false;
     
            titleAnim.DOPlayById("show");
            titleAnim2.DOPlayById("show");
            heroButtonAnim.DOPlayById("show");
            touchToStartAnim.DOPlayById("show");
            flagAnim.DOPlayById("show");
            facebookAnim.DOPlayById("show");
            playServiceAnim.DOPlayById("show");
            hiderAnim.DOPlayById("show");

            TG_GameManager.instance.mainMenuPlayed = true;
            // The screen view and game event are sent only when the analytics manager instance
            // exists.
            if(TG_GoogleAnalyticManager.instance != null)
            {
                TG_GoogleAnalyticManager.instance.TrackScreen("Main Screen");
                Dictionary<string, string> eventAttribute = new Dictionary<string, string>();
                eventAttribute.Add("Screen", "Main Screen");
                TG_Appflyer.instance.TrackRichEvent("Game Screen", eventAttribute);

            }
        }
    }


    public void Hide()
    {
        if (hiding == false)
        {
            hiding = true;
            hideComplete = false;

            titleAnim.DOPlayById("hide");
            titleAnim2.DOPlayById("hide");
            heroButtonAnim.DOPlayById("hide");
            touchToStartAnim.DOPlayById("hide");
            flagAnim.DOPlayById("hide");
            facebookAnim.DOPlayById("hide");
            playServiceAnim.DOPlayById("hide");
            hiderAnim.DOPlayById("hide");

            // Starts the "fadeIn" tween on the in-game menu bar's image parent as the menu leaves.
            TG_StaticVars.instance.inGameMenuBar.imageParent.GetComponent<DOTweenAnimation>().DOPlayById("fadeIn");
            // An open sub-menu is collapsed with the same steps as HideSubMenu, so its buttons
            // leave too.
            if (subMenuShown)
            {
                Vector3 _euler = hiderIconTrans.localEulerAngles;
                _euler.z = 0;
                hiderIconTrans.localEulerAngles = _euler;
                subMenuShown = false;
                settingButtonAnim.DORestartById("hide");
                moreGamesAnim.DORestartById("hide");
                hostageAnim.DORestartById("hide");
                leaderboardAnim.DORestartById("hide");
            }


            // Cleared here, mirroring Show, which sets it to true.
            TG_GameManager.instance.mainMenuPlayed = false;




        }
    }
}
