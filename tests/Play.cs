// The game as `dotnet run --project example` starts it (Host.Boot, the start's own scenes), in a fresh
// data folder, driven by the start's commands; the log keeps every Debug.Log line and screen change.
using System;
using System.Collections.Generic;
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

	//	a new process on the same data folder
	public void Boot (Action configure = null, string serverVersion = "1.0.0")
	{
		Engine.LogSink = Log.Add;
		Host.Boot (Data, 1, serverVersion, configure);
	}

	//	command lines, one a line; returns what they printed
	public string Do (string commands) =>
		string.Join ("\n", commands.Split ('\n').Select (Host.Command));

	public bool Logged (string line) => Log.Contains (line);

	//	the settings' tutorial button, as a player who knows the game turns it off
	public void TutorialOff () => Do ("click HiderButton\nwait 1\nclick SettingButton\nclick TutorialOnButton\nclick SettingsBackButton\nwait 0.5");

	public void Dispose ()
	{
		Engine.LogSink = Console.WriteLine;
		try { Directory.Delete (Data, true); } catch (IOException) { }
	}
}
