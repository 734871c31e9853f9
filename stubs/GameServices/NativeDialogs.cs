// Stand-in for the Android native plug-in's dialog and store page (MobileNativeDialog, MNAndroidNative):
// a dialog logs its question and waits for the host to answer it.
using System;
using UnityEngine;

public enum MNDialogResult { YES, NO }

public class MobileNativeDialog
{
	public static MobileNativeDialog Open { get; private set; } // host-only: the unanswered dialog
	static MobileNativeDialog() => Engine.ResetHook += () => Open = null;
	public string Title { get; }
	public string Message { get; }
	public event Action<MNDialogResult> OnComplete;

	public MobileNativeDialog(string title, string message, string yes, string no)
	{
		Title = title; Message = message;
		Open = this;
		Debug.Log("Dialog: " + title + " - " + message + " [" + yes + " / " + no + "]");
	}

	// host-only: answers the open dialog; false when none is open
	public static bool Answer(MNDialogResult result)
	{
		MobileNativeDialog d = Open;
		if (d == null) return false;
		Open = null;
		Debug.Log("Dialog: " + d.Title + " -> " + result);
		d.OnComplete?.Invoke(result);
		return true;
	}
}

public static class MNAndroidNative
{
	public static void RedirectStoreRatingPage(string url) => Application.OpenURL(url);
}
