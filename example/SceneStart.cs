// The first scene ("Start"): the persistent managers (TG_DontDestroy), the log viewer and the fade
// transition whose Start fades into "InGame". Also the scene registry and the scenes that cannot be
// built here (hero and hostage selection).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public static partial class Scenes
{
	public const string First = "Start", InGame = "InGame";

	/// <summary>
	/// Binds each scene name to the method that builds it. The two selection scenes get a lambda
	/// that only logs. The foreach variable is fresh on each pass, so each lambda logs its own
	/// name.
	/// </summary>
	public static void Register ()
	{
		// The First and InGame constants keep these names in step with gm.inGameScene and the
		// transition's sceneName below.
		Engine.RegisterScene (First, BuildStart);
		Engine.RegisterScene (InGame, BuildInGame);
		//	the names TG_MainMenuBar changes scene to (its inspector defaults)
		foreach (string name in new[] { "SelectHeroScene", "SelectHostageScene" })
			Engine.RegisterScene (name, () => Debug.Log ("Scene '" + name + "' (hero/hostage selection) cannot be built here: loaded empty."));
	}

	static void BuildStart ()
	{
		// Both scene builders call this first, before the costume, hostage and other prefab fields
		// used below are read.
		EnsurePrefabs ();
		// The server base address is read once and reused as the mobile manager's PHP base and as
		// the root of the connection test.
		string server = Host.Server.BaseUrl;

		GameObject managers = Root ("Managers");
		// TG_DontDestroy goes on the Managers root; every manager created below is a child of it.
		managers.AddComponent<TG_DontDestroy> ();
		Transform m = managers.transform;

		Go ("Statistic", m).AddComponent<TG_Statistic> ();

		TG_GameManager gm = Go ("GameManager", m).AddComponent<TG_GameManager> ();
		gm.currency = "coin";
		gm.inGameScene = InGame;

		Go ("LanguageManager", m).AddComponent<TG_LanguageManager> ();

		// Each manager gets a new list over the shared costume and hostage collections, so
		// changing one manager's list leaves the source collections as they were.
		Go ("CostumeManager", m).AddComponent<TG_CostumeManager> ().allCostumes = new List<TG_Costume> (costumes);
		Go ("HostageManager", m).AddComponent<TG_HostageManager> ().allHostages = new List<TG_Hostage> (hostages);
		Go ("ChallengeManager", m).AddComponent<TG_ChallengeManager> ().allChallenges = Challenges ();

		BuildSound (Go ("SoundManager", m));

		TG_FacebookController fb = Go ("FacebookController", m).AddComponent<TG_FacebookController> ();
		fb.googlePlayUrl = "https://play.google.com/store/apps/details?id=com.tg.runner";
		fb.itunesUrl = "https://itunes.apple.com/app/id000000000";
		fb.featureImagesUrl = Host.Settings.ShareImages;
		fb.maxFriends = 10;
		fb.friendDatas = new List<TG_FacebookController.FBData> ();
		fb.myData = new TG_FacebookController.FBData ();
		fb.defaultPhoto = Spr ();
		// These three fields are written through Set by name rather than assigned; the description
		// is set to an empty string.
		Set (fb, "title", "Tap Runner");
		Set (fb, "caption", "Run over the rooftops!");
		Set (fb, "description", "");

		TG_MobileManager mm = Go ("MobileManager", m).AddComponent<TG_MobileManager> ();
		// The Android link reuses the store link given to the Facebook controller, so the two
		// cannot drift apart.
		mm.androidURL = fb.googlePlayUrl;
		mm.androidLeaderBoardID = Host.Leaderboard;
		mm.basePhpUrl = server;
		mm.rateCounterUntilShowsUp = 5;

		Go ("AdsManager", m).AddComponent<TG_AdsManager> ().deadDelay = 3;

		//	the connection check asks the game server stand-in, never an outside address
		Go ("TestConnection", m).AddComponent<TG_TestConnection> ().testUrl = server + "/GetShareImages.php";
		Go ("GoogleAnalytics", m).AddComponent<TG_GoogleAnalyticManager> ();
		Go ("AppsFlyer", m).AddComponent<TG_Appflyer> ();
		Go ("MobileResolution", m).AddComponent<TG_MobileResolution> ();
		Go ("DataFunction", m).AddComponent<TG_DataFunction> ();

		GameObject reporter = Root ("Reporter");
		// The log viewer is a root of its own with its own TG_DontDestroy, separate from Managers.
		reporter.AddComponent<Reporter> ();
		reporter.AddComponent<ReporterGUI> ();
		reporter.AddComponent<TG_DontDestroy> ();

		GameObject canvas = Root ("TransitionCanvas");
		canvas.AddComponent<Canvas> ();
		GameObject fade = Ui ("Transition", canvas.transform);
		// The fade image starts as fully transparent black; TG_Transition is given a 0.5 s fade
		// duration and InGame as its target.
		fade.GetComponent<Image> ().color = new Color (0f, 0f, 0f, 0f);
		TG_Transition tr = fade.AddComponent<TG_Transition> ();
		tr.fadeDuration = 0.5f;
		tr.sceneName = InGame;
		// TG_DontDestroy is added to the fade image itself, not to its canvas root.
		fade.AddComponent<TG_DontDestroy> ();

		// Awake runs in this order: managers, then the log viewer, then the transition canvas.
		// Start for all three comes later, once every Awake has run.
		managers.SetActive (true);
		reporter.SetActive (true);
		canvas.SetActive (true);
	}

	static List<TG_Challenge> Challenges ()
	{
		// Builds nine challenges, c01 to c09, in this order. The description strings read like
		// text keys. c01 and c07 share one key and differ only in goal (200 against 500) and bonus
		// (50 against 150).
		var list = new List<TG_Challenge> ();
		void Add (string id, TG_Challenge.Kind kind, bool inOneRun, int goal, int bonus, string description) =>
			list.Add (new TG_Challenge { id = id, kind = kind, inOneRun = inOneRun, goal = goal, bonusCoin = bonus, description = description });
		Add ("c01", TG_Challenge.Kind.Distance, true, 200, 50, "Challenge_RunInOneRun");
		Add ("c02", TG_Challenge.Kind.Distance, false, 1000, 100, "Challenge_RunTotal");
		Add ("c03", TG_Challenge.Kind.Coins, false, 50, 50, "Challenge_Coins");
		Add ("c04", TG_Challenge.Kind.Kills, false, 10, 50, "Challenge_Kills");
		Add ("c05", TG_Challenge.Kind.Jumps, false, 30, 30, "Challenge_Jumps");
		Add ("c06", TG_Challenge.Kind.PowerUps, false, 3, 80, "Challenge_PowerUps");
		Add ("c07", TG_Challenge.Kind.Distance, true, 500, 150, "Challenge_RunInOneRun");
		Add ("c08", TG_Challenge.Kind.Coins, true, 100, 120, "Challenge_CoinsInOneRun");
		Add ("c09", TG_Challenge.Kind.Kills, true, 20, 150, "Challenge_KillsInOneRun");
		return list;
	}

	static void BuildSound (GameObject g)
	{
		TG_SoundManager s = g.AddComponent<TG_SoundManager> ();
		g.AddComponent<TG_AudioDebugger> ();
		// Each clip is mono at 44,100 Hz with the given length, and no sample data is written to
		// it here. The default 0.5 s gives 22,050 samples; a 120 s track gives 5,292,000.
		AudioClip Clip (string name, float seconds = 0.5f) => AudioClip.Create (name, (int)(44100 * seconds), 1, 44100, false);
		// Makes n clips named with an index suffix; with the default n = 2, "Jump" gives Jump0 and
		// Jump1.
		List<AudioClip> Clips (string name, int n = 2)
		{
			var list = new List<AudioClip> ();
			for (int i = 0; i < n; i++)
				list.Add (Clip (name + i));
			return list;
		}
		s.breakGlassSounds = Clips ("BreakGlass");
		s.punchSounds = Clips ("Punch");
		s.dieSounds = Clips ("Die");
		s.hitObstacleSounds = Clips ("HitObstacle");
		s.jumpSounds = Clips ("Jump");
		s.jumpDoubleSounds = Clips ("JumpDouble");
		s.coinSounds = Clips ("Coin");
		s.landingSounds = Clips ("Landing");
		s.musics = new List<AudioClip> { Clip ("Music0", 120f), Clip ("Music1", 120f) };
		s.menuMusics = new List<AudioClip> { Clip ("MenuMusic0", 90f) };
		s.scoreCalcSound = Clip ("ScoreCalc");
		s.textSound = Clip ("Text");
		s.clickSound = Clip ("Click");
		s.motorSound = Clip ("Motor", 2f);
		s.powerUpSound = Clip ("PowerUp");
		s.laserSound = Clip ("Laser");
		s.missileSound = Clip ("Missile");
		s.droneShootSound = Clip ("DroneShoot");
		s.horseBoingSound = Clip ("HorseBoing");
		s.ufoUpSound = Clip ("UfoUp");
		s.ufoFlySound = Clip ("UfoFly", 2f);
		s.ufoFlyDown = Clip ("UfoDown");
		s.flyUpSound = Clip ("FlyUp");
		s.flyBlastSound = Clip ("FlyBlast");
		s.flyAwaySound = Clip ("FlyAway");
		s.luckySpinSound = Clip ("LuckySpin", 2f);
		s.getLetterSound = Clip ("GetLetter");
		s.letterCompletedSound = Clip ("LetterCompleted");

		// Every source is added to the same GameObject as the sound manager. Only the coin source
		// (0.8) and the two looping music sources (0.6) are below full volume.
		AudioSource Source (float volume = 1f, bool loop = false)
		{
			var a = g.AddComponent<AudioSource> ();
			a.volume = volume;
			a.loop = loop;
			return a;
		}
		s.sfxUISound = Source ();
		s.sfxMotorSound = Source ();
		s.sfxEnemySound = Source ();
		s.sfxDieSound = Source ();
		s.sfxCoinSound = Source (0.8f);
		s.sfxHitObstacle = Source ();
		s.sfxPunchSound = Source ();
		s.sfxJumpSound = Source ();
		s.sfxBreakGlassSound = Source ();
		s.sfxLetterSound = Source ();
		s.sfxMultifunction = Source ();
		s.musicSource = Source (0.6f, true);
		s.menuMusicSource = Source (0.6f, true);

		// The three snapshots are looked up by name on the mixer created on this line.
		s.audioMixer = new AudioMixer { name = "Mixer" };
		s.musicSnapShot = s.audioMixer.FindSnapshot ("Music");
		s.menuMusicSnapShot = s.audioMixer.FindSnapshot ("MenuMusic");
		s.fullSnapShot = s.audioMixer.FindSnapshot ("Full");
	}
}
