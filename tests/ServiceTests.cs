// The services (leaderboard, Facebook, saving, update and device, analytics) through the start's
// own scenes, then the rules they rest on. The game-server stand-in lives for the whole test process:
// tests that need an online copy or a server setting pick their own player or restore what they change.
using System;
using System.Linq;
using Xunit;

/// <summary>
/// Each test starts its own Play against the shared game server. It compares the Play log, the
/// server's stored data and the game's singletons.
/// </summary>
public class ServiceTests
{
	//	a game-services player of the test's own (his online copy survives the Boots of one test)
	static Action Player (string id, Action more = null) => () => { UM_GameServiceManager.TestPlayer (id, "Rani", "g-1002"); more?.Invoke (); };

	/// <summary>
	/// This matches by prefix, for log lines whose tail varies, such as a request's answer.
	/// </summary>
	static bool LoggedStart (Play play, string prefix) => play.Log.Any (l => l.StartsWith (prefix));

	//	the online copy is read 3 s after sign-in; the game saves it only once that read is done
	static void WaitOnlineLoaded (Play play) => play.Do ("wait 4");

	[Fact]
	public void GameServicesSignInAndTheLeaderboardShowsMyRankAmongTheScores ()
	{
		using var play = new Play ();
		play.Do ("wait 2");
		// The share-image request and the sign-in both happen in the first 2 s, with no click.
		Assert.True (LoggedStart (play, "GameServer: GetShareImages.php") && play.Logged ("Game services: signed in Rani"));
		Assert.True (TG_MobileManager.instance.connected);

		play.TutorialOff ();
		play.Do ("click TapJump\nwait 30");	//	a run without jumps ends at the first gap, short of Ana's 150 m
		// The cast truncates, so 87.9 m is submitted as 87, and the log must name that exact value
		// and the leaderboard id.
		int score = (int)TG_Statistic.instance.distanceCurrent;
		Assert.True (play.Logged ("Game services: score " + score + " to " + Host.Leaderboard) && score > 0 && score < 150);

		string global = play.Do ("click ResultNextButton\nwait 3\nclick HiderButton\nwait 1\nclick LeaderboardButton\nwait 0.5\nshow");
		// The global view ranks me fourth behind three higher scores. The friends view holds only
		// me and one friend, with me second.
		Assert.Contains ("\"1\" \"Chandra\" \"880\" \"2\" \"Dewi\" \"420\" \"3\" \"Ana\" \"150\" \"4\" \"Rani\" \"" + score + "\" \"Global\" \"Friends\" \"Global ranks\" \"My ranking:\" \"4\"", global);
		string friends = play.Do ("click FriendsButton\nwait 0.5\nshow");
		Assert.Contains ("\"1\" \"Ana\" \"150\" \"2\" \"Rani\" \"" + score + "\" \"Global\" \"Friends\" \"Friends' ranks\" \"My ranking:\" \"2\"", friends);
		UM_GameServiceManager.SeedScore (Host.Leaderboard, "g-1005", "Eka", 600);	//	a longer list than the rows there are: one row each
		play.Do ("click GlobalButton\nwait 0.5");
		// One more seeded score makes five entries, and each gets its own row.
		// GetComponentsInChildren(true) also counts inactive rows.
		Assert.Equal (5, TG_StaticVars.instance.leaderboardScreen.GetComponentsInChildren<TG_LeaderboardItem> (true).Length);

		play.Do ("click LeaderboardBackButton\nwait 0.5\nclick PlayServicesButton\nwait 0.5\nclick PlayGamesLeaderboardButton\nclick AchievementsButton");
		Assert.True (play.Logged ("Game services: opens the leaderboard " + Host.Leaderboard) && play.Logged ("Game services: opens the achievements"));
	}

