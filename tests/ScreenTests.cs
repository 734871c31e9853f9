// The screens after a run and around the menu and the rules they rest on: the rescue,
// the result actions, challenges, lucky spin, settings, language, rate us and quit.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>
/// Each test starts its own Play, drives it with newline-separated script steps (click, wait, key,
/// show, pause, resume) and then checks the game's singletons and the Play log. Boot starts the
/// game again over the kept save, which is how the tests check persistence.
/// </summary>
public class ScreenTests
{
	/// <summary>
	/// These are expression-bodied, so each access reads the current instance. After Boot or
	/// Restart they point at the new singletons instead of holding old ones.
	/// </summary>
	static TG_StaticVars Sv => TG_StaticVars.instance;
	static TG_Statistic St => TG_Statistic.instance;
	static TG_GameManager Gm => TG_GameManager.instance;

	//	a fresh game with the tutorial off, then a plain run that ends at the first gap
	static Play Ran (Action setUp = null)
	{
		var play = new Play ();
		play.Do ("wait 2");
		// The tutorial is turned off before the tap, so the tap starts a plain run.
		play.TutorialOff ();
		// setUp runs after the start and before the run, so any value it writes, such as a saved
		// distance or the rate counter, is in place when the run ends and its result is counted.
		setUp?.Invoke ();
		play.Do ("click TapJump\nwait 14");
		// Every caller relies on the run having ended, so a run that outlasts the 14 s wait fails
		// here rather than later in the test.
		Assert.True (Sv.resultScreen.gameObject.activeInHierarchy);
		return play;
	}

	//	the InGame scene again, as the restart buttons load it
	static void Restart (Play play)
	{
		// The scene name is set before FadeIn because the fade is what loads it. The 2.5 s wait
		// covers the fade and the load, so the caller sees the new scene's objects.
		TG_Transition.instance.sceneName = Gm.inGameScene;
		TG_Transition.instance.FadeIn ();
		play.Do ("wait 2.5");
	}

	/// <summary>
	/// Checks that a button is absent go through this line only, so a name that also appears in a
	/// screen's texts cannot mask the result. First throws if the show output has no "buttons:"
	/// line.
	/// </summary>
	static string Buttons (string shown) => shown.Split ('\n').First (l => l.StartsWith ("buttons:"));

	/// <summary>
	/// Kept in the same order as Flags(): rewardNames[i] names the spin reward whose flag is
	/// Flags()[i]. For example, "CoinsTriple" is index 6 and maps to rewardCoinsTriple.
	/// </summary>
	static readonly string[] rewardNames = { "ExtraLife", "Shield", "RandomPowerUp", "BoostStart250m", "BoostStart500m", "CoinsDouble", "CoinsTriple", "Start2Heroes", "Start3Heroes" };

	static bool[] Flags () => new[] { Gm.rewardExtraLife, Gm.rewardShield, Gm.rewardRandomPowerUp, Gm.rewardBoost250m, Gm.rewardBoost500m,
		Gm.rewardCoinsDouble, Gm.rewardCoinsTriple, Gm.rewardStart2Hero, Gm.rewardStart3Hero };

	[Fact]
	public void AFullDestinationBarOpensTheRescueWhichFreesTheFirstHostageAndGivesItsCostume ()
	{
		//	the earlier runs' distance, as the save keeps it: this run fills the bar
		using var play = Ran (() => St.distanceLast = 90f);
		// The rescue screen is logged only after this extra wait past the result screen, and its
		// first state names the freed hostage.
		play.Do ("wait 6");
		Assert.True (play.Logged ("[screen] PrincessScreen shown"));
		Assert.Contains ("PrincessScreen: \"Princess\" \"The princess is free at last!\"", play.Do ("show"));

		// Tapping the reward switches the same screen to the hostage's costume, with its play and
		// next buttons, before next closes it.
		string shown = play.Do ("click GetRewardButton\nwait 1\nshow");
		Assert.Contains ("PrincessScreen: \"Cowboy\" \"The fastest boots in the west.\" \"New\" \"Hero!\"", shown);
		Assert.Contains ("PrincessPlayButton PrincessNextButton", shown);
		play.Do ("click PrincessNextButton\nwait 0.5");
		Assert.False (Sv.princessScreen.gameObject.activeSelf);

		// Boot reloads from the save. The freed hostage "0", the unlocked costume "2", the reset
		// distanceLast and the next destinationCurrent of 150 therefore prove the rescue was
		// saved, not just set in memory.
		play.Boot ();
		Assert.False (TG_HostageManager.instance.FindHostageWithID ("0").isLocked);
		Assert.False (TG_CostumeManager.instance.FindCostumeWithID ("2").isLocked);
		Assert.Equal (0f, St.distanceLast);
		Assert.Equal (150f, St.destinationCurrent);
	}

