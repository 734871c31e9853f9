// Stand-in for the Unity Ads service (UnityEngine.Advertisements): reports whether an ad is ready and,
// after showing one, how it ended (as the host set it). It only reports; rewards are the game's.
using System;
using DG.Tweening;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool Ready = true;                       // host-only: false = no ad ready
		public static ShowResult Outcome = ShowResult.Finished; // host-only: how a shown ad ends
		static Advertisement() => Engine.ResetHook += () => { Ready = true; Outcome = ShowResult.Finished; };

		public static bool IsReady(string placementId) => Ready;

		public static void Show(string placementId, ShowOptions showOptions)
		{
			ShowResult result = Ready ? Outcome : ShowResult.Failed;
			Debug.Log("Advertisement: showing " + placementId);
			Action<ShowResult> callback = showOptions?.resultCallback;
			DOVirtual.DelayedCall(0f, () => { Debug.Log("Advertisement: " + placementId + " " + result); callback?.Invoke(result); });
		}
	}
}
