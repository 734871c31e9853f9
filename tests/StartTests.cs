/*
 * Runs a scripted Play session through newline-separated text commands ("wait", "show", "click")
 * and checks the returned screen text, the log and singleton state. The first test covers startup;
 * the second covers the hider sub-menu, the store link and the hostage scene fade.
 */
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class StartTests
{
	[Fact]
	public void TheStartWakesTheManagersPlaysMusicShowsTheMenuAndConnects ()
	{
		using var play = new Play ();
		// "wait 2" gives startup time to finish before "show" returns the screen text.
		string shown = play.Do ("wait 2\nshow");

		Assert.Contains ("screens: MainMenuBar", shown);
		Assert.Contains ("\"1.0.0\"", shown);
		Assert.Contains ("buttons: TapJump TapAttack HeroButton FlagButton HiderButton FacebookButton PlayServicesButton", shown);
		Assert.True (TG_SoundManager.instance.musicSource.isPlaying);
		Assert.True (Facebook.Unity.FB.IsInitialized);
		// Both log lines are needed, so the check screen must have appeared and then closed.
		Assert.True (play.Logged ("[screen] CheckInternetScreen shown") && play.Logged ("[screen] CheckInternetScreen hidden"));
		Assert.True (TG_MobileManager.instance.connected);
	}

	[Fact]
	public void TheHiderShowsAndHidesTheSubMenuMoreGamesOpensTheStoreAndHostagesFadeToTheirScene ()
	{
		using var play = new Play ();
		play.Do ("wait 2");
		Assert.Contains ("buttons: TapJump TapAttack HeroButton FlagButton HiderButton FacebookButton", play.Do ("show"));
		Assert.Contains ("HiderButton SettingButton MoreGamesButton HostageButton LeaderboardButton", play.Do ("click HiderButton\nwait 1\nshow"));
		play.Do ("click MoreGamesButton");
		Assert.True (play.Logged ("OpenURL: https://play.google.com/store/apps/dev?id=DEVELOPER_ID&hl=en"));
		// Clicking HiderButton again closes the sub-menu, leaving the original button list.
		Assert.Contains ("buttons: TapJump TapAttack HeroButton FlagButton HiderButton FacebookButton", play.Do ("click HiderButton\nwait 1\nshow"));

		play.Do ("click HiderButton\nwait 1\nclick HostageButton\nwait 0.3");
		Assert.Equal ("InGame", SceneManager.GetActiveScene ().name);
		// After 0.3 s the scene is still InGame, and an image alpha above 0.3 shows the fade is
		// under way.
		Assert.True (TG_Transition.instance.GetComponent<Image> ().color.a > 0.3f);
		play.Do ("wait 0.5");
		// After 0.5 s more (0.8 s in total) the target scene has become active.
		Assert.Equal ("SelectHostageScene", SceneManager.GetActiveScene ().name);
		Assert.True (play.Logged ("Scene 'SelectHostageScene' (hero/hostage selection) cannot be built here: loaded empty."));
	}
}
