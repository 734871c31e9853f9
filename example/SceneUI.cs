// The InGame scene's UI canvas: tap buttons, main menu, in-game bar and every screen TG_StaticVars and the
// scripts read, wired as the inspector would (persistent listeners for the entry points no line calls).
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	//	the ids TG_MainMenuBar.SwitchTitle knows
	static readonly string[] languageIds = { "English", "Indonesian", "Portuguese", "Vietnamese", "Thai", "Japanese", "Korean", "German", "French (France)", "Italian", "Spanish", "Chinese", "Chinese (Traditional)", "Russian" };
	/// <summary>
	/// titleFields pairs by index with languageIds, so both arrays must keep the same length and
	/// order. The loop in MainMenu runs over titleFields and reads languageIds [i]. It throws if
	/// languageIds is shorter and gives the wrong titles if the order differs.
	/// </summary>
	static readonly string[] titleFields = { "englishTitle", "indonesianTitle", "portugueseTitle", "vietnameseTitle", "thaiTitle", "japaneseTitle", "koreanTitle", "germanTitle", "frenchTitle", "italianTitle", "spanishTitle", "chineseTitle", "chineseTraditionalTitle", "russianTitle" };

	static GameObject BuildCanvas (TG_StaticVars sv)
	{
		GameObject canvas = Root ("Canvas");
		// Layer 5 is the UI layer, which matches sv.layerMaskUI = 1 << 5 set in BuildInGame.
		canvas.layer = 5;
		canvas.AddComponent<Canvas> ();
		Transform c = canvas.transform;

		//	the play area: a tap jumps (the first one starts the run), the other punches
		GameObject taps = Ui ("TapButtons", c, true, false);
		// TG_GameManager.instance is read now, while the canvas is built. Each tap listener
		// therefore targets whatever game manager exists at that moment.
		On (Btn (taps.transform, "TapJump"), TG_GameManager.instance, "Jump");
		On (Btn (taps.transform, "TapAttack"), TG_GameManager.instance, "Attack");

		Button playServices;
		// The Facebook holder, the Facebook button and the Play Games button are made inside the
		// main menu. They are passed out for the Play Games and Facebook builders near the end of
		// this method.
		sv.mainMenuBar = MainMenu (c, out GameObject fbHolder, out Button fbButton, out playServices);
		sv.inGameMenuBar = InGameBar (c);

		Transform templates = Ui ("Templates", c, true, false).transform;
		// The two templates carry the texts and keys for passing a friend and for a new best
		// distance; the visible TextPassed starts empty.
		sv.textPassedLocalize = Tmpl (templates, "PassedFriend", "You passed", "Passed_Friend");
		sv.textPassedLocalize2 = Tmpl (templates, "PassedBest", "New best distance!", "Passed_Best");
		sv.textPassed = Txt (c, "TextPassed", "", null, false);
		// Its fadeIn tween raises the alpha to 1 over 0.5 s. The text is listed in screens like
		// the balloon and the power-ups.
		Tw (sv.textPassed.gameObject, "fadeIn", DOTweenAnimationType.Fade, 0.5f, 1f);
		screens.Add (sv.textPassed.gameObject);

		sv.allBackgrounds = Panel ("AllBackgrounds", c);
		GameObject letters = Panel ("LetterBar", c);
		// The letter bar's UI animation gets 0.6 where most panels use Anim's default. Collected
		// letters are built from letterText under its Letters child.
		sv.letterScreen = letters.AddComponent<TG_LetterUI> ();
		Anim (letters, 0.6f);
		sv.letterScreen.basetextPrefab = letterText;
		sv.letterScreen.textParent = Ui ("Letters", letters.transform, true, false).transform;

		// All six power-up panels send their button to sv.GivePlayerPowerUp; only the extra-life
		// panel sends it to ResumeTime.
		sv.motorPowerUpUI = PowerPanel (c, "MotorPowerUp", "Motorbike!", sv, "GivePlayerPowerUp");
		sv.dronePowerUpUI = PowerPanel (c, "DronePowerUp", "Drone!", sv, "GivePlayerPowerUp");
		sv.planePowerUpUI = PowerPanel (c, "PlanePowerUp", "Jet plane!", sv, "GivePlayerPowerUp");
		sv.horseyPowerUpUI = PowerPanel (c, "HorseyPowerUp", "Horsey!", sv, "GivePlayerPowerUp");
		sv.shootDronePowerUpUI = PowerPanel (c, "ShootDronePowerUp", "Shooting drone!", sv, "GivePlayerPowerUp");
		sv.ufoPowerUpUI = PowerPanel (c, "UfoPowerUp", "UFO!", sv, "GivePlayerPowerUp");
		sv.extraLifeUI = PowerPanel (c, "ExtraLife", "Extra life!", sv, "ResumeTime");
		// This second persistent listener runs after ResumeTime, in the order added, and hides the
		// extra-life panel through its own UI animation.
		On (sv.extraLifeUI.transform.Find ("ExtraLifeButton").GetComponent<Button> (), sv.extraLifeUI.uiAnimation, "DisableGameObject");

		GameObject nh = Panel ("NewHeroJoins", c);
		TG_NewHeroJoins joins = sv.newHeroJoinsUI = nh.AddComponent<TG_NewHeroJoins> ();
		// As on the result screen, a HeroPreview object is placed inside the hero placeholder.
		joins.uiAnimation = Anim (nh);
		joins.heroPlaceHolder = Ui ("HeroPlaceHolder", nh.transform, true, false);
		Ui ("HeroPreview", joins.heroPlaceHolder.transform, true, false);
		Txt (nh.transform, "Title", "A new hero joins the team!");
		Button welcome = Btn (nh.transform, "NewHeroButton", "Welcome!");
		// The welcome button's three persistent listeners run in the order added: create the new
		// hero, resume the game, then hide the panel.
		On (welcome, sv, "CreateNewHero");
		On (welcome, sv, "ResumeGame");
		On (welcome, joins.uiAnimation, "DisableGameObject");

		sv.tutorialScreen = Tutorial (c, sv);
		sv.languageScreen = Language (c);
		// The main menu is built before the language screen exists, so its languageScreen field
		// can only be set here.
		sv.mainMenuBar.languageScreen = sv.languageScreen;
		sv.settingScreen = Settings (c, sv.languageScreen);
		sv.resultScreen = Result (c);
		sv.princessScreen = Princess (c);
		sv.challengesScreen = Challenges (c);
		sv.giftScreen = Gift (c);
		sv.gatchaScreen = Gatcha (c);
		sv.creditScreen = Credit (c);
		sv.hostageSelectionScreen = HostageSelection (c);
		// One builder serves both reward screens. The screen name prefixes the button names,
		// giving AdScreenPlayButton and ShareBonusScreenPlayButton.
		sv.adScreen = AdScreen (c, "AdScreen", "Thanks for watching!");
		sv.shareBonusScreen = AdScreen (c, "ShareBonusScreen", "Thanks for sharing!");
		sv.rateUsScreen = RateUs (c);
		sv.luckySpinScreen = LuckySpin (c);
		sv.leaderboardScreen = Leaderboard (c);
		sv.playGamesUI = PlayGames (c, playServices);
		sv.facebookPanel = Facebook (c, fbHolder, fbButton);

		GameObject update = Panel ("UpdateScreen", c);
		// The download and later buttons get no listener here.
		TG_UpdateScreen us = sv.updateScreen = update.AddComponent<TG_UpdateScreen> ();
		us.updateText = Txt (update.transform, "Text", "");
		us.downloadUpdate = Btn (update.transform, "DownloadUpdateButton", "Download");
		us.noUpdate = Btn (update.transform, "NoUpdateButton", "Later");

		sv.checkInternetScreen = Panel ("CheckInternetScreen", c);
		Txt (sv.checkInternetScreen.transform, "Text", "Checking the connection...");

		GameObject reset = Panel ("ResetMenuBar", c, true);
		Img (reset.transform, "Image");
		// The reset bar is the last panel built; its TG_ResetMenuBar is added after its Image
		// child exists.
		reset.AddComponent<TG_ResetMenuBar> ();
		return canvas;
	}

	static TG_MainMenuBar MainMenu (Transform c, out GameObject fbHolder, out Button fbButton, out Button playServices)
	{
		GameObject g = Panel ("MainMenuBar", c, true);
		TG_MainMenuBar mm = g.AddComponent<TG_MainMenuBar> ();
		Transform t = g.transform;
		// MenuItem wraps each menu element. Only the title also passes mm's MakeShowComplete and
		// MakeHideComplete.
		mm.title = MenuItem (Img (t, "Title").gameObject, mm, "MakeShowComplete", mm, "MakeHideComplete");
		Txt (mm.title.transform, "Text", "Tap Runner");
		mm.title2 = MenuItem (Img (t, "Title2").gameObject);
		Txt (mm.title2.transform, "Text", "Rooftop Rescue");
		mm.heroButton = MenuItem (Btn (t, "HeroButton", "Hero").gameObject);
		mm.touchToStartText = MenuItem (Txt (t, "TouchToStart", "Touch to start").gameObject);
		Button flag = Btn (t, "FlagButton");
		mm.flagButton = MenuItem (flag.gameObject);
		mm.flagImage = Img (flag.transform, "FlagImage");
		Button hider = Btn (t, "HiderButton", "...");
		mm.hiderButton = MenuItem (hider.gameObject);
		mm.hiderIconTrans = Img (hider.transform, "HiderIcon").transform;
		mm.settingButton = MenuItem (Btn (t, "SettingButton", "Settings").gameObject);
		mm.moreGamesButton = MenuItem (Btn (t, "MoreGamesButton", "More games").gameObject);
		mm.hostageButton = MenuItem (Btn (t, "HostageButton", "Hostages").gameObject);
		mm.leaderboardButtonObject = MenuItem (Btn (t, "LeaderboardButton", "Leaderboard").gameObject);
		// The holder is both mm.fbHolderObject and an out value; the Facebook builder later puts
		// the Facebook UI controller on it.
		fbHolder = mm.fbHolderObject = Ui ("FacebookHolder", t, true, false);
		fbButton = Btn (fbHolder.transform, "FacebookButton", "Facebook");
		mm.fbButtonObject = MenuItem (fbButton.gameObject);
		playServices = Btn (t, "PlayServicesButton", "Play Games");
		mm.playButtonObject = MenuItem (playServices.gameObject);

		// Creates one plain Spr () flag sprite per language id, 14 in all, in the order of
		// languageIds.
		mm.flagSprites = new Sprite [languageIds.Length];
		for (int i = 0; i < languageIds.Length; i++)
			mm.flagSprites [i] = Spr ();
		Set (mm, "localizeTitle", true);
		// Each language's title field gets a TitleSprites whose two Art sprites are named after
		// the language id and made with 12, 4 and 8, 2. For example, English gives Title_English
		// and Title2_English, with useTitle2 on.
		for (int i = 0; i < titleFields.Length; i++)
			Set (mm, titleFields [i], new TG_MainMenuBar.TitleSprites { titleSprite = Art ("Title_" + languageIds [i], 12f, 4f), title2Sprite = Art ("Title2_" + languageIds [i], 8f, 2f), useTitle2 = true });

		Text version = Txt (t, "VersionNumber", "");
		// TG_VersionNumber is handed the same Text it sits on, through its versionText field.
		Set (version.gameObject.AddComponent<TG_VersionNumber> (), "versionText", version);
		return mm;
	}

	static TG_InGameMenuBar InGameBar (Transform c)
	{
		GameObject g = Panel ("InGameMenuBar", c, true);
		TG_InGameMenuBar bar = g.AddComponent<TG_InGameMenuBar> ();
		//	the bar comes in at the first tap (TG_MainMenuBar.Hide plays "fadeIn"): until then it takes no click
		GameObject image = bar.imageParent = Ui ("Bar", g.transform);
		image.transform.localScale = Vector3.zero;
		// The Scale tween named fadeIn grows the bar from zero to full size over 0.3 s.
		Tw (image, "fadeIn", DOTweenAnimationType.Scale, 0.3f, 1f, Vector3.one);
		Transform t = image.transform;
		bar.distanceValue = Txt (t, "DistanceValue", "0 m");
		bar.coinIcon = Img (t, "CoinIcon").gameObject;
		bar.coinValue = Txt (t, "CoinValue", "0");
		bar.skullIcon = Img (t, "SkullIcon").gameObject;
		bar.enemyValue = Txt (t, "EnemyValue", "0/5");
		// Unlike the counters, the team-full text has a text key and is passed false.
		bar.heroesMaxedText = Txt (t, "HeroesMaxedText", "Team full!", "UI_TeamFull", false);
		bar.pauseButton = Btn (t, "PauseButton", "||");
		GameObject fuel = bar.sliderFuelObject = Ui ("SliderFuel", t, false);
		// The fuel slider is added to the SliderFuel object, which is also kept as
		// sliderFuelObject.
		bar.sliderFuel = fuel.AddComponent<Slider> ();
		return bar;
	}

	//	a power-up panel whose button calls target.method (and hides the panel through GivePowerUp)
	static TG_PowerUpUI PowerPanel (Transform c, string name, string title, Object target, string method)
	{
		GameObject g = Panel (name, c);
		TG_PowerUpUI ui = g.AddComponent<TG_PowerUpUI> ();
		// The panel's UI animation is kept in ui.uiAnimation; BuildCanvas targets it for the
		// extra-life panel's second listener.
		ui.uiAnimation = Anim (g);
		Txt (g.transform, "Title", title);
		// The button is named after the panel with Button appended. "ExtraLife" gives
		// ExtraLifeButton, which is the name BuildCanvas looks up.
		On (Btn (g.transform, name + "Button", "Go!"), target, method);
		return ui;
	}

	static TG_TutorialScreen Tutorial (Transform c, TG_StaticVars sv)
	{
		GameObject g = Panel ("TutorialScreen", c);
		TG_TutorialScreen ts = g.AddComponent<TG_TutorialScreen> ();
		Transform t = g.transform;
		// Each tutorial step is a one-element array holding a single text that is passed its key
		// and false.
		GameObject[] Step (string name, string text, string term) => new[] { Txt (t, name, text, term, false).gameObject };
		ts.tapEnemy = Step ("TapEnemy", "Foes ahead! Tap punch to knock them out.", "Tutorial_Enemy");
		ts.tapCoin = Step ("TapCoin", "Grab the coins for your wallet.", "Tutorial_Coin");
		ts.tapObstacle = Step ("TapObstacle", "Watch out for obstacles!", "Tutorial_Obstacle");
		ts.tapJump = Step ("TapJump1", "Tap to jump over the gap.", "Tutorial_Jump");
		ts.tapJump2 = Step ("TapJump2", "Tap again in the air to double jump!", "Tutorial_Jump2");
		ts.tapFinished = Step ("TapFinished", "You are ready. Run as far as you can!", "Tutorial_Finished");
		Image blind = sv.tutorialBlind = Img (t, "TutorialBlind");
		// The blind starts fully transparent. Its fadeIn darkens it to alpha 0.6, and its fadeOut
		// clears it again; both take 0.3 s.
		blind.color = new Color (0f, 0f, 0f, 0f);
		Tw (blind.gameObject, "fadeIn", DOTweenAnimationType.Fade, 0.3f, 0.6f);
		Tw (blind.gameObject, "fadeOut", DOTweenAnimationType.Fade, 0.3f, 0f);
		// The finger image sits inside its own Finger holder, which is passed false twice, while
		// GoTap hangs straight off the tutorial screen.
		sv.fingerTap = Img (Ui ("Finger", t, false, false).transform, "FingerTap").transform;
		sv.goTap = Img (t, "GoTap").transform;
		return ts;
	}

	static TG_LanguageScreen Language (Transform c)
	{
		GameObject g = Panel ("LanguageScreen", c);
		TG_LanguageScreen ls = g.AddComponent<TG_LanguageScreen> ();
		Anim (g);
		ls.languages = new List<TG_LanguageItem> ();
		foreach (string id in languageIds)
		{
			// Spaces and parentheses are stripped from the object name but kept in the label.
			// "French (France)" gives LangFrenchFrance with the label French (France).
			Button b = Btn (g.transform, "Lang" + id.Replace (" ", "").Replace ("(", "").Replace (")", ""), id);
			TG_LanguageItem item = b.gameObject.AddComponent<TG_LanguageItem> ();
			item.id = id;
			item.checkMark = Txt (b.transform, "CheckMark", "[x]", null, false).gameObject;
			// The persistent listener passes the id string to LocalizeLanguage, so each button
			// names its own language; item.id holds the same id.
			On (b, ls, "LocalizeLanguage", id);
			ls.languages.Add (item);
		}
		On (Btn (g.transform, "LanguageCloseButton", "Close"), ls, "Hide");
		return ls;
	}

	static TG_SettingsScreen Settings (Transform c, TG_LanguageScreen language)
	{
		GameObject g = Panel ("SettingsScreen", c);
		TG_SettingsScreen s = g.AddComponent<TG_SettingsScreen> ();
		Transform t = g.transform;
		s.whiteBG = Img (t, "WhiteBG");
		s.purpleBGTop = Img (t, "PurpleBGTop");
		s.purpleBGBot = Img (t, "PurpleBGBot");
		s.checkerBG = Img (t, "CheckerBG");
		s.title = Txt (t, "Title", "Settings");
		s.soundOn = Btn (t, "SoundOnButton", "Sound: on");
		// Each setting is a pair of buttons. The sound-off, tutorial-off, sign-out, resume and
		// retry buttons are the ones passed false.
		s.soundOff = Btn (t, "SoundOffButton", "Sound: off", false);
		s.tutorialOn = Btn (t, "TutorialOnButton", "Tutorial: on");
		s.tutorialOff = Btn (t, "TutorialOffButton", "Tutorial: off", false);
		s.languageButton = Btn (t, "LanguageButton", "Language");
		s.creditButton = Btn (t, "CreditButton", "Credits");
		s.loginButton = Btn (t, "LoginButton", "Sign in");
		s.logoutButton = Btn (t, "LogoutButton", "Sign out", false);
		s.resumeButton = Btn (t, "ResumeButton", "Resume", false);
		s.retryButton = Btn (t, "RetryButton", "Retry", false);
		s.back = Btn (t, "SettingsBackButton", "Back");
		// The language screen built earlier is handed in, so the settings screen reaches the same
		// instance the main menu holds.
		s.languageScreen = language;
		return s;
	}

	static TG_ResultScreen Result (Transform c)
	{
		GameObject g = Panel ("ResultScreen", c);
		TG_ResultScreen r = g.AddComponent<TG_ResultScreen> ();
		TG_UIAnimations anim = Anim (g);
		//	tweens2: the buttons part, brought in once the count-up ends (FadeIn2) and taking no click before;
		//	its fade-out ends the screen (under 0.5 s, see TG_ChallengesScreen)
		GameObject buttons = Ui ("ResultButtons", g.transform);
		buttons.transform.localScale = Vector3.zero;
		// tweens2 holds two Scale tweens on the buttons part, each lasting 0.3 s. fadeIn grows it
		// from zero to full size; fadeOut shrinks it back to zero and also passes anim's
		// DisableGameObject.
		anim.tweens2 = new List<DOTweenAnimation> {
			Tw (buttons, "fadeIn", DOTweenAnimationType.Scale, 0.3f, 1f, Vector3.one),
			Tw (buttons, "fadeOut", DOTweenAnimationType.Scale, 0.3f, 1f, Vector3.zero, anim, "DisableGameObject")
		};
		Transform t = g.transform, b = buttons.transform;
		r.titleText = Txt (t, "Title", "");
		r.distanceText = Txt (t, "Distance", "0 m");
		r.bestDistanceText = Txt (t, "BestDistance", "0 m");
		r.coinsEarned = Txt (t, "CoinsEarned", "0");
		r.newBest = Txt (t, "NewBest", "New best!");
		r.coinText = Txt (t, "Wallet", "0");
		r.diamondText = Txt (t, "Diamonds", "0");
		r.particle = Ps (t, "BestParticle");
		r.destParticle = Ps (t, "DestinationParticle");
		r.heroPlaceHolder = Ui ("HeroPlaceHolder", t, true, false);
		Ui ("HeroPreview", r.heroPlaceHolder.transform, true, false);
		// The result, princess, gatcha, hostage selection and both ad screens all set
		// heroLayerOrder to 10.
		r.heroLayerOrder = 10;
		r.iconCage = Img (t, "IconCage");
		r.slider = Sld (t, "DestinationSlider");
		r.destinationValue = Txt (t, "DestinationValue", "0/100 M");

		r.nextButton = Btn (b, "ResultNextButton", "Next");
		r.backButton = Btn (b, "ResultBackButton", "Challenges");
		r.heroButton = Btn (b, "ResultHeroButton", "Hostages");
		r.settingButton = Btn (b, "ResultSettingButton", "Settings");
		// Gift, ad and gatcha each get a holder that is kept on the screen, with its button and
		// texts made inside it.
		Transform gift = (r.giftObject = Ui ("Gift", b, true, false)).transform;
		r.giftButton = Btn (gift, "GiftButton");
		r.buttonGiftText = Txt (gift, "GiftText", "Free gift");
		r.timeText = Txt (gift, "GiftTime", "", null, false);
		Transform ad = (r.adObject = Ui ("Ad", b, true, false)).transform;
		r.adButton = Btn (ad, "AdButton");
		r.buttonAdText = Txt (ad, "AdText", "Watch a video for coins");
		r.adsTimerText = Txt (ad, "AdTimer", "", null, false);
		r.nextRewardText = Txt (ad, "NextReward", "Next video in", null, false);
		Transform gatcha = (r.gatchaObject = Ui ("Gatcha", b, true, false)).transform;
		r.gatchaButton = Btn (gatcha, "GatchaButton");
		r.buttonGatchaText = Txt (gatcha, "GatchaText", "New hero");
		r.buttonGatchaNeedAmountText = Txt (gatcha, "GatchaNeed", "", null, false);
		r.buttonGatchaNotifText = Txt (gatcha, "GatchaNotif", "coins more for a new hero", null, false);
		GameObject share = Ui ("FacebookShare", b, true, false);
		// The Facebook share fields are written with Set by name, unlike the directly assigned
		// fields above.
		Set (r, "fbShareButtonObject", share);
		Set (r, "fbShareButton", Btn (share.transform, "FacebookShareButton"));
		Set (r, "fbShareText", Txt (share.transform, "ShareText", "Share for a bonus"));
		Set (r, "fbShareThanksText", Txt (share.transform, "ShareThanks", "Thanks for sharing!", null, false));

		GameObject shot = r.screenShotCanvas = Ui ("ScreenShotCanvas", t, false);
		r.screenShotImage = Img (shot.transform, "ScreenShot");
		r.screenShotShareButton = Btn (shot.transform, "ScreenShotShareButton", "Share");
		r.screenShotBackButton = Btn (shot.transform, "ScreenShotBackButton", "Back");
		r.screenShotBlinds = Ui ("ScreenShotBlinds", shot.transform);
		// The screenshot view's blinds fade over 0.3 s; the canvas holding them is passed false.
		r.screenShotBlinds.AddComponent<TG_Blinds> ().fadeDuration = 0.3f;

		r.phrases = new List<Text> ();
		// i runs from 1 to 4 and picks array entry i - 1. For example, i = 1 gives Phrase1 with
		// "Great run!" and the key Result_Phrase1.
		for (int i = 1; i <= 4; i++)
			r.phrases.Add (Tmpl (t, "Phrase" + i, new[] { "Great run!", "Awesome!", "Keep it up!", "So close!" } [i - 1], "Result_Phrase" + i));
		r.freeGiftText = Tmpl (t, "FreeGiftTemplate", "Free gift", "Result_FreeGift");
		r.moreGiftText = Tmpl (t, "MoreGiftTemplate", "Next gift in", "Result_MoreGift");
		return r;
	}

	static TG_PrincessScreen Princess (Transform c)
	{
		GameObject g = Panel ("PrincessScreen", c);
		TG_PrincessScreen p = g.AddComponent<TG_PrincessScreen> ();
		Transform t = g.transform;
		p.checkerBG = Img (t, "CheckerBG");
		Set (Ui ("Rays", t).AddComponent<TG_RollingImage> (), "rotationSpeed", 30f);
		// These explicit casts throw InvalidCastException if Ui ever returns an object whose
		// transform is not a RectTransform.
		p.cage = (RectTransform)Ui ("Cage", t).transform;
		p.hostageParent = (RectTransform)Ui ("HostageParent", p.cage, true, false).transform;
		p.hero = (RectTransform)Ui ("Hero", t, false, false).transform;
		GameObject congratulation = Ui ("Congratulation", t, false);
		Txt (congratulation.transform, "Text", "Congratulations!", "UI_Congratulations");
		p.congratulation = congratulation.transform;
		p.heroName = Txt (t, "HeroName", "", null, false);
		// title and desc are the GameObjects of the HeroName and HeroDesc texts, not separate
		// objects.
		p.title = p.heroName.gameObject;
		p.heroDesc = Txt (t, "HeroDesc", "", "Hostage_0", false);
		p.desc = p.heroDesc.gameObject;
		p.newText = Txt (t, "NewText", "New", "UI_New", false);
		p.heroText = Txt (t, "HeroText", "Hero!", "UI_Hero", false);
		p.bonusHero = (RectTransform)Ui ("BonusHero", t, false, false).transform;
		p.bonusCoin = (RectTransform)Ui ("BonusCoin", t, false).transform;
		p.bonusCoinText = Txt (p.bonusCoin, "Text", "0");
		p.coinText = Txt (t, "Wallet", "0");
		p.white = Ui ("White", t, false);
		p.particle = Ps (t, "Particle");
		p.heroLayerOrder = 10;
		// All four buttons are passed false.
		p.play = Btn (t, "PrincessPlayButton", "Play", false);
		p.back = Btn (t, "PrincessBackButton", "Back", false);
		p.next = Btn (t, "PrincessNextButton", "Next", false);
		p.getReward = Btn (t, "GetRewardButton", "Get the reward", false);
		return p;
	}

	/// <summary>
	/// Overloads the parameterless Challenges in the Start scene builder: this one builds the
	/// screen, and that one builds the challenge data.
	/// </summary>
	static TG_ChallengesScreen Challenges (Transform c)
	{
		GameObject g = Panel ("ChallengesScreen", c);
		TG_ChallengesScreen cs = g.AddComponent<TG_ChallengesScreen> ();
		Anim (g);
		Transform t = g.transform;
		Txt (t, "Title", "Challenges", "UI_Challenges");
		// Creates three item slots, indexed 0 to 2, each with its own skip button named
		// SkipButton0, SkipButton1 or SkipButton2.
		cs.challengeItems = new TG_ChallengeItem [3];
		for (int i = 0; i < cs.challengeItems.Length; i++)
		{
			Transform it = Ui ("Challenge" + i, t).transform;
			TG_ChallengeItem item = cs.challengeItems [i] = it.gameObject.AddComponent<TG_ChallengeItem> ();
			item.index = i;
			item.title = Txt (it, "Title", "");
			item.currentProgress = Txt (it, "Progress", "");
			item.slider = Sld (it, "Slider");
			item.checkedBox = Img (it, "Checked", false).gameObject;
			item.uncheckedBox = Img (it, "Unchecked").gameObject;
			item.whiteImage = Img (it, "White");
			// The white image's tween named start fades it to alpha 0 over 0.5 s.
			Tw (item.whiteImage.gameObject, "start", DOTweenAnimationType.Fade, 0.5f, 0f);
			item.ps = Ps (it, "Particle");
			item.skipButton = Btn (it, "SkipButton" + i, "Skip", true, "UI_Skip");
		}
		cs.coinText = Txt (t, "Wallet", "0");
		Transform walletCoin = Img (t, "WalletCoin").transform;
		GameObject bonus = Ui ("CoinChallengeBonus", t, false);
		TG_CoinChallengeBonus cb = cs.coinChallengeBonus = bonus.AddComponent<TG_CoinChallengeBonus> ();
		cb.coinText = Txt (bonus.transform, "Text", "+0");
		// The bonus animation is aimed at the wallet coin image built just above.
		cb.target = walletCoin;
		cs.nextButton = Btn (t, "ChallengesNextButton", "Next", true, "UI_Next");
		return cs;
	}

	static TG_GiftScreen Gift (Transform c)
	{
		GameObject g = Panel ("GiftScreen", c);
		TG_GiftScreen s = g.AddComponent<TG_GiftScreen> ();
		Anim (g);
		Transform t = g.transform;
		Txt (t, "Title", "Free gift", "Result_FreeGift");
		// The gift screen offers four coin amounts, from 50 to 200; the ad screens use 50, 75 and
		// 100.
		s.bonusCoins = new List<int> { 50, 100, 150, 200 };
		s.bonusCoinText = Txt (t, "BonusCoin", "");
		s.coinText = Txt (t, "Wallet", "0");
		s.coinObject = (RectTransform)Ui ("CoinObject", t, false).transform;
		s.white = Ui ("White", t, false);
		// whiteImage is read from the White object with GetComponent, which yields null if that
		// object has no Image.
		s.whiteImage = s.white.GetComponent<Image> ();
		s.particle = Ps (t, "Particle");
		s.next = Btn (t, "GiftNextButton", "Next", true, "UI_Next");
		return s;
	}

	static TG_GatchaScreen Gatcha (Transform c)
	{
		GameObject g = Panel ("GatchaScreen", c);
		TG_GatchaScreen s = g.AddComponent<TG_GatchaScreen> ();
		Anim (g);
		Transform t = g.transform;
		s.coinText = Txt (t, "Wallet", "0");
		s.heroPlaceHolder = (RectTransform)Ui ("HeroPlaceHolder", t, true, false).transform;
		s.heroName = Txt (t, "HeroName", "");
		s.heroDesc = Txt (t, "HeroDesc", "", "Costume_0");
		// The all-unlocked text is kept only as its GameObject and is passed false.
		s.allUnlocked = Txt (t, "AllUnlocked", "All heroes unlocked!", "UI_AllUnlocked", false).gameObject;
		s.white = Ui ("White", t, false);
		s.whiteImage = s.white.GetComponent<Image> ();
		s.particle = Ps (t, "Particle");
		s.next = Btn (t, "GatchaNextButton", "Next", true, "UI_Next");
		s.play = Btn (t, "GatchaPlayButton", "Play", true, "UI_Play");
		s.heroLayerOrder = 10;
		return s;
	}

	static TG_CreditScreen Credit (Transform c)
	{
		GameObject g = Panel ("CreditScreen", c);
		TG_CreditScreen s = g.AddComponent<TG_CreditScreen> ();
		Anim (g);
		Txt (g.transform, "Title", "Credits", "UI_Credits");
		Txt (g.transform, "Names", "Design, code and art: the Tap Runner team");
		s.back = Btn (g.transform, "CreditBackButton", "Back", true, "UI_Back");
		return s;
	}

	static TG_HostageSelectionScreen HostageSelection (Transform c)
	{
		GameObject g = Panel ("HostageSelectionScreen", c);
		TG_HostageSelectionScreen s = g.AddComponent<TG_HostageSelectionScreen> ();
		Anim (g);
		Transform t = g.transform;
		Txt (t, "Title", "Hostages freed", "UI_HostagesFreed");
		s.hostageParent = (RectTransform)Ui ("HostageParent", t, true, false).transform;
		s.freedText = Txt (t, "Freed", "0/4");
		s.back = Btn (t, "HostageBackButton", "Back", true, "UI_Back");
		s.heroLayerOrder = 10;
		return s;
	}

	static TG_AdScreen AdScreen (Transform c, string name, string title)
	{
		GameObject g = Panel (name, c);
		TG_AdScreen s = g.AddComponent<TG_AdScreen> ();
		Transform t = g.transform;
		Txt (t, "Title", title);
		// Both screens built by this method get the same three amounts.
		s.bonusCoins = new List<int> { 50, 75, 100 };
		s.bonusCoinText = Txt (t, "BonusCoin", "");
		s.checkerBG = Img (t, "CheckerBG");
		s.coinObject = (RectTransform)Ui ("CoinObject", t, false).transform;
		s.coinText = Txt (t, "Wallet", "0");
		s.white = Ui ("White", t, false);
		s.whiteImage = s.white.GetComponent<Image> ();
		s.particle = Ps (t, "Particle");
		s.play = Btn (t, name + "PlayButton", "Play");
		s.next = Btn (t, name + "NextButton", "Next");
		s.heroLayerOrder = 10;
		return s;
	}

	static TG_RateUsScreen RateUs (Transform c)
	{
		GameObject g = Panel ("RateUsScreen", c);
		TG_RateUsScreen r = g.AddComponent<TG_RateUsScreen> ();
		Anim (g);
		Transform t = g.transform;
		Txt (t, "Title", "Do you like the game? Rate us!");
		r.starsEmpty = new GameObject [5];
		r.starsFull = new GameObject [5];
		for (int i = 0; i < r.starsEmpty.Length; i++)
		{
			// On returns the button, so the star button is kept directly. Star i passes i + 1, so
			// StarSelected receives the values 1 to 5.
			Button star = On (Btn (t, "Star" + (i + 1)), r, "StarSelected", i + 1);
			r.starsEmpty [i] = star.gameObject;
			// Each full star is a child image of its button, passed false.
			r.starsFull [i] = Img (star.transform, "Full", false).gameObject;
		}
		r.no = Btn (t, "RateNoButton", "No, thanks");
		r.later = Btn (t, "RateLaterButton", "Later");
		return r;
	}

	static TG_LuckySpin LuckySpin (Transform c)
	{
		GameObject g = Panel ("LuckySpin", c);
		TG_LuckySpin s = g.AddComponent<TG_LuckySpin> ();
		Anim (g);
		Transform t = g.transform;
		// The price of 100 also appears in the Price text below. The two are separate literals, so
		// they must change together.
		s.coinPrice = 100;
		s.indexOfStart3Heroes = 8;
		Txt (t, "Price", "Spin for 100 coins");
		Set (s, "spinButton", Btn (t, "SpinButton", "Spin"));
		Set (s, "skipButton", Btn (t, "SpinSkipButton", "Skip", true, "UI_Skip"));
		Set (s, "coinText", Txt (t, "Wallet", "0"));
		Set (s, "diamondText", Txt (t, "Diamonds", "0"));
		Set (s, "activateText", Txt (t, "ActivateText", "Your reward waits for the next run!", null, false).gameObject);
		GameObject wheel = Ui ("Wheel", t);
		Set (s, "wheelObject", wheel);
		Set (s, "bonusParentTransform", Ui ("Bonuses", wheel.transform, true, false).transform);
		// The shared bonuses list is copied into an array for the spin component.
		Set (s, "bonuses", bonuses.ToArray ());
		// Creates one reward object per bonus, in the order of bonuses, each passed false and
		// named after its bonus: a bonus named X gives RewardX.
		var rewards = new GameObject [bonuses.Count];
		for (int i = 0; i < rewards.Length; i++)
		{
			rewards [i] = Ui ("Reward" + bonuses [i].name, t, false);
			Txt (rewards [i].transform, "Text", "You won: " + bonuses [i].name);
		}
		Set (s, "rewardGO", rewards);
		Set (s, "whiteImage", Img (t, "White", false));
		Set (s, "particle", Ps (t, "Particle"));
		Set (s, "spinSpeed", 2000f);
		Set (s, "spinTime", 3f);
		Set (s, "fadeSpeed", 3f);
		return s;
	}

	static TG_LeaderboardScreen Leaderboard (Transform c)
	{
		GameObject g = Panel ("LeaderboardScreen", c);
		TG_LeaderboardScreen l = g.AddComponent<TG_LeaderboardScreen> ();
		Transform t = g.transform;
		// Uses the same Host.Leaderboard id that the mobile manager in the Start scene receives.
		Set (l, "leaderboardID", Host.Leaderboard);
		Set (l, "maxPlayer", 10);
		Set (l, "scrollSpeed", 300f);
		Set (l, "contentPanel", Ui ("Content", t, true, false).transform);
		Set (l, "contentPrefab", leaderboardItem);
		Set (l, "loadingPanelGO", Txt (t, "Loading", "Loading...", null, false).gameObject);
		Set (l, "globalButton", Btn (t, "GlobalButton", "Global"));
		Set (l, "friendButton", Btn (t, "FriendsButton", "Friends"));
		Set (l, "globalText", Txt (t, "GlobalTitle", "Global ranks", null, false));
		Set (l, "friendText", Txt (t, "FriendsTitle", "Friends' ranks", null, false));
		Txt (t, "MyRankingLabel", "My ranking:");
		Set (l, "myRankingText", Txt (t, "MyRanking", "??"));
		// Arrows returns the Image of each arrow button, stored as upButton and downButton. A
		// plain sprite and one made with 0.9, 0.9 serve as the normal and pressed sprites.
		Arrows (t, l, "Leaderboard", out Image up, out Image down);
		Set (l, "upButton", up);
		Set (l, "downButton", down);
		Set (l, "normalSprite", Spr ());
		Set (l, "pressedSprite", Spr (0.9f, 0.9f));
		Set (l, "backButton", Btn (t, "LeaderboardBackButton", "Back"));
		Set (l, "notifText", Txt (t, "Notif", "The leaderboard could not be loaded.", null, false));
		// The item list and both data lists start empty.
		l.leaderboardContents = new List<TG_LeaderboardItem> ();
		l.globalLeaderboardData = new List<TG_LeaderboardScreen.LeaderboarData> ();
		l.friendsLeaderboardData = new List<TG_LeaderboardScreen.LeaderboarData> ();
		return l;
	}

	//	scroll arrows: a click on one starts scrolling its way and stops the other
	static void Arrows (Transform t, Object list, string prefix, out Image up, out Image down)
	{
		Button u = Btn (t, prefix + "UpButton", "^");
		// Each arrow's two listeners run in the order added: the up arrow first clears down and
		// then sets up, and the down arrow mirrors it.
		On (u, list, "_SetDownFalse");
		On (u, list, "_SetUpTrue");
		Button d = Btn (t, prefix + "DownButton", "v");
		On (d, list, "_SetUpFalse");
		On (d, list, "_SetDownTrue");
		up = u.GetComponent<Image> ();
		down = d.GetComponent<Image> ();
	}

	static TG_PlayGamesUI PlayGames (Transform c, Button playServices)
	{
		// The Play Games component sits on its own object, and its panel is a separate object
		// under the canvas. Its service button is the one made in the main menu.
		TG_PlayGamesUI pg = Ui ("PlayGamesUI", c, true, false).AddComponent<TG_PlayGamesUI> ();
		GameObject panel = pg.playgamesPanel = Panel ("PlayGamesPanel", c);
		Transform t = panel.transform;
		Set (pg, "playServiceButton", playServices);
		Set (pg, "achievementButton", Btn (t, "AchievementsButton", "Achievements"));
		Set (pg, "leaderboardButton", Btn (t, "PlayGamesLeaderboardButton", "Leaderboards"));
		Set (pg, "closeButton", Btn (t, "PlayGamesCloseButton", "Close"));
		Set (pg, "loggedInText", Txt (t, "LoggedIn", "Signed in as", null, false));
		Set (pg, "playerName", Txt (t, "PlayerName", "", null, false));
		Set (pg, "enabledCloudText", Txt (t, "CloudOn", "Your progress is saved online.", null, false));
		Set (pg, "disabledCloudText", Txt (t, "CloudOff", "Sign in to save your progress online.", null, false));
		return pg;
	}

	//	the Facebook panel; its controller sits on the main menu's holder of the Facebook button
	static GameObject Facebook (Transform c, GameObject holder, Button fbButton)
	{
		GameObject panel = Panel ("FacebookPanel", c);
		Transform t = panel.transform;
		// The friends leaderboard is built inside the panel, passed false, and filled from the
		// same item prefab as the global leaderboard.
		GameObject board = Ui ("FacebookLeaderboard", t, false);
		TG_FacebookLeaderboard fl = board.AddComponent<TG_FacebookLeaderboard> ();
		Transform b = board.transform;
		Set (fl, "contentPanel", Ui ("Content", b, true, false).transform);
		Set (fl, "contentPrefab", leaderboardItem);
		Set (fl, "nodataGO", Txt (b, "NoData", "No friends yet.", null, false).gameObject);
		Set (fl, "loadingPanelGO", Txt (b, "Loading", "Loading...", null, false).gameObject);
		Set (fl, "leaderboardContents", new List<TG_LeaderboardItem> ());
		GameObject nav = Ui ("Navigation", b, false, false);
		// The scroll arrows go inside the Navigation holder, which is passed false twice and kept
		// as navigationGO.
		Arrows (nav.transform, fl, "Facebook", out Image up, out Image down);
		Set (fl, "navigationGO", nav);
		Set (fl, "upButton", up);
		Set (fl, "downButton", down);
		Set (fl, "pressedSprite", Spr (0.9f, 0.9f));
		Set (fl, "normalSprite", Spr ());
		Set (fl, "scrollSpeed", 300f);

		// The controller is added to the main menu's holder, not to the panel. Its init button is
		// the menu's Facebook button. The log-out and invite buttons and the logged-in subtitle
		// are passed false.
		holder.AddComponent<TG_FacebookUIController> ().fbUIComponent = new TG_FacebookUIController.FacebookUIComponent {
			facebookPanel = panel,
			leaderboardPanel = board,
			fBInitButton = fbButton,
			fBLoginButton = Btn (t, "FacebookLoginButton", "Log in"),
			fBLogoutButton = Btn (t, "FacebookLogoutButton", "Log out", false),
			fBInviteButton = Btn (t, "FacebookInviteButton", "Invite friends", false),
			closeButton = Btn (t, "FacebookCloseButton", "Close"),
			subTitleNoLogin = Txt (t, "SubTitleNoLogin", "Log in to race your friends."),
			subTitleLogin = Txt (t, "SubTitleLogin", "Your friends' best distances", null, false)
		};
		return panel;
	}
}
