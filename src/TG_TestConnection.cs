/*
 * Synchronously requests testUrl with a 5-second timeout and reports whether it answered HTTP 200;
 * the newest instance replaces any earlier one.
 */
using UnityEngine;
using System.Net;
using DG.Tweening;

public class TG_TestConnection : MonoBehaviour {

	public static TG_TestConnection instance;

	public string testUrl = "http://google.com";

	private void Awake() {

		if (instance != null) {
			// Destroys the older component, not its GameObject, before taking over.
			Destroy (instance);
		}

		instance = this;
	}

	public bool IsConnectedToInternet()
	{
		return CheckConnection (testUrl);
	}

	public bool CheckConnection(string URL)
	{
		try
		{
			HttpWebRequest webRequest =
				(HttpWebRequest)WebRequest.Create(URL);
			webRequest.Timeout = 5000;
			webRequest .Credentials = CredentialCache.DefaultNetworkCredentials;
			// Blocks the caller until a reply or timeout; every outcome, including any exception,
			// hides checkInternetScreen.
			using (HttpWebResponse response =
				(HttpWebResponse)webRequest.GetResponse()) {
				if (response.StatusCode == HttpStatusCode.OK) {
					TG_StaticVars.instance.checkInternetScreen.SetActive (false);
					return true;
				} else {
					TG_StaticVars.instance.checkInternetScreen.SetActive (false);
					return false;
				}
			}
		}
		catch
		{
			TG_StaticVars.instance.checkInternetScreen.SetActive (false);
			return false;
		}
	}

}