	[Fact]
	public void TheResultActionsOpenTheirScreensPayGiftAdAndShareAndNextRestartsAndSaves ()
	{
		using var play = Ran ();
		// The hero and settings buttons open their screens over the result, and each back button
		// returns to the result screen for the next action.
		Assert.Contains ("HostageSelectionScreen: \"Hostages freed\" \"0/4\"", play.Do ("click ResultHeroButton\nwait 1\nshow"));
		play.Do ("click HostageBackButton\nwait 0.5");
		Assert.Contains ("SettingsScreen: \"Settings\"", play.Do ("click ResultSettingButton\nwait 0.5\nshow"));
		play.Do ("click SettingsBackButton\nwait 0.5");

		// The wallet is read before each paid action, so the difference is the amount paid.
		// Assert.Contains then requires that amount to be one of the screen's bonusCoins choices,
		// whichever was drawn.
		int wallet = St.coinWallet;
		play.Do ("click GiftButton\nwait 1\nclick GiftNextButton\nwait 0.5");
		Assert.Contains (St.coinWallet - wallet, Sv.giftScreen.bonusCoins);
		Assert.Contains ("\"Next gift in\" \"05h:59m\"", play.Do ("show"));
		// 2 h 29 m 30 s is 8970 s, and the 0.1 s wait lets the screen redraw from gameData.
		TG_DataFunction.instance.gameData.giftTime = 2 * 3600 + 29 * 60 + 30;	//	shown rounded up to the minute
		Assert.Contains ("\"Next gift in\" \"02h:30m\"", play.Do ("wait 0.1\nshow"));

		wallet = St.coinWallet;
		play.Do ("click AdButton\nwait 1");
		Assert.Contains (St.coinWallet - wallet, Sv.adScreen.bonusCoins);
		string shown = play.Do ("click AdScreenNextButton\nwait 0.5\nshow");
		// After a paid video, AdButton leaves the buttons line and the cooldown reads 00h:01m.
		Assert.Contains ("\"00h:01m\" \"Next video in\"", shown);
		Assert.DoesNotContain ("AdButton", Buttons (shown));
		Advertisement.Outcome = ShowResult.Skipped;	//	after the cooldown, a skipped one pays nothing and waits again
		wallet = St.coinWallet;
		// The 30 s wait must end the cooldown, because the click is checked as accepted. The
		// skipped video leaves the wallet unchanged and starts the same cooldown again.
		shown = play.Do ("wait 30\nclick AdButton\nwait 1\nshow");
		Assert.DoesNotContain ("not clickable", shown);
		Assert.Contains ("\"00h:01m\" \"Next video in\"", shown);
		Assert.Equal (wallet, St.coinWallet);

		wallet = St.coinWallet;
		// The share is logged as a feed share, and it pays one of the share screen's bonus
		// amounts.
		play.Do ("click FacebookShareButton\nwait 2");
		Assert.Contains (play.Log, l => l.StartsWith ("FB: feed share"));
		Assert.Contains (St.coinWallet - wallet, Sv.shareBonusScreen.bonusCoins);
		Assert.Contains ("\"Thanks for sharing!\"", play.Do ("click ShareBonusScreenNextButton\nwait 0.5\nshow"));

		wallet = St.coinWallet;
		play.Do ("click ResultNextButton\nwait 2");
		// The first MainMenuBar line comes from the start, so a count of 2 means next went back to
		// the menu.
		Assert.Equal (2, play.Log.Count (l => l == "[screen] MainMenuBar shown"));
		play.Boot ();
		// The wallet read just before next survives Boot, so next saves the game.
		Assert.Equal (wallet, St.coinWallet);
	}