	[Fact]
	public void TheFacebookPanelLogsInListsFriendsByServerDistancesInvitesAndLogsOut ()
	{
		using var play = new Play (() => Facebook.Unity.FB.TestUser ("20001", "Rani"));
		Assert.Contains ("FacebookPanel: \"Log in\" \"Close\" \"Log in to race your friends.\"", play.Do ("wait 1\nclick FacebookButton\nwait 0.5\nshow"));

		// The best distance is set before login. The list read at login still shows me at 0, and
		// the server then receives 210, the truncated 210.7.
		TG_Statistic.instance.distanceBest = 210.7f;
		string listed = play.Do ("click FacebookLoginButton\nwait 1\nshow");
		Assert.Contains ("\"1\" \"Budi\" \"320\" \"2\" \"Ana\" \"150\" \"3\" \"Rani\" \"0\"", listed);
		Assert.Equal (210, Host.Server.BestDistanceOf ("20001"));	//	my best distance, sent after the list was read

		play.Do ("click FacebookInviteButton\nwait 0.5");
		Assert.True (LoggedStart (play, "FB: app invite https://play.google.com/") && play.Logged ("Invite Succes"));
		Assert.Contains ("FacebookPanel: \"Log in\" \"Close\"", play.Do ("click FacebookLogoutButton\nwait 0.5\nshow"));
		Assert.False (Facebook.Unity.FB.IsLoggedIn || TG_FacebookController.instance.hasLoginFB);

		Facebook.Unity.FB.TestFriends.Add (("10004", "Eka"));	//	a new friend: the list, shown again, is longer than its rows
		// After a second login, the four friends are listed by distance, with my 210 now read back
		// from the server.
		Assert.Contains ("FacebookPanel: \"1\" \"Budi\" \"320\" \"2\" \"Rani\" \"210\" \"3\" \"Ana\" \"150\" \"4\" \"Eka\" \"0\" \"^\"", play.Do ("click FacebookLoginButton\nwait 1\nclick FacebookCloseButton\nwait 0.5\nclick FacebookButton\nwait 0.5\nshow"));
		var datas = new System.Collections.Generic.List<TG_FacebookController.FBData> {
			new TG_FacebookController.FBData { name = "A", score = "150" }, new TG_FacebookController.FBData { name = "B", score = "210.7" }, new TG_FacebookController.FBData { name = "C" } };
		// Sorting is by numeric score, highest first. "210.7" parses with its fraction and
		// outranks "150", and the entry with no score goes last, giving "BAC".
		TG_FacebookController.instance.SortFbData (datas);	//	a distance with a fraction, one without a score
		Assert.Equal ("BAC", string.Concat (datas.Select (d => d.name)));
	}

	[Fact]
	public void ProgressSavedOnPauseLoadsAtTheNextStartAndTheOnlineCopyReachesTheServer ()
	{
		using var play = new Play (Player ("g-save"));
		// Tutorial off and Indonesian are chosen through the menu settings, so both must come back
		// from the save.
		play.Do ("wait 1\nclick HiderButton\nwait 1\nclick SettingButton\nclick TutorialOnButton\nclick LanguageButton\nwait 0.5\nclick LangIndonesian\nclick LanguageCloseButton\nwait 0.5\nclick SettingsBackButton");
		TG_Statistic.instance.coinWallet = 40;
		TG_Statistic.instance.distanceBest = 70.5f;
		WaitOnlineLoaded (play);
		// The server has no copy for this player yet, so nothing is merged, and SaveOnline then
		// stores the wallet as the string "40".
		Assert.True (play.Logged ("GameServer: GetSaveData.php gamecenterID=g-save -> none"));
		TG_DataFunction.instance.SaveOnline ();	//	as the result screen does
		Assert.Equal ("40", Host.Server.SaveOf ("g-save") ["coin"]);
		// The pause writes the local save that the next Boot reads.
		play.Do ("pause");

		play.Boot (Player ("g-save"));	//	the next start
		// The stats line shows the saved best and wallet with the tutorial off, while the last
		// distance and the run's coins start at zero.
		Assert.Contains ("best=70.5 last=0 coins=0 wallet=40 kills=0 heroes=1 leader=(-10,-3.2) tutorial=off", play.Do ("wait 1\nshow"));
		Assert.Equal ("Indonesian", TG_LanguageManager.instance.languageID);
		WaitOnlineLoaded (play);	//	merged with its own online copy, which holds no hostage
		// The online copy holds the same wallet and no freed hostage, so the merge leaves
		// destinationCounter at 0 and the wallet at 40.
		Assert.Equal (0f, TG_Statistic.instance.destinationCounter);
		Assert.Equal (40, TG_Statistic.instance.coinWallet);
	}

