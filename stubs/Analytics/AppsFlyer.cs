// Stand-in for the AppsFlyer plug-in: each call is recorded in Hits and logged; Engine.Reset clears them.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class AppsFlyer
{
	public static readonly List<string> Hits = new List<string>(); // host/tests read
	static AppsFlyer() => Engine.ResetHook += Hits.Clear;

	public static void setAppsFlyerKey(string key) => Record("key " + key);
	public static void setAppID(string appID) => Record("app id " + appID);
	public static void createValidateInAppListener(string objectName, string callbackMethod, string callbackFailedMethod) =>
		Record("validate in-app listener " + objectName + "." + callbackMethod + " / " + callbackFailedMethod);
	public static void loadConversionData(string objectName, string callbackMethod, string callbackFailedMethod) =>
		Record("conversion data listener " + objectName + "." + callbackMethod + " / " + callbackFailedMethod);
	public static void trackAppLaunch() => Record("app launch");
	public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues) =>
		Record("event " + eventName + " {" + string.Join(", ", eventValues.Select(p => p.Key + "=" + p.Value)) + "}");

	/// <summary>
	/// Nothing leaves the game here, unlike the AppsFlyer plug-in, which reports each call to its
	/// service; calls are only kept in Hits and logged.
	/// </summary>
	static void Record(string hit)
	{
		Hits.Add(hit);
		Debug.Log("AppsFlyer: " + hit);
	}
}