	[Fact]
	public void TheChallengesScreenTicksPaysAndReplacesACompletedOneAndSkipReplacesOne ()
	{
		using var play = Ran ();
		TG_ChallengeManager cm = TG_ChallengeManager.instance;
		TG_Challenge done = cm.currentChallenges [1];
		done.currentCounter = done.goal;	//	as a run's end completes it
		cm.ReassignCounter (done);
		int wallet = St.coinWallet;

		// The challenges screen shows each slot's counter over its goal: the finished slot as
		// goal/goal, and slot 0 as it stands.
		string shown = play.Do ("click ResultBackButton\nwait 0.3\nshow");
		Assert.Contains (done.goal + "/" + done.goal, shown);
		Assert.Contains (cm.currentChallenges [0].currentCounter + "/" + cm.currentChallenges [0].goal, shown);
		play.Do ("wait 0.5");
		Assert.True (Sv.challengesScreen.challengeItems [1].checkedBox.activeSelf);
		// The tick appeared after half a second. The pay and the swap for a new challenge come
		// only after this further 2 s, when the result screen behind has also closed.
		play.Do ("wait 2");
		Assert.Equal (wallet + done.bonusCoin, St.coinWallet);
		Assert.True (done.completed);
		Assert.NotSame (done, cm.currentChallenges [1]);
		Assert.True (play.Logged ("[screen] ResultScreen hidden"));
		Assert.Contains (cm.currentChallenges [1].currentCounter + "/" + cm.currentChallenges [1].goal, play.Do ("show"));

		TG_Challenge skipped = cm.currentChallenges [0];
		// Skipping slot 0 replaces it at once and starts the saved skip timer. While that timer
		// runs, no slot offers a SkipButton.
		shown = play.Do ("click SkipButton0\nwait 0.5\nshow");
		Assert.NotSame (skipped, cm.currentChallenges [0]);
		Assert.True (TG_DataFunction.instance.gameData.skipTime > 86000f);
		Assert.DoesNotContain ("SkipButton", Buttons (shown));
	}

	[Fact]
	public void TheLuckySpinTakesItsPriceNamesARewardWhoseFlagTheNextRunAppliesThenClears ()
	{
		//	too few coins: the challenges come again and next restarts
		using var play = Ran ();
		// With the coins a plain run leaves, next on the challenges screen does not open the spin.
		// The challenges stay up, and a second next goes back to the menu.
		play.Do ("click ResultBackButton\nwait 1\nclick ChallengesNextButton\nwait 1");
		Assert.False (play.Logged ("[screen] LuckySpin shown"));
		Assert.True (Sv.challengesScreen.gameObject.activeInHierarchy);
		play.Do ("click ChallengesNextButton\nwait 2");
		Assert.Equal (2, play.Log.Count (l => l == "[screen] MainMenuBar shown"));

		play.Do ("click TapJump\nwait 14");
		St.coinWallet = 150;
		play.Do ("click ResultBackButton\nwait 1\nclick ChallengesNextButton\nwait 1");
		Assert.True (play.Logged ("[screen] LuckySpin shown"));
		// After the 10 s wait the wallet has fallen from 150 to 50, so the spin costs 100.
		string shown = play.Do ("click SpinButton\nwait 10\nshow");
		Assert.Equal (50, St.coinWallet);
		// Substring(9) drops the 9 characters of "You won: ". For example, "You won: Shield" gives
		// "Shield", which is index 1 and so Flags()[1].
		string won = shown.Split ('"').First (t => t.StartsWith ("You won: ")).Substring (9);
		int index = Array.IndexOf (rewardNames, won);
		// A name outside rewardNames must be BadLuck. The name doubles as the failure message.
		Assert.True (index >= 0 ? Flags () [index] : won == "BadLuck", won);

		// Skipping returns to the challenges, whose next reaches the menu a third time. By then
		// every reward flag has been cleared.
		play.Do ("click SpinSkipButton\nwait 1");
		Assert.True (Sv.challengesScreen.gameObject.activeInHierarchy);
		play.Do ("click ChallengesNextButton\nwait 2");
		Assert.Equal (3, play.Log.Count (l => l == "[screen] MainMenuBar shown"));
		Assert.DoesNotContain (true, Flags ());
	}