	[Fact]
	public void ANewerServerVersionOpensTheUpdateScreenAndDownloadOpensItsAddress ()
	{
		using var play = new Play (serverVersion: "2.0.0");
		//	the check runs when the InGame scene starts signed in: here after a retry
		play.Do ("wait 2\nclick TapJump\nwait 0.5\nclick PauseButton\nclick RetryButton\nwait 2");
		Assert.Contains ("UpdateScreen: \"A new version of Tap Runner is out!\" \"Download\" \"Later\"", play.Do ("show"));
		play.Do ("click DownloadUpdateButton");
		// Download opens the update link from the server settings.
		Assert.True (play.Logged ("OpenURL: " + Host.Settings.LinkToUpdate));
		Assert.DoesNotContain ("UpdateScreen", play.Do ("click NoUpdateButton\nwait 0.5\nshow"));
		// Later closes the screen and leaves time at normal speed.
		Assert.Equal (1f, UnityEngine.Time.timeScale);
	}

	[Fact]
	public void ScreensAndEventsReachGoogleAnalyticsAndAppsFlyer ()
	{
		using var play = new Play ();
		// One pass goes through settings, credits and the language screen with German chosen.
		play.Do ("wait 2\nclick HiderButton\nwait 1\nclick SettingButton\nclick CreditButton\nwait 0.5\nclick CreditBackButton\nwait 0.5\nclick LanguageButton\nwait 0.5\nclick LangGerman");
		// Each hit is checked both in the tracker's own list and in the Play log. The hit doubles
		// as the failure message, so a missing one is named.
		foreach (string hit in new[] { "start tracking", "screen In-Game Screen", "screen Main Screen", "screen Setting Screen", "screen Credit Screen", "screen Language Screen", "event Chosen Language / German /  / 0" })
			Assert.True (GoogleAnalytics.Hits.Contains (hit) && play.Logged ("GoogleAnalytics: " + hit), hit);
		foreach (string hit in new[] { "app launch", "event Game Launched {Game Launched=Launched}", "event Game Screen {Screen=In-Game}", "event Game Screen {Screen=Main Screen}", "event Game Screen {Screen=Setting Screen}", "event Chosen Language {Chosen Language=German}" })
			Assert.True (AppsFlyer.Hits.Contains (hit) && play.Logged ("AppsFlyer: " + hit), hit);
	}

	//	---- the rules the jobs rest on

	[Fact]
	public void Leaderboard_MyRankBelowTheTopListFriendsOnlyAndNoScoreYet ()
	{
		// Twelve scores, from 1000 to 1011, are seeded before the start.
		using var play = new Play (() => {
			for (int i = 0; i < 12; i++)
				UM_GameServiceManager.SeedScore (Host.Leaderboard, "g-2" + i, "P" + i, 1000 + i);
		});
		play.Do ("wait 2\nclick HiderButton\nwait 1");
		// With no score yet, my row comes first with rank 0, ahead of the best seeded score.
		Assert.Contains ("\"0\" \"Rani\" \"0\" \"1\" \"P11\" \"1011\"", play.Do ("click LeaderboardButton\nwait 0.5\nshow"));	//	no score yet: rank 0 on top
		TG_MobileManager.instance.SubmitScore (500);
		string global = play.Do ("click GlobalButton\nwait 0.5\nshow");
		// After submitting 500, the global view lists only the top 10, ending at rank 10, and then
		// adds my own row with rank 14.
		Assert.Contains ("\"10\" \"P2\" \"1002\" \"14\" \"Rani\" \"500\" \"Global\"", global);	//	the top 10, then me
		Assert.Contains ("\"My ranking:\" \"14\"", global);
		string friends = play.Do ("click FriendsButton\nwait 0.5\nshow");
		// The friends view holds none of the seeded players, so my 500 ranks me first.
		Assert.Contains ("LeaderboardScreen: \"1\" \"Rani\" \"500\" \"2\" \"Ana\" \"150\" \"Global\"", friends);
	}

