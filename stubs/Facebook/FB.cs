// Stand-in for the Facebook SDK (Facebook.Unity): init, login of a local test user the host configures,
// Graph API reads of that user and friends, picture requests, score posts, feed share and app invites.
// Answers come one frame later, in the frame loop, as the SDK's callbacks would. Engine.Reset clears it all.
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public enum HttpMethod { GET, POST }

	public interface IResult
	{
		string Error { get; }
		bool Cancelled { get; }
		string RawResult { get; }
	}
	public interface ILoginResult : IResult { }
	public interface IGraphResult : IResult { Texture2D Texture { get; } }
	public interface IShareResult : IResult { }
	public interface IAppInviteResult : IResult { }

	class Result : ILoginResult, IGraphResult, IShareResult, IAppInviteResult
	{
		public string Error { get; set; }
		/// <summary>
		/// Cancelled has no setter, so every result reports false, while the SDK sets it when the
		/// user closes a dialog.
		/// </summary>
		public bool Cancelled { get; }
		public string RawResult { get; set; }
		public Texture2D Texture { get; set; }
	}

	public class AccessToken
	{
		public static AccessToken CurrentAccessToken { get; internal set; }
		public string UserId { get; internal set; }
		public IEnumerable<string> Permissions { get; internal set; }
	}

	public static class FB
	{
		static string userId, userName;
		static FB() => Engine.ResetHook += () =>
		{
			userId = userName = null; TestFriends = new List<(string id, string name)>();
			IsInitialized = false; AccessToken.CurrentAccessToken = null;
		};
		public static List<(string id, string name)> TestFriends = new List<(string id, string name)>(); // host-only

		// host-only: the user a login signs in
		public static void TestUser(string id, string name) { userId = id; userName = name; }

		public static bool IsInitialized { get; private set; }
		public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null;

		static void Later<T>(FacebookDelegate<T> callback, T result) where T : IResult
		{
			if (callback != null) DOVirtual.DelayedCall(0f, () => callback(result));
		}

		public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null)
		{
			IsInitialized = true;
			Debug.Log("FB: initialized");
			if (onInitComplete != null) DOVirtual.DelayedCall(0f, () => onInitComplete());
		}

		public static void ActivateApp() => Debug.Log("FB: app activated");

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback = null)
		{
			// Login succeeds at once, with no dialog and no way to cancel. Even when TestUser was
			// never called it succeeds, giving a token whose UserId is null.
			AccessToken.CurrentAccessToken = new AccessToken { UserId = userId, Permissions = permissions.ToList() };
			var r = new Result { RawResult = Facebook.MiniJSON.Json.Serialize(new Dictionary<string, object> { { "user_id", userId }, { "permissions", string.Join(",", permissions) } }) };
			Debug.Log("FB: logged in " + userName);
			Later<ILoginResult>(callback, r);
		}

		public static void LogOut()
		{
			AccessToken.CurrentAccessToken = null;
			Debug.Log("FB: logged out");
		}

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
		{
			var r = new Result();
			string[] parts = query.TrimStart('/').Split('?');
			string path = parts[0];
			var args = (parts.Length > 1 ? parts[1] : "").Split('&', StringSplitOptions.RemoveEmptyEntries)
				.Select(a => a.Split('=')).ToDictionary(a => a[0], a => a.Length > 1 ? Uri.UnescapeDataString(a[1]) : "");
			int Arg(string k) => args.TryGetValue(k, out string v) && int.TryParse(v, out int n) ? n : 0;
			if (!IsLoggedIn) r.Error = "No access token: log in first";
			else if (path == "me" && method == HttpMethod.GET)
				r.RawResult = Facebook.MiniJSON.Json.Serialize(new Dictionary<string, object> { { "id", userId }, { "name", userName } });
			else if (path == "me/friends" && method == HttpMethod.GET)
			{
				// Without a limit argument, Arg gives 0 and Take(0) returns no friends, while the
				// Graph API returns a default-sized page.
				var friends = TestFriends.Take(Arg("limit"))
					.Select(f => (object)new Dictionary<string, object> { { "id", f.id }, { "name", f.name } }).ToList();
				r.RawResult = Facebook.MiniJSON.Json.Serialize(new Dictionary<string, object> { { "data", friends } });
			}
			else if (path.EndsWith("/picture") && method == HttpMethod.GET)
			{
				// The picture is a blank texture of the requested width and height, not the user's
				// downloaded image.
				r.Texture = new Texture2D(Arg("width"), Arg("height"));
				r.RawResult = "";
			}
			else if (path == "me/scores" && method == HttpMethod.POST && formData != null && formData.ContainsKey("score"))
				r.RawResult = "{\"success\":true}";
			else r.Error = "Unsupported request: " + method + " " + query;
			Debug.Log("FB: API " + method + " " + query + (r.Error != null ? " -> " + r.Error : ""));
			Later<IGraphResult>(callback, r);
		}

		public static void FeedShare(string toId, Uri link, string linkName, string linkCaption, string linkDescription, Uri picture, string mediaSource, FacebookDelegate<IShareResult> callback = null)
		{
			Debug.Log("FB: feed share " + link + " \"" + linkName + "\" " + linkDescription + " " + picture);
			Later<IShareResult>(callback, new Result { RawResult = Facebook.MiniJSON.Json.Serialize(new Dictionary<string, object> { { "link", "" + link }, { "description", linkDescription } }) });
		}

		public static class Mobile
		{
			public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl = null, FacebookDelegate<IAppInviteResult> callback = null)
			{
				Debug.Log("FB: app invite " + appLinkUrl + " " + previewImageUrl);
				Later<IAppInviteResult>(callback, new Result { RawResult = Facebook.MiniJSON.Json.Serialize(new Dictionary<string, object> { { "app_link", "" + appLinkUrl } }) });
			}
		}
	}
}