	[Fact]
	public void PauseEscapeAndLostFocusPauseIntoTheInGameSettingsAndTheMenuSettingsWork ()
	{
		using var play = new Play ();
		// SoundOnButton and TutorialOnButton are the buttons shown while each setting is on, and
		// clicking them turns sound and the tutorial off.
		play.Do ("wait 2\nclick HiderButton\nwait 1\nclick SettingButton\nwait 0.5");
		Assert.Contains ("SettingsScreen: \"Settings\" \"Sound: on\" \"Tutorial: on\" \"Language\" \"Credits\" \"Sign out\" \"Back\"", play.Do ("show"));
		play.Do ("click SoundOnButton\nclick TutorialOnButton");
		Assert.False (TG_SoundManager.instance.isSoundOn);
		Assert.False (Gm.tutorialOn);
		// Sound is switched back on here, so it reads on again after back; the tutorial stays off.
		play.Do ("click SoundOffButton\nclick LanguageButton\nwait 0.5");
		Assert.True (Sv.languageScreen.gameObject.activeInHierarchy);
		play.Do ("click LanguageCloseButton\nwait 1\nclick CreditButton\nwait 0.5");
		Assert.True (Sv.creditScreen.gameObject.activeInHierarchy);
		play.Do ("click CreditBackButton\nwait 0.5\nclick LogoutButton\nwait 0.5");
		Assert.False (TG_MobileManager.instance.connected);
		play.Do ("click LoginButton\nwait 2");
		Assert.True (TG_MobileManager.instance.connected);
		play.Do ("click SettingsBackButton\nwait 0.5");
		Assert.False (Sv.settingScreen.gameObject.activeSelf);
		Assert.True (TG_SoundManager.instance.isSoundOn);

		play.Do ("click TapJump\nwait 1");
		// These are three ways into the in-game settings: the pause button, the Escape key, and
		// the app pausing then resuming. Each must stop time and show the tutorial still off.
		foreach (string pause in new[] { "click PauseButton", "key Escape", "pause\nresume" })
		{
			play.Do (pause + "\nwait 0.5");
			Assert.Equal (0f, Time.timeScale);
			Assert.Contains ("SettingsScreen: \"Sound: on\" \"Tutorial: off\" \"Language\" \"Resume\" \"Retry\"", play.Do ("show"));
			// The hero's x is taken while paused and must grow after resume, which shows the run
			// carries on.
			float x = TG_PlayerManager.instance.mainCharControl.transform.position.x;
			play.Do ("click ResumeButton\nwait 0.5");
			Assert.Equal (1f, Time.timeScale);
			Assert.True (TG_PlayerManager.instance.mainCharControl.transform.position.x > x);
		}
		// Retry works straight from the pause screen with no wait, lands on the menu and leaves
		// the game not started.
		play.Do ("click PauseButton\nclick RetryButton\nwait 2");
		Assert.Equal (2, play.Log.Count (l => l == "[screen] MainMenuBar shown"));
		Assert.False (Sv.gameStarted);
	}

