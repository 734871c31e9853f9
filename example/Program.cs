// The start: `dotnet run --project example [-- --data DIR] [--server-version V] [--force-update] [--push-id ID]
// [--seed N]`, then one command a line on standard input (see Host.Commands). Debug.Log lines print as they come.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static int Main (string[] args)
	{
		string data = Environment.GetEnvironmentVariable ("TG_DATA"), version = "1.0.0";
		int seed = 1;
		string pushId = null;
		bool force = false;
		for (int i = 0; i < args.Length; i++)
		{
			string value = i + 1 < args.Length ? args [i + 1] : null;
			if (args [i] == "--data" && value != null)
				data = value;
			else if (args [i] == "--server-version" && value != null)
				version = value;
			else if (args [i] == "--seed" && int.TryParse (value, out seed))
			{
			}
			else if (args [i] == "--push-id" && value != null)
				pushId = value;
			else if (args [i] == "--force-update")
			{
				force = true;
				continue;
			}
			else
			{
				Console.Error.WriteLine ("usage: Example [--data DIR] [--server-version V] [--force-update] [--push-id ID] [--seed N]   (data also from TG_DATA, else ~/.tg-runner)");
				return 2;
			}
			i++;
		}
		if (string.IsNullOrEmpty (data))
			data = Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.UserProfile), ".tg-runner");

		Host.Boot (data, seed, version, () => {
			Host.Settings.ForceUpdate = force;	//	the game server's update is forced
			UM_NotificationController.DeviceId = pushId ?? UM_NotificationController.DeviceId;	//	the device's push id
		});
		Console.WriteLine ("Tap Runner: data in " + data + ", game server at " + Host.Server.BaseUrl + ". Commands: " + Host.Commands);

		bool echo = Console.IsInputRedirected;
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine ()) != null)
		{
			if (echo)
				Console.WriteLine ("> " + line);
			string output = Host.Command (line);
			if (output.Length > 0)
				Console.WriteLine (output);
			if (line.Trim ().Equals ("quit", StringComparison.OrdinalIgnoreCase))
				break;
		}
		if (Engine.QuitRequested)
			Console.WriteLine ("the game quit (Application.Quit)");
		return 0;
	}
}