	[Fact]
	public void MobileManager_WithoutAConnectionOpeningConnectsFirstThenShows ()
	{
		using var play = new Play ();
		play.Do ("wait 2\nclick HiderButton\nwait 1\nclick SettingButton\nclick LogoutButton\nwait 0.5\nclick SettingsBackButton\nwait 0.5");
		Assert.False (TG_MobileManager.instance.connected);
		Assert.Contains ("not clickable", play.Do ("click LeaderboardButton"));

		// Called while disconnected, ShowLeaderBoard stores its request in nextCommand and signs
		// in. It opens the board only after the sign-in, and then nextCommand is empty.
		TG_MobileManager.instance.ShowLeaderBoard ();
		Assert.Equal ("showLeaderBoard", TG_MobileManager.instance.nextCommand);
		Assert.Contains ("\"1\" \"Chandra\" \"880\"", play.Do ("wait 0.5\nshow"));
		Assert.True (play.Log.LastIndexOf ("Game services: signed in Rani") < play.Log.LastIndexOf ("[screen] LeaderboardScreen shown"));
		Assert.Equal ("", TG_MobileManager.instance.nextCommand);

		play.Do ("click LeaderboardBackButton\nwait 0.5\nclick SettingButton\nclick LogoutButton\nwait 0.5\nclick SettingsBackButton\nwait 0.5");
		// Achievements follow the same path, under the command "showAchievement".
		TG_MobileManager.instance.ShowAchievements ();
		Assert.Equal ("showAchievement", TG_MobileManager.instance.nextCommand);
		play.Do ("wait 0.5");
		Assert.True (TG_MobileManager.instance.connected && play.Logged ("Game services: opens the achievements"));
	}

	[Fact]
	public void OnlineCopy_MergedOnlyWhereHigherEachField ()
	{
		using var first = new Play (Player ("g-merge"));
		WaitOnlineLoaded (first);
		TG_Statistic st = TG_Statistic.instance;
		st.distanceBest = 300f; st.coinWallet = 500; st.distanceLast = 80f; st.diamond = 3;
		TG_CostumeManager.instance.FindCostumeWithID ("3").isLocked = false;
		TG_HostageManager.instance.FindHostageWithID ("0").isLocked = false;
		TG_HostageManager.instance.FindHostageWithID ("1").isLocked = false;
		TG_DataFunction.instance.SaveOnline ();
		// The freed hostages reach the server as one comma-separated field.
		Assert.Equal ("0,1", Host.Server.SaveOf ("g-merge") ["hostageID"]);

		//	another device, same player: its own progress is partly ahead
		using var second = new Play (Player ("g-merge"));
		// The second Play is a fresh start with its own singletons, so st is read again.
		st = TG_Statistic.instance;
		// The local copy is ahead on wallet and last distance, behind on the rest, and has costume
		// 4, which the online copy lacks.
		st.distanceBest = 10f; st.coinWallet = 900; st.distanceLast = 90f; st.diamond = 0;
		TG_CostumeManager.instance.FindCostumeWithID ("4").isLocked = false;
		WaitOnlineLoaded (second);
		// Each number takes the higher of the two copies: the 300 best and 3 diamonds from online,
		// and the 900 coins and 90 last from local.
		Assert.Equal ((300f, 900, 90f, 3, 2f, 200f), (st.distanceBest, st.coinWallet, st.distanceLast, st.diamond, st.destinationCounter, st.destinationCurrent));
		Assert.Equal (new[] { "0", "1", "3", "4" }, TG_CostumeManager.instance.allCostumes.Where (c => !c.isLocked).Select (c => c.id));
		Assert.Equal (new[] { "0", "1" }, TG_HostageManager.instance.allHostages.Where (h => !h.isLocked).Select (h => h.id));
	}

	[Fact]
	public void UpdateCheck_ForcedOrNotSameVersionNothingOncePerProcess ()
	{
		const string retry = "click TapJump\nwait 0.5\nclick PauseButton\nclick RetryButton\nwait 2";
		using var same = new Play ();
		same.Do ("wait 2\n" + retry);
		// The game sends its own version, 1.0.0, and with no newer version the screen stays
		// closed.
		Assert.True (LoggedStart (same, "GameServer: UpdateToNewVersionAndroid.php version=1.0.0 -> {"));
		Assert.DoesNotContain ("UpdateScreen", same.Do ("show"));

		try
		{
			// When forced to a newer version, the screen offers only Download with no No button,
			// and time stays stopped.
			same.Boot (() => Host.Settings.ForceUpdate = true, "2.0.0");
			same.Do ("wait 2\n" + retry);
			string shown = same.Do ("show");
			Assert.Contains ("UpdateScreen: \"A new version of Tap Runner is out!\" \"Download\"\n", shown);
			Assert.DoesNotContain ("NoUpdateButton", shown);
			Assert.Equal (0f, UnityEngine.Time.timeScale);
		}
		finally
		{
			// The setting lives for the whole process, so the finally block clears it even when an
			// assertion fails.
			Host.Settings.ForceUpdate = false;
		}

		// This time the update is not forced. The second retry after No sends no request, giving 3
		// in all: one each for the first start, the forced Boot and this Boot.
		same.Boot (null, "2.0.0");
		same.Do ("wait 2\n" + retry + "\nclick NoUpdateButton\n" + retry);
		Assert.Equal (3, same.Log.Count (l => l.StartsWith ("GameServer: UpdateToNewVersionAndroid.php")));	//	once a process (Boot)
		Assert.DoesNotContain ("UpdateScreen", same.Do ("show"));
	}