	[Fact]
	public void TheChosenLanguageIsMarkedSwitchesTextsAndTitleAndIsLoadedAfterARestart ()
	{
		using var play = new Play ();
		Assert.Contains ("\"English\" \"[x]\"", play.Do ("wait 2\nclick FlagButton\nwait 0.5\nshow"));
		string shown = play.Do ("click LangIndonesian\nwait 0.5\nshow");
		Assert.Contains ("\"Indonesian\" \"[x]\"", shown);
		// The title images switch to the chosen language's versions along with the texts, such as
		// the credits title.
		Assert.Contains ("<Title_Indonesian> <Title2_Indonesian>", shown);
		Assert.Contains ("CreditScreen: \"Kredit\"", play.Do ("click LanguageCloseButton\nwait 1\nclick HiderButton\nwait 1\nclick SettingButton\nclick CreditButton\nwait 0.5\nshow"));
		// The pause is what writes the choice to the save, so Boot can load it.
		play.Do ("click CreditBackButton\nclick SettingsBackButton\npause\nresume");

		play.Boot ();
		shown = play.Do ("wait 2\nshow");
		Assert.Equal ("Indonesian", TG_LanguageManager.instance.languageID);
		Assert.Contains ("<Title_Indonesian> <Title2_Indonesian>", shown);
		play.TutorialOff ();
		// The result screen after a run uses the loaded language: its gift text, and a title drawn
		// from four phrases.
		shown = play.Do ("click TapJump\nwait 14\nshow");
		Assert.Contains ("\"Hadiah gratis\"", shown);
		Assert.Contains (Sv.resultScreen.titleText.text, new[] { "Lari yang hebat!", "Luar biasa!", "Terus semangat!", "Hampir saja!" });
	}

	[Fact]
	public void TheRateScreenShowsAfterEnoughResultsAndFiveStarsOpenTheStorePage ()
	{
		//	four results before, as the save counts them
		using var play = Ran (() => TG_MobileManager.instance.rateCounter = TG_MobileManager.instance.rateCounterUntilShowsUp - 1);
		// The counter was one short before the run, so this single run's result reaches
		// rateCounterUntilShowsUp and brings up the screen.
		Assert.True (play.Logged ("[screen] RateUsScreen shown"));
		// Five stars open the store address, mark the game as rated and close the screen.
		play.Do ("click Star5\nwait 0.5");
		Assert.True (play.Logged ("OpenURL: " + TG_MobileManager.instance.androidURL));
		Assert.True (TG_MobileManager.instance.rateDone);
		Assert.False (Sv.rateUsScreen.gameObject.activeSelf);
	}

	[Fact]
	public void EscapeOnTheMenuAsksToQuitNoStaysAndYesQuits ()
	{
		using var play = new Play ();
		Assert.Contains ("dialog: Quit - Do you want to quit the game?", play.Do ("wait 2\nkey Escape\nshow"));
		// No closes the dialog and keeps the menu, while Yes on a second Escape quits at once.
		play.Do ("click No\nwait 0.5");
		Assert.False (Engine.QuitRequested);
		Assert.True (Sv.mainMenuBar.gameObject.activeInHierarchy);
		play.Do ("key Escape\nclick Yes");
		Assert.True (Engine.QuitRequested);
	}

	[Fact]
	public void Rescue_HostagesAreFreedInListOrder_ALockedOneWithoutCostumeOrAnyOnceAllAreFreedPaysCoins ()
	{
		using var play = new Play ();
		play.Do ("wait 2");
		TG_HostageManager hm = TG_HostageManager.instance;
		// With hostage 0 freed, the next locked hostage is the next one in list order.
		hm.allHostages [0].isLocked = false;
		Assert.Same (hm.allHostages [1], hm.FindLockedHostage ());

		// The costume locks are snapshotted to prove that neither rescue here unlocks a costume.
		var costumes = TG_CostumeManager.instance.allCostumes.Select (c => c.isLocked).ToList ();
		// 200 is the first pass's expected pay. -1 marks the second pass, where the expected pay
		// is the freed hostage's own bonusCoin.
		foreach (int paid in new[] { 200, -1 })
		{
			int wallet = St.coinWallet;
			Sv.princessScreen.Show ();
			play.Do ("wait 6\nclick GetRewardButton\nclick GetRewardButton\nwait 1");	//	a second tap in the flash pays nothing more
			// The freed hostage is found from its AppsFlyer event, which carries its id and name.
			// Clearing the log after each pass leaves the second pass only its own event.
			TG_Hostage freed = hm.allHostages.First (h => play.Logged ("AppsFlyer: event Hostage Saved {Hostage ID=" + h.id + ", Hostage Name=" + h.name + "}"));
			Assert.Equal (paid > 0 ? paid : freed.bonusCoin, St.coinWallet - wallet);
			Assert.False (freed.isLocked);
			Assert.Equal (costumes, TG_CostumeManager.instance.allCostumes.Select (c => c.isLocked));
			play.Log.Clear ();
			hm.allHostages.ForEach (h => h.isLocked = false);	//	then every one is freed
			// The restart gives the second rescue a fresh InGame scene, with every hostage already
			// free.
			Restart (play);
		}
		Assert.Null (hm.FindLockedHostage ());
	}

