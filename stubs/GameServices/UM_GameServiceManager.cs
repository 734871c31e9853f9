// Stand-in for the Ultimate Mobile game services (UM_GameServiceManager and its types): signs in the local
// player the host configures and keeps the scores it is given, ranked for the leaderboard calls.
// Answers come one frame later, in the frame loop, as the service's callbacks would. Engine.Reset clears it all
// (listeners, the configured player, scores seeded or submitted).
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

public enum UM_TimeSpan { ALL_TIME }
public enum UM_CollectionType { GLOBAL, FRIENDS }

public class UM_PlayerTemplate
{
	public string PlayerId { get; }
	public string Name { get; }
	public Texture2D BigPhoto { get; private set; }
	public event Action<Texture2D> BigPhotoLoaded;

	internal UM_PlayerTemplate(string id, string name) { PlayerId = id; Name = name; }

	public void LoadBigPhoto() => DOVirtual.DelayedCall(0f, () =>
	{
		// The photo here is a blank 100 by 100 texture, made once and handed out again on later
		// calls, where the service loads the player's picture.
		if (BigPhoto == null) BigPhoto = new Texture2D(100, 100);
		BigPhotoLoaded?.Invoke(BigPhoto);
	});

	public void ResetDelegate() => BigPhotoLoaded = null;
}

public class UM_Score
{
	public int Rank { get; }        // 1 = best; -1: no score
	public long LongScore { get; }
	public UM_PlayerTemplate Player { get; }
	internal UM_Score(int rank, long score, UM_PlayerTemplate player) { Rank = rank; LongScore = score; Player = player; }
}

public class UM_Leaderboard
{
	readonly Dictionary<UM_CollectionType, List<UM_Score>> loaded = new Dictionary<UM_CollectionType, List<UM_Score>>();
	readonly Dictionary<UM_CollectionType, UM_Score> mine = new Dictionary<UM_CollectionType, UM_Score>();

	internal UM_Leaderboard(string id, UM_PlayerTemplate me)
	{
		foreach (UM_CollectionType c in new[] { UM_CollectionType.GLOBAL, UM_CollectionType.FRIENDS })
			mine[c] = UM_GameServiceManager.Ranked(id, c, me.PlayerId).FirstOrDefault(s => s.Player.PlayerId == me.PlayerId) ?? new UM_Score(-1, 0, me);
	}

	internal void Loaded(UM_CollectionType c, List<UM_Score> scores) => loaded[c] = scores;

	public List<UM_Score> GetScoresList(UM_TimeSpan timeSpan, UM_CollectionType collection) =>
		loaded.TryGetValue(collection, out var s) ? new List<UM_Score>(s) : new List<UM_Score>();

	public UM_Score GetCurrentPlayerScore(UM_TimeSpan timeSpan, UM_CollectionType collection) => mine[collection];
}

public class UM_LeaderboardResult
{
	public bool IsSucceeded => Error == null;
	public bool IsFailed => Error != null;
	public string Error { get; }
	public UM_Leaderboard Leaderboard { get; }
	internal UM_LeaderboardResult(UM_Leaderboard leaderboard, string error) { Leaderboard = leaderboard; Error = error; }
}

public class UM_GameServiceManager : SA_Singleton<UM_GameServiceManager>
{
	public static event Action OnPlayerConnected, OnPlayerDisconnected;
	public static event Action<UM_LeaderboardResult> ActionScoreSubmitted, ActionScoresListLoaded;

	static string localId, localName;
	static List<string> friendIds = new List<string>();
	static readonly Dictionary<string, UM_PlayerTemplate> players = new Dictionary<string, UM_PlayerTemplate>();
	static readonly Dictionary<string, Dictionary<string, long>> boards = new Dictionary<string, Dictionary<string, long>>();

	static UM_GameServiceManager() => Engine.ResetHook += () =>
	{
		OnPlayerConnected = OnPlayerDisconnected = null; ActionScoreSubmitted = ActionScoresListLoaded = null;
		localId = localName = null; friendIds = new List<string>(); players.Clear(); boards.Clear();
	};