	[Fact]
	public void DeviceId_RegisteredOnceAndAgainWhenItChanges ()
	{
		// A first push id is sent with an empty old id.
		using var play = new Play (() => UM_NotificationController.DeviceId = "push-d1");
		Assert.True (play.Logged ("GameServer: InsertOrModifyDeviceID.php userID=0&deviceID=push-d1&oldDeviceID=&os=android -> saved"));
		play.Do ("wait 0.5");	//	the id is saved once the server has answered

		play.Boot (() => UM_NotificationController.DeviceId = "push-d1");
		play.Do ("wait 0.5");
		// The log spans Boots, so a single request means the same id after Boot sent nothing.
		Assert.Single (play.Log, l => l.Contains ("InsertOrModifyDeviceID.php"));

		play.Boot (() => UM_NotificationController.DeviceId = "push-d2");
		play.Do ("wait 0.5");
		// A changed id is sent along with the saved old one.
		Assert.True (play.Logged ("GameServer: InsertOrModifyDeviceID.php userID=0&deviceID=push-d2&oldDeviceID=push-d1&os=android -> saved"));

		play.Boot (() => UM_NotificationController.DeviceId = null);	//	no push id this time: nothing sent, the saved one kept
		play.Do ("wait 0.5\npause");
		play.Boot (() => UM_NotificationController.DeviceId = "push-d2");
		play.Do ("wait 0.5");
		// Still two requests: the missing id sent nothing, and push-d2 again matches the kept id.
		Assert.Equal (2, play.Log.Count (l => l.Contains ("InsertOrModifyDeviceID.php")));

		UM_NotificationController.DeviceId = "push-d3";	//	a new id while the server is out of reach: sent again at the next start
		TG_MobileManager.instance.basePhpUrl = "http://127.0.0.1:9";
		// The failed request leaves push-d2 saved, so after the pause and Boot the retry carries
		// push-d2 as the old id.
		TG_MobileManager.instance.RegisterDevice ();
		play.Do ("wait 0.5\npause");
		play.Boot (() => UM_NotificationController.DeviceId = "push-d3");
		play.Do ("wait 0.5");
		Assert.True (play.Logged ("GameServer: InsertOrModifyDeviceID.php userID=0&deviceID=push-d3&oldDeviceID=push-d2&os=android -> saved"));
	}

	[Fact]
	public void UnreachableServer_TakesTheErrorPaths ()
	{
		using var play = new Play ();
		const string closed = "http://127.0.0.1:9";
		// With the connection test pointed at a closed address, the start reports no internet,
		// hides its check screen and stays signed out.
		TG_TestConnection.instance.testUrl = closed;
		play.Do ("wait 2");
		Assert.True (play.Logged ("No Internet Connection") && play.Logged ("[screen] CheckInternetScreen hidden"));
		Assert.False (TG_MobileManager.instance.connected);

		TG_TestConnection.instance.testUrl = Host.Server.BaseUrl + "/GetShareImages.php";
		// Now only the PHP base URL is closed. Sign-in still succeeds, but the online load ends in
		// a request error, logs that it is done and leaves onlineDataLoaded false.
		TG_MobileManager.instance.basePhpUrl = closed;
		play.Do ("click HiderButton\nwait 1\nclick SettingButton\nclick LoginButton\nwait 1\nclick SettingsBackButton\nwait 4");
		Assert.True (TG_MobileManager.instance.connected);
		Assert.True (LoggedStart (play, "request error: ") && play.Logged ("Load data online done"));
		Assert.False (TG_DataFunction.instance.onlineDataLoaded);
	}
}