	[Fact]
	public void Gatcha_OnlyTheFullPriceUnlocksALockedCostume_WithAllUnlockedNothingIsPaid ()
	{
		using var play = Ran ();
		TG_GatchaScreen g = Sv.gatchaScreen;
		// One coin short, the screen counts the shortfall as "1" and offers no buy button.
		St.coinWallet = g.price - 1;
		string shown = play.Do ("wait 0.1\nshow");
		Assert.Contains ("\"1\" \"coins more for a new hero\"", shown);
		Assert.DoesNotContain ("GatchaButton", shown);

		St.coinWallet = g.price;
		// The locked costumes are listed before the buy, so Single fails unless exactly one of
		// them is unlocked afterwards.
		var locked = TG_CostumeManager.instance.allCostumes.Where (c => c.isLocked).ToList ();
		shown = play.Do ("click GatchaButton\nwait 1\nshow");
		Assert.Equal (0, St.coinWallet);
		TG_Costume won = locked.Single (c => !c.isLocked);
		Assert.Contains ("GatchaScreen: \"0\" \"" + won.name + "\"", shown);
		Assert.Contains (won, TG_CostumeManager.instance.unlockedCostumes);
		play.Do ("click GatchaNextButton\nwait 0.5");

		// With every costume unlocked, a buy leaves the full price in the wallet and only shows
		// the all-unlocked text.
		TG_CostumeManager.instance.allCostumes.ForEach (c => c.isLocked = false);
		St.coinWallet = g.price;
		shown = play.Do ("click GatchaButton\nwait 1\nshow");
		Assert.Equal (g.price, St.coinWallet);
		Assert.Contains ("GatchaScreen: \"" + g.price + "\" \"All heroes unlocked!\"", shown);
	}

	[Fact]
	public void Challenges_OneRunKindsKeepTheBestRunTotalKindsAddUp_AndGetChallengeHandsNoCompletedOrCurrentOne ()
	{
		using var play = new Play ();
		play.Do ("wait 1");
		TG_ChallengeManager cm = TG_ChallengeManager.instance;
		TG_Challenge best = cm.FindChallengeByID ("c01"), total = cm.FindChallengeByID ("c02"), jumps = cm.FindChallengeByID ("c05");
		// The three slots are set by hand to a best-run kind, a total kind and a jump kind.
		cm.currentChallenges = new[] { best, total, jumps };
		foreach (float run in new[] { 150f, 120f })
		{
			// InitCurrent clears the per-run figures, so each UpdateChallenges call sees one run:
			// 150 m then 120 m, each with 20 jumps.
			St.InitCurrent ();
			St.distanceCurrent = run;
			St.jumpTimesCurrent = 20;
			cm.UpdateChallenges ();
		}
		// The best-run kind keeps max(150, 120) = 150 and the total adds 150 + 120 = 270. The jump
		// counter reads 30 although 40 jumps were made, and that challenge is completed.
		Assert.Equal (150, best.currentCounter);
		Assert.Equal (270, total.currentCounter);
		Assert.Equal (30, jumps.currentCounter);
		Assert.True (jumps.completed);
		Assert.False (best.completed);

		// Every challenge except c08 and c09 is marked completed. The 20 draws check that slot 1
		// never gets a completed challenge or one already held by another slot.
		cm.allChallenges.ForEach (c => c.completed = c.id != "c09" && c.id != "c08");
		for (int i = 0; i < 20; i++)
		{
			cm.GetChallenge (1);
			TG_Challenge got = cm.currentChallenges [1];
			Assert.False (got.completed);
			Assert.Equal (1, cm.currentChallenges.Count (c => c == got));
		}
		//	every other one done: the completed ones that are not current start over
		cm.currentChallenges = new[] { cm.FindChallengeByID ("c08"), jumps, cm.FindChallengeByID ("c09") };
		// c08 and c09 already sit in slots 0 and 2, so no uncompleted challenge is free. The one
		// handed out comes back uncompleted with its counter at 0, while the replaced jump
		// challenge stays completed.
		cm.GetChallenge (1);
		Assert.False (cm.currentChallenges [1].completed);
		Assert.Equal (0, cm.currentChallenges [1].currentCounter);
		Assert.True (jumps.completed);
	}

