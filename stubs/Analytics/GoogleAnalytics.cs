// Stand-in for the Google Analytics plug-in: each hit is recorded in Hits and logged; Engine.Reset clears them.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalytics
{
	public static GoogleAnalytics Client { get; private set; }
	public static readonly List<string> Hits = new List<string>(); // host/tests read
	static GoogleAnalytics() => Engine.ResetHook += () => { Client = null; Hits.Clear(); };

	public static void StartTracking()
	{
		if (Client == null) Client = new GoogleAnalytics();
		Record("start tracking");
	}

	public void SendEventHit(string category, string action, string label, long value, bool nonInteraction) =>
		Record("event " + category + " / " + action + " / " + label + " / " + value + (nonInteraction ? " (non-interaction)" : ""));

	public void SendTransactionHit(string id, string affiliation, string currencyCode, double revenue, double shipping, double tax) =>
		Record("transaction " + id + " / " + affiliation + " / " + revenue + " " + currencyCode + " / shipping " + shipping + " / tax " + tax);

	public void SendScreenHit(string screenName) => Record("screen " + screenName);

	/// <summary>
	/// Hits go only into this list and the log, unlike the plug-in, which sends them to Google
	/// Analytics.
	/// </summary>
	static void Record(string hit)
	{
		Hits.Add(hit);
		Debug.Log("GoogleAnalytics: " + hit);
	}
}