	// host-only: the local player Connect signs in and the ids of his friends
	public static void TestPlayer(string id, string name, params string[] friends)
	{
		localId = id; localName = name; friendIds = friends.ToList();
		players[id] = new UM_PlayerTemplate(id, name);
	}

	// host-only: another player's best score on a leaderboard
	public static void SeedScore(string leaderboardId, string playerId, string name, long score)
	{
		players[playerId] = new UM_PlayerTemplate(playerId, name);
		Board(leaderboardId)[playerId] = score;
	}

	public UM_PlayerTemplate Player { get; private set; }

	static Dictionary<string, long> Board(string id) => boards.TryGetValue(id, out var b) ? b : boards[id] = new Dictionary<string, long>();

	static void Later(Action raise) => DOVirtual.DelayedCall(0f, () => raise());

	internal static List<UM_Score> Ranked(string leaderboardId, UM_CollectionType c, string me)
	{
		var rows = Board(leaderboardId).Where(p => c == UM_CollectionType.GLOBAL || p.Key == me || friendIds.Contains(p.Key)).ToList();
		return rows.OrderByDescending(p => p.Value).ThenBy(p => p.Key, StringComparer.Ordinal)
			.Select(p => new UM_Score(1 + rows.Count(q => q.Value > p.Value), p.Value, players[p.Key])).ToList();
	}

	/// <summary>
	/// Connect signs in the TestPlayer at once, with no platform sign-in; before TestPlayer is
	/// called, localId is null and the lookup throws ArgumentNullException.
	/// </summary>
	public void Connect()
	{
		Player = players[localId];
		Debug.Log("Game services: signed in " + localName);
		Later(() => OnPlayerConnected?.Invoke());
	}

	public void Disconnect()
	{
		Player = null;
		Debug.Log("Game services: signed out");
		Later(() => OnPlayerDisconnected?.Invoke());
	}

	public void SubmitScore(string leaderboardId, long score)
	{
		UM_LeaderboardResult r;
		if (Player == null) r = new UM_LeaderboardResult(null, "Not signed in");
		else
		{
			var board = Board(leaderboardId);
			if (!board.TryGetValue(Player.PlayerId, out long best) || score > best) board[Player.PlayerId] = score;
			r = new UM_LeaderboardResult(new UM_Leaderboard(leaderboardId, Player), null);
		}
		Debug.Log("Game services: score " + score + " to " + leaderboardId + (r.IsFailed ? " failed: " + r.Error : ""));
		Later(() => ActionScoreSubmitted?.Invoke(r));
	}

	/// <summary>
	/// The time span is ignored here, so every score counts for all time; the service ranks only
	/// the span asked for.
	/// </summary>
	public void LoadTopScores(string leaderboardId, int maxResults, UM_TimeSpan timeSpan, UM_CollectionType collection) =>
		Load(leaderboardId, maxResults, collection, false);

	public void LoadPlayerCenteredScores(string leaderboardId, int maxResults, UM_TimeSpan timeSpan, UM_CollectionType collection) =>
		Load(leaderboardId, maxResults, collection, true);

	void Load(string leaderboardId, int max, UM_CollectionType collection, bool centered)
	{
		UM_LeaderboardResult r;
		if (Player == null) r = new UM_LeaderboardResult(null, "Not signed in");
		else
		{
			List<UM_Score> all = Ranked(leaderboardId, collection, Player.PlayerId);
			int me = all.FindIndex(s => s.Player.PlayerId == Player.PlayerId), start = 0;
			if (centered && me >= 0) start = Math.Max(0, Math.Min(me - (max - 1) / 2, all.Count - max));
			var board = new UM_Leaderboard(leaderboardId, Player);
			board.Loaded(collection, all.Skip(start).Take(max).ToList());
			r = new UM_LeaderboardResult(board, null);
		}
		Later(() => ActionScoresListLoaded?.Invoke(r));
	}

	/// <summary>
	/// Both UI calls only log here; the service opens its native leaderboard and achievement
	/// screens.
	/// </summary>
	public void ShowLeaderBoardUI(string leaderboardId) => Debug.Log("Game services: opens the leaderboard " + leaderboardId);
	public void ShowAchievementsUI() => Debug.Log("Game services: opens the achievements");
}