	[Fact]
	public void Challenges_TheSkipTimerIsSavedAndHoldsTheSkipButtonsAfterARestart ()
	{
		using var play = Ran ();
		play.Do ("click ResultBackButton\nwait 1\nclick SkipButton2\nwait 0.5");
		Assert.True (TG_DataFunction.instance.gameData.skipTime > 86000f);

		play.Boot ();	//	no pause: the game was saved by the skip
		play.Do ("wait 2");
		Assert.True (TG_DataFunction.instance.gameData.skipTime > 86000f);
		// The saved timer is still running after the restart, so the challenges screen after a new
		// run offers no skip buttons at all.
		play.Do ("click TapJump\nwait 14\nclick ResultBackButton\nwait 1");
		Assert.True (Sv.challengesScreen.gameObject.activeInHierarchy);
		Assert.DoesNotContain ("SkipButton", play.Do ("show"));
	}

	[Fact]
	public void LuckySpin_EachRewardNameSetsItsFlag_TheNextRunAppliesThemAndClearsThem ()
	{
		using var play = new Play ();
		play.Do ("wait 2");
		// GetReward is private, so it is reached by reflection; Won calls it on the live spin
		// screen with a reward name.
		MethodInfo getReward = typeof (TG_LuckySpin).GetMethod ("GetReward", BindingFlags.Instance | BindingFlags.NonPublic);
		void Won (string name) => getReward.Invoke (Sv.luckySpinScreen, new object[] { name });
		for (int i = 0; i < rewardNames.Length; i++)
		{
			// ResetFlag runs before each name, so only that name's flag can be set. The check
			// expects exactly position i to be true.
			Sv.luckySpinScreen.ResetFlag ();
			Won (rewardNames [i]);
			Assert.Equal (Enumerable.Range (0, rewardNames.Length).Select (j => j == i), Flags ());
		}
		Sv.luckySpinScreen.ResetFlag ();
		Won ("BadLuck");
		Assert.DoesNotContain (true, Flags ());

		TG_PlayerManager Pm () => TG_PlayerManager.instance;
		// boostDistance is a private field, read by reflection from the current player manager on
		// each call.
		float Boost () => (float)typeof (TG_PlayerManager).GetField ("boostDistance", BindingFlags.Instance | BindingFlags.NonPublic).GetValue (Pm ());
		foreach (string name in new[] { "ExtraLife", "Shield", "CoinsDouble", "Start2Heroes", "RandomPowerUp" })
			Won (name);
		// All five flags are applied on the restart and cleared at once: extra life, shield, two
		// heroes, no boost, and a power-up once the run is tapped into.
		Restart (play);
		Assert.DoesNotContain (true, Flags ());
		Assert.True (Pm ().extraLifeOn && Pm ().shieldOn);
		Assert.Equal (2, Pm ().allPlayers.Count);
		Assert.Equal (0f, Boost ());
		play.TutorialOff ();
		play.Do ("click TapJump\nwait 0.5");
		Assert.True (Pm ().powerUpOn);

		// The costume at index 2 is unlocked before the three-hero start is checked.
		TG_CostumeManager.instance.allCostumes [2].isLocked = false;
		foreach (string name in new[] { "CoinsTriple", "Start3Heroes", "BoostStart250m" })
			Won (name);
		Restart (play);
		Assert.Equal (3, Pm ().coinMultiplier);
		Assert.Equal (3, Pm ().allPlayers.Count);
		Assert.Equal (250f, Boost ());
		// The extra life and shield from the run before are gone, since their flags were cleared.
		Assert.False (Pm ().extraLifeOn || Pm ().shieldOn);
		Won ("BoostStart500m");
		Restart (play);
		Assert.Equal (500f, Boost ());
		Assert.Single (Pm ().allPlayers);
	}

