// The host: boots the engine stand-in with the game server and the services' local test users, loads the
// first scene, and turns typed commands into frames, taps, keys and button clicks. The tests use it too.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Text;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
	public const string Leaderboard = "leaderboard_distance";
	public const string Commands = "wait SECONDS, click NAME, key KEYCODE, touch, pause, resume, show, quit";

	//	the game server stand-in: one a process, reused by every Boot
	public static GameServer.Server Server { get; private set; }
	public static GameServer.ServerSettings Settings { get; private set; }

	static readonly HttpClient http = new HttpClient ();

	/// <summary>
	/// A fresh start of the game on dataPath: the engine reset, the game server told its current
	/// version, the services' test users set (configure may change them), the first scene loaded and
	/// its first frame run.
	/// </summary>
	public static void Boot (string dataPath, int seed = 1, string serverVersion = "1.0.0", Action configure = null)
	{
		Engine.Reset ();
		TG_SaveLoad.savedGames = new List<TG_GameData> ();	//	a new process starts without them
		Directory.CreateDirectory (dataPath);
		Application.persistentDataPath = dataPath;
		UnityEngine.Random.InitState (seed);
		//	the project's script execution order: the settings screen reads Escape before the in-game bar
		Engine.SetExecutionOrder (typeof (TG_SettingsScreen), -10);

		if (Server == null)
		{
			Settings = new GameServer.ServerSettings {
				UpdateText = "A new version of Tap Runner is out!",
				LinkToUpdate = "https://play.google.com/store/apps/details?id=com.tg.runner"
			};
			Server = new GameServer.Server (Settings);
			Settings.ShareImages = new[] { Server.BaseUrl + "/images/share0.png", Server.BaseUrl + "/images/share1.png" };
		}
		Settings.CurrentVersion = serverVersion;

		//	the local test users: a Facebook user with two friends (their best distances on the game
		//	server), a game-services player with a friend and other players' scores, a push id
		FB.TestUser ("10001", "Rani");
		FB.TestFriends = new List<(string id, string name)> { ("10002", "Ana"), ("10003", "Budi") };
		PostBestDistance ("10002", 150);
		PostBestDistance ("10003", 320);
		UM_GameServiceManager.TestPlayer ("g-1001", "Rani", "g-1002");
		Server.ForgetSave ("g-1001");	//	each Boot's default player starts without an online copy (configure may pick another player)
		UM_GameServiceManager.SeedScore (Leaderboard, "g-1002", "Ana", 150);
		UM_GameServiceManager.SeedScore (Leaderboard, "g-1003", "Chandra", 880);
		UM_GameServiceManager.SeedScore (Leaderboard, "g-1004", "Dewi", 420);
		UM_NotificationController.DeviceId = "push-0001";
		configure?.Invoke ();

		Scenes.Register ();
		shown.Clear ();
		SceneManager.LoadScene (Scenes.First);
		Step ();	//	the load happens at the end of a frame
		Step ();	//	the first frame: the Starts
	}

	//	the screens' last seen state: a screen shown or hidden between two frames is logged
	static readonly Dictionary<GameObject, bool> shown = new Dictionary<GameObject, bool> ();

	/// <summary>One frame, then a log line for each screen shown or hidden in it.</summary>
	public static void Step ()
	{
		Engine.Frame ();
		foreach (GameObject s in Scenes.screens)
		{
			if (s == null)
				continue;
			bool now = s.activeInHierarchy;
			if (shown.TryGetValue (s, out bool was) ? was != now : now)
				Engine.LogSink?.Invoke ("[screen] " + s.name + (now ? " shown" : " hidden"));
			shown [s] = now;
		}
		if (shown.Count > 4 * Scenes.screens.Count)
			foreach (GameObject g in new List<GameObject> (shown.Keys))
				if (g == null)
					shown.Remove (g);
	}

	static void Run (float seconds)
	{
		for (int i = (int)Math.Round (seconds * 60f); i > 0 && !Engine.QuitRequested; i--)
			Step ();
	}

	static void PostBestDistance (string fbId, int best)
	{
		var form = new FormUrlEncodedContent (new Dictionary<string, string> { { "fbID", fbId }, { "os", "android" }, { "bestDistance", "" + best } });
		http.PostAsync (Server.BaseUrl + "/InsertOrModifyBestDistance.php", form).Result.EnsureSuccessStatusCode ();
	}

	/// <summary>One command line; returns what it printed.</summary>
	public static string Command (string line)
	{
		string[] parts = line.Trim ().Split ((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
		if (parts.Length == 0)
			return "";
		string arg = parts.Length > 1 ? parts [1].Trim () : "";
		switch (parts [0].ToLowerInvariant ())
		{
		case "wait":
			if (!float.TryParse (arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds) || seconds < 0f)
				return "usage: wait SECONDS";
			Run (seconds);
			return "waited " + arg + " s";
		case "click":
			return Click (arg);
		case "key":
			if (!Enum.TryParse (arg, true, out KeyCode key) || !Enum.IsDefined (typeof (KeyCode), key))
				return "unknown key: " + arg;
			Input.PressKey (key);
			Step ();	//	down
			Step ();	//	up
			return "pressed " + key;
		case "touch":
			Input.Touch ();
			Step ();
			Step ();
			return "touched";
		case "pause":
			Engine.SendApplicationPause (true);
			Engine.SendApplicationFocus (false);
			return "paused";
		case "resume":
			Engine.SendApplicationPause (false);
			Engine.SendApplicationFocus (true);
			return "resumed";
		case "show":
			return Show ();
		case "quit":
			return "bye";
		default:
			return "unknown command: " + parts [0] + " (" + Commands + ")";
		}
	}

	//	a button takes a click when it is active, enabled, interactable and not scaled to nothing
	public static bool Clickable (Button b)
	{
		if (b == null || !b.isActiveAndEnabled || !b.interactable)
			return false;
		Vector3 s = b.transform.lossyScale;
		return s.x != 0f && s.y != 0f;
	}

	static IEnumerable<Button> Buttons ()
	{
		foreach (GameObject root in Engine.Roots)
			foreach (Button b in root.GetComponentsInChildren<Button> (true))
				yield return b;
	}

	static string Click (string name)
	{
		if (name == "")
			return "usage: click NAME";
		//	the frame the click lands in: what was just shown has run its Start (its listeners are on)
		Step ();
		bool yes = name.Equals ("Yes", StringComparison.OrdinalIgnoreCase), no = name.Equals ("No", StringComparison.OrdinalIgnoreCase);
		if (MobileNativeDialog.Open != null && (yes || no))
		{
			MobileNativeDialog.Answer (yes ? MNDialogResult.YES : MNDialogResult.NO);
			return "answered " + (yes ? "Yes" : "No");
		}
		bool seen = false;
		foreach (Button b in Buttons ())
		{
			if (b.name != name)
				continue;
			seen = true;
			if (!Clickable (b))
				continue;
			b.onClick.Invoke ();
			return "clicked " + name;
		}
		return seen ? "button " + name + " is not clickable now (inactive, hidden or not interactable)" : "no button named " + name;
	}

	static string F (float v) => v.ToString ("0.#", CultureInfo.InvariantCulture);

	//	the active screens with their texts, the clickable buttons and the statistics
	public static string Show ()
	{
		var sb = new StringBuilder ();
		sb.Append ("scene: ").Append (SceneManager.GetActiveScene ().name).Append ("  time: ").Append (F (Time.unscaledTime)).AppendLine (" s");
		var open = Scenes.screens.FindAll (s => s != null && s.activeInHierarchy);
		sb.Append ("screens: ").AppendLine (open.Count == 0 ? "(none)" : string.Join (", ", open.ConvertAll (s => s.name)));
		foreach (GameObject s in open)
		{
			var texts = new List<string> ();
			foreach (Text t in s.GetComponentsInChildren<Text> ())
				if (t.enabled && !string.IsNullOrWhiteSpace (t.text) && t.transform.lossyScale.x != 0f && Owner (t.transform) == s)
					texts.Add ("\"" + t.text.Replace ("\n", " ") + "\"");
			foreach (Image i in s.GetComponentsInChildren<Image> ())
				if (i.enabled && i.sprite != null && i.sprite.texture != null && i.sprite.name != i.sprite.texture.name && i.transform.lossyScale.x != 0f && Owner (i.transform) == s)
					texts.Add ("<" + i.sprite.name + ">");
			if (texts.Count > 0)
				sb.Append ("  ").Append (s.name).Append (": ").AppendLine (string.Join (" ", texts));
		}
		var names = new List<string> ();
		foreach (Button b in Buttons ())
			if (Clickable (b) && !names.Contains (b.name))
				names.Add (b.name);
		sb.Append ("buttons: ").AppendLine (names.Count == 0 ? "(none)" : string.Join (" ", names));
		if (MobileNativeDialog.Open != null)
			sb.Append ("dialog: ").Append (MobileNativeDialog.Open.Title).Append (" - ").Append (MobileNativeDialog.Open.Message).AppendLine (" (click Yes / click No)");

		TG_Statistic st = TG_Statistic.instance;
		if (st == null)
			return sb.Append ("stats: (none)").ToString ();
		TG_StaticVars sv = TG_StaticVars.instance;
		TG_PlayerManager pm = TG_PlayerManager.instance;
		TG_SoundManager sm = TG_SoundManager.instance;
		sb.Append ("stats: distance=").Append (F (st.distanceCurrent)).Append (" best=").Append (F (st.distanceBest)).Append (" last=").Append (F (st.distanceLast))
			.Append (" coins=").Append (st.coinCurrent).Append (" wallet=").Append (st.coinWallet).Append (" kills=").Append (st.enemyKilledCurrent);
		if (pm != null)
		{
			sb.Append (" heroes=").Append (pm.allPlayers.Count);
			if (pm.mainCharControl != null)
			{
				Vector3 p = pm.mainCharControl.transform.position;
				sb.Append (" leader=(").Append (F (p.x)).Append (",").Append (F (p.y)).Append (")");
			}
		}
		if (sv != null)
			sb.Append (" tutorial=").Append (sv.tutorialOn ? "on" : "off").Append (" tutorialStep=").Append (sv.tutorialStep).Append (" gameStarted=").Append (sv.gameStarted);
		sb.Append (" timeScale=").Append (F (Time.timeScale));
		if (sm != null)
			sb.Append (" music=").Append (sm.musicSource.isPlaying && sm.musicSource.clip != null ? sm.musicSource.clip.name : "off");
		if (sv != null && !string.IsNullOrEmpty (sv.textCurrent))
			sb.Append (" word=").Append (sv.textCurrent).Append (" lettersTaken=").Append (sv.textIndex);
		if (sv != null && sv.GroundParent != null)
			sb.AppendLine ().Append (World (sv));
		return sb.ToString ();
	}

	//	the run's world: the difficulty, and each row's pieces with how far (in screens) its last one reaches
	static string World (TG_StaticVars sv)
	{
		var sb = new StringBuilder ("world: difficulty=").Append (sv.difficulty);
		void Row (string label, GameObject g)
		{
			Transform t = g.transform;
			sb.Append (' ').Append (label).Append ('=').Append (t.childCount);
			Vector3 end = Last (t);
			if (end.x > float.MinValue)
				sb.Append (" to ").Append (Camera.main.WorldToViewportPoint (end).x.ToString ("0.0", CultureInfo.InvariantCulture));
		}
		Row ("roofs", sv.GroundParent);
		Row ("bg0", sv.Background0Parent);
		Row ("bg1", sv.Background1Parent);
		Row ("bg2", sv.Background2Parent);
		Row ("clouds", sv.CloudParent);
		Row ("fg", sv.ForegroundParent.GetComponentInChildren<TG_CreateForeground> (true).gameObject);
		int birds = sv.ObjectParent.GetComponentsInChildren<TG_Bird> (true).Length;
		int pooled = TG_ObjectPooler.instance.poolerParent.GetComponentsInChildren<TG_Bird> (true).Length;
		return sb.Append (" birds=").Append (birds).Append (" (pooled ").Append (pooled).Append (')').ToString ();
	}

	//	the right end of a row's rightmost shown piece (a hidden one's renderer has empty bounds)
	static Vector3 Last (Transform row)
	{
		Vector3 end = new Vector3 (float.MinValue, 0f, 0f);
		foreach (Renderer r in row.GetComponentsInChildren<Renderer> ())
			if (r.bounds.max.x > end.x)
				end = r.bounds.max;
		return end;
	}

	//	the screen a UI object belongs to: its nearest registered screen up the hierarchy
	static GameObject Owner (Transform t)
	{
		for (; t != null; t = t.parent)
			if (Scenes.screens.Contains (t.gameObject))
				return t.gameObject;
		return null;
	}
}
