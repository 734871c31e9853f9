// Stand-in for the game's PHP server (basePhpUrl): the addresses the game posts to, answered from
// what it was given at start and what was posted since, kept in memory, on an HttpListener at 127.0.0.1.
// Each request is logged with its fields and the answer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace GameServer
{
	public class ServerSettings
	{
		public string CurrentVersion;
		public string UpdateText = "";
		public bool ForceUpdate;
		public string LinkToUpdate = "";
		public string[] ShareImages = new string[0];
	}

	public class Server
	{
		static readonly string[] SaveFields = { "gamecenterID", "os", "heroesID", "hostageID", "bestDistance", "coin", "distanceLast", "diamond", "playerName" };

		readonly ServerSettings settings;
		readonly HttpListener listener = new HttpListener();
		readonly object gate = new object();
		readonly Dictionary<string, Dictionary<string, string>> saves = new Dictionary<string, Dictionary<string, string>>();
		readonly Dictionary<string, Dictionary<string, string>> devices = new Dictionary<string, Dictionary<string, string>>();
		readonly Dictionary<string, long> bestDistances = new Dictionary<string, long>();

		public string BaseUrl { get; }

		public Server(ServerSettings settings)
		{
			this.settings = settings;
			var probe = new TcpListener(IPAddress.Loopback, 0); // a free port: test runs side by side each get their own
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			BaseUrl = "http://127.0.0.1:" + port;
			listener.Prefixes.Add(BaseUrl + "/");
			listener.Start();
			new Thread(Serve) { IsBackground = true, Name = "GameServer" }.Start();
		}

		// Read access for the host and tests (copies, taken under the lock).
		public Dictionary<string, string> SaveOf(string gamecenterID) { lock (gate) return saves.TryGetValue(gamecenterID, out var s) ? new Dictionary<string, string>(s) : null; }
		public long? BestDistanceOf(string fbID) { lock (gate) return bestDistances.TryGetValue(fbID, out long d) ? d : (long?)null; }
		public void ForgetSave(string gamecenterID) { lock (gate) saves.Remove(gamecenterID); } // host: a player without an online copy

		void Serve()
		{
			while (listener.IsListening)
			{
				HttpListenerContext c;
				try { c = listener.GetContext(); } catch (Exception) { return; }
				string page = c.Request.Url.AbsolutePath.Trim('/'), answer; int status = 200;
				var f = new Dictionary<string, string>();
				try { f = Fields(c.Request); lock (gate) answer = Answer(page, f); }
				catch (Exception ex) { status = 500; answer = ex.Message; }
				if (answer == null) { status = 404; answer = "not found"; }
				// the caller waits for the answer, so its log line comes in order
				UnityEngine.Debug.Log("GameServer: " + page + " " + string.Join("&", f.Select(p => p.Key + "=" + p.Value)) + " -> " + answer);
				byte[] body = Encoding.UTF8.GetBytes(answer);
				try
				{
					c.Response.StatusCode = status;
					c.Response.ContentType = "text/plain; charset=utf-8";
					c.Response.OutputStream.Write(body, 0, body.Length);
					c.Response.Close();
				}
				catch (Exception) { }
			}
		}

		string Answer(string page, Dictionary<string, string> f)
		{
			string F(string k) => f.TryGetValue(k, out string v) ? v : "";
			switch (page)
			{
				case "SaveData.php":
					saves[F("gamecenterID")] = SaveFields.ToDictionary(k => k, F);
					return "saved";
				case "GetSaveData.php":
					return saves.TryGetValue(F("gamecenterID"), out var save) ? JsonSerializer.Serialize(save) : "none";
				case "UpdateToNewVersionAndroid.php":
					return JsonSerializer.Serialize(new Dictionary<string, object> {
						{ "updateText", settings.UpdateText }, { "currentVersion", settings.CurrentVersion },
						{ "forceUpdate", settings.ForceUpdate }, { "linkToUpdate", settings.LinkToUpdate } });
				case "InsertOrModifyDeviceID.php":
					if (F("oldDeviceID") != "" && F("oldDeviceID") != F("deviceID")) devices.Remove(F("oldDeviceID"));
					devices[F("deviceID")] = new[] { "userID", "deviceID", "os" }.ToDictionary(k => k, F);
					return "saved";
				case "GetShareImages.php":
					return string.Join(",", settings.ShareImages);
				case "GetBestDistances.php":
					return string.Join(",", F("allIds").Split(',').Select(id => bestDistances.TryGetValue(id, out long d) ? d : 0));
				case "InsertOrModifyBestDistance.php":
					// kept as a whole number of metres, the way an integer column keeps it
					long best = (long)double.Parse(F("bestDistance"), System.Globalization.CultureInfo.InvariantCulture);
					if (!bestDistances.TryGetValue(F("fbID"), out long old) || best > old) bestDistances[F("fbID")] = best;
					return "saved";
			}
			return null;
		}

		static Dictionary<string, string> Fields(HttpListenerRequest r)
		{
			var f = new Dictionary<string, string>();
			void Add(string query)
			{
				foreach (string pair in query.TrimStart('?').Split('&', StringSplitOptions.RemoveEmptyEntries))
				{
					int eq = pair.IndexOf('=');
					string k = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
					f[k] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
				}
			}
			Add(r.Url.Query);
			if (r.HasEntityBody)
				using (var reader = new StreamReader(r.InputStream, Encoding.UTF8)) Add(reader.ReadToEnd());
			return f;
		}
	}
}