	[Fact]
	public void Sound_OffMutesEverySource_OnGivesEachItsOwnVolume ()
	{
		using var play = new Play ();
		TG_SoundManager sm = TG_SoundManager.instance;
		sm.sfxBreakGlassSound.volume = 0.5f;	//	not the letter and multi-purpose sources' own volume
		// Each AudioSource on the manager is snapshotted with its own volume.
		AudioSource[] sources = sm.GetComponents<AudioSource> ();
		float[] volumes = sources.Select (s => s.volume).ToArray ();
		play.Do ("wait 2\nclick HiderButton\nwait 1\nclick SettingButton\nclick SoundOnButton");
		Assert.All (sources, s => Assert.Equal (0f, s.volume));
		Assert.Contains ("\"Sound: off\"", play.Do ("show"));
		play.Do ("click SoundOffButton");
		// Sound on gives each source back its own volume, including the 0.5 set above, rather than
		// one shared value.
		Assert.Equal (volumes, sources.Select (s => s.volume));
		Assert.True (sm.isSoundOn);
	}

	[Fact]
	public void RateUs_ThreeStarsDoNotOpenTheStore_NoStopsItLaterBringsItBack ()
	{
		using var play = new Play ();
		play.Do ("wait 2");
		TG_MobileManager mm = TG_MobileManager.instance;
		TG_RateUsScreen rate = Sv.rateUsScreen;
		// The log keeps every showing, so the counts checked below are cumulative: 1, 2, 3.
		int Shown () => play.Log.Count (l => l == "[screen] RateUsScreen shown");
		// Each call fades the result screen in n times without a run, and each fade counts as one
		// result toward the rate counter.
		void Results (int n)
		{
			for (int i = 0; i < n; i++)
			{
				Sv.resultScreen.FadeIn ();
				play.Do ("wait 0.1");
			}
		}

		rate.Show ();
		// Three stars do not open the store but still count as rated, so a full threshold of
		// results brings no new showing.
		play.Do ("click Star3\nwait 1");
		Assert.False (play.Logged ("OpenURL: " + mm.androidURL));
		Assert.True (mm.rateDone);
		Results (mm.rateCounterUntilShowsUp);
		Assert.Equal (1, Shown ());	//	rated: never again

		// Clearing rateDone by hand makes the screen due again after a full threshold of results.
		mm.rateDone = false;
		Results (mm.rateCounterUntilShowsUp);
		Assert.Equal (2, Shown ());
		// Later starts the count over: threshold minus one results show nothing, and one more
		// shows the screen a third time.
		play.Do ("click RateLaterButton\nwait 1");
		Results (mm.rateCounterUntilShowsUp - 1);
		Assert.Equal (2, Shown ());
		Results (1);
		Assert.Equal (3, Shown ());
		// No keeps the screen away through twice the threshold, yet leaves rateDone false, unlike
		// a rating.
		play.Do ("click RateNoButton\nwait 1");
		Results (2 * mm.rateCounterUntilShowsUp);
		Assert.Equal (3, Shown ());
		Assert.False (mm.rateDone);
	}
}
