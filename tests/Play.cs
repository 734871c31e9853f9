// The game as `dotnet run --project example` starts it (Host.Boot, the start's own scenes), in a fresh
// data folder, driven by the start's commands; the log keeps every Debug.Log line and screen change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public sealed class Play : IDisposable
{
	public readonly string Data;
	public readonly List<string> Log = new List<string> ();

	public Play (Action configure = null, string serverVersion = "1.0.0", string data = null)
	{
		Data = data ?? Path.Combine (Path.GetTempPath (), "tg-test-" + Guid.NewGuid ().ToString ("N"));
		Boot (configure, serverVersion);
	}

	//	a new process on the same data folder, on a device in English (the game starts in the device's
	//	language) with the invariant number format, whatever the machine's
	public void Boot (Action configure = null, string serverVersion = "1.0.0")
	{
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		CultureInfo.CurrentUICulture = CultureInfo.GetCultureInfo ("en");
		Engine.LogSink = Log.Add;
		Host.Boot (Data, 1, serverVersion, configure);
	}

	//	command lines, one a line; returns what they printed
	public string Do (string commands) =>
		string.Join ("\n", commands.Split ('\n').Select (Host.Command));

	public bool Logged (string line) => Log.Contains (line);

	//	the settings' tutorial button, as a player who knows the game turns it off
	public void TutorialOff () => Do ("click HiderButton\nwait 1\nclick SettingButton\nclick TutorialOnButton\nclick SettingsBackButton\nwait 0.5");

	public static readonly string[] Panels = { "MotorPowerUp", "DronePowerUp", "PlanePowerUp", "HorseyPowerUp", "ShootDronePowerUp", "UfoPowerUp", "ExtraLife", "NewHeroJoins" };

	static TG_CharacterController Hero => TG_PlayerManager.instance.mainCharControl;

	//	one frame of a careful player: a panel's button when time stands still, a jump at a roof's end
	//	(a double jump short of the next roof), a punch at what is ahead
	public void Step (bool punch = true)
	{
		if (Time.timeScale < 0.01f)
		{
			string open = Panels.FirstOrDefault (p => GameObject.Find (p) != null);
			Do ("click " + (open == "NewHeroJoins" ? "NewHeroButton" : open + "Button"));
			return;
		}
		Vector3 p = Hero.transform.position;
		Rigidbody rb = Hero.GetComponent<Rigidbody> ();
		var roofs = TG_StaticVars.instance.GroundParent.GetComponentsInChildren<TG_Building> ();
		TG_Building cur = roofs.FirstOrDefault (b => b.posStart.x - 0.6f <= p.x && p.x <= b.posEnd.x + 0.6f);
		TG_Building next = roofs.Where (b => b.posStart.x > p.x + 0.6f).OrderBy (b => b.posStart.x).FirstOrDefault ();
		bool grounded = Mathf.Abs (rb.velocity.y) < 0.1f;
		string tap = null;
		if (next != null && grounded && cur != null && cur.posEnd.x - p.x < 1.2f + (next.posStart.y - cur.posEnd.y) * 0.3f)
			tap = "TapJump";
		else if (next != null && !grounded && rb.velocity.y < 2f && (cur == null || cur.posEnd.x - p.x < 1.5f) && p.y - 0.8f < next.posStart.y + 1f && Hero.jumpCounter < Hero.jumpMaxNum)
			tap = "TapJump";
		else if (punch && Physics.OverlapBox (p + new Vector3 (2.5f, 0f, 0f), new Vector3 (2.5f, 1.2f, 5f), Quaternion.identity, Hero.hitMask).Any (c => c.tag != "Untagged"))
			tap = "TapAttack";
		if (tap != null)
			Do ("click " + tap);
		else
			Host.Step ();
	}

	//	the careful player for some seconds, or until a condition holds
	public void Drive (float seconds, Func<bool> until = null, bool punch = true)
	{
		for (int f = 0; f < seconds * 60f && !Hero.dead && (until == null || !until ()); f++)
			Step (punch);
	}

	public void Dispose ()
	{
		Engine.LogSink = Console.WriteLine;
		try { Directory.Delete (Data, true); } catch (IOException) { }
	}
}
