/*
 * Handles the mobile online services: game-service sign-in, leaderboards, achievements and score
 * submission. It also sends the push-notification device ID to a web backend and asks that backend
 * whether a newer app version exists. UM_GameServiceManager events set connected and the player's
 * identity. A leaderboard or achievement request made while offline is kept in nextCommand and
 * replayed in OnPlayerConnected. Connect shows a connection screen and delays the real attempt by
 * half a second, while device and version requests post forms to pages under basePhpUrl.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using SimpleJSON;

public class TG_MobileManager : MonoBehaviour {

	public static TG_MobileManager instance;

	public bool connected;

	public bool asked;

	public string version = "1.0.0";

	public string appleAppID;

	public string androidURL;

	public string androidLeaderBoardID = string.Empty;
	public string iosLeaderBoardID = string.Empty;

	public string os;

	public string playerID;
	public string playerName = string.Empty;

	public string basePhpUrl;

	[HideInInspector]
	public string deviceID = string.Empty;

	[HideInInspector]
	public string oldDeviceID = string.Empty;

	public int rateCounter;

	public int rateCounterUntilShowsUp = 20;

	public bool rateCanShow = true;

	public bool rateDone;

	public bool isConnecting;

	public string nextCommand = string.Empty;

	private bool updateChecked = false;

	void Awake() {
		//make sure only one exist
		if (instance != null) {
			Destroy(instance);
		} 

		instance = this;
		// os is always "android" here and is sent with each device registration.
		os = "android";
	}
	

	void Start () {
		UM_GameServiceManager.OnPlayerConnected += OnPlayerConnected;
		UM_GameServiceManager.OnPlayerDisconnected += OnPlayerDisconnected;

		// These subscriptions are removed in OnDestroy; the push ID handler is only added by
		// RegisterDevice.
		UM_GameServiceManager.ActionScoreSubmitted += HandleActionScoreSubmitted;

	}
	
	void OnDestroy() {
		UM_GameServiceManager.OnPlayerConnected -= OnPlayerConnected;
		UM_GameServiceManager.OnPlayerDisconnected -= OnPlayerDisconnected;
		UM_GameServiceManager.ActionScoreSubmitted -= HandleActionScoreSubmitted;
		// Removing a handler that was never added does nothing, so this is harmless if
		// RegisterDevice was never called.
		UM_NotificationController.OnPushIdLoadResult -= OnPushIdLoaded;
	}

	void OnLevelWasLoaded() {
	}

	public void CheckUpdate() {
		// Runs at most once per instance; later calls return without sending a request.
		if (updateChecked) {
			return;
		}
		updateChecked = true;
		StartCoroutine(UpdateToNewVersion());

	}

	IEnumerator UpdateToNewVersion() {

		string url = string.Empty;
		
		url = instance.basePhpUrl + "/UpdateToNewVersionAndroid.php";

		WWWForm form = new WWWForm();
		form.AddField("version", version);

		WWW download = new WWW(url, form);
		yield return download;
		
		if (download.error != null){
			Debug.Log("request error: " + download.error);
		}else {
			// A reply of "none" means there is no version info; any other body is parsed as JSON.
			if (download.text != "none") {
				CheckNeedUpdate(download.text);
			}
		}
	
	}
	void CheckNeedUpdate(string text) {
		JSONNode nodeRoot = JSON.Parse(text);
		
		string updateText = nodeRoot["updateText"];
		string currentVer = nodeRoot["currentVersion"];
		bool force = nodeRoot["forceUpdate"].AsBool;
		string linkToUpdate = nodeRoot["linkToUpdate"];

		// Versions are only tested for inequality, ignoring case, so a server version older than
		// the local one also shows the update screen.
		if (currentVer.ToLower() != version.ToLower()) {
			//app need update
			TG_StaticVars.instance.updateScreen.Show(updateText, linkToUpdate, force);

		}
	}


	public void RegisterDevice() {
		SA_Singleton<GoogleCloudMessageService>.Instance.Init ();
		UM_NotificationController.OnPushIdLoadResult += OnPushIdLoaded;
		SA_Singleton<UM_NotificationController>.Instance.RetrieveDevicePushId ();
	}
	
	void OnPushIdLoaded(UM_PushRegistrationResult res) {
		if(res.IsSucceeded) {
			//Push id loaded successfully
			if (oldDeviceID != res.deviceId) {
				string url = basePhpUrl + "/InsertOrModifyDeviceID.php";
				WWWForm form = new WWWForm();
				form.AddField("userID", "0");
				form.AddField("deviceID", res.deviceId);
				form.AddField("oldDeviceID", oldDeviceID);
				form.AddField("os", os);
				WWW request = new WWW(url, form);
				StartCoroutine(SaveDeviceID(request, res.deviceId));
			}
		}
	}

	IEnumerator SaveDeviceID(WWW request, string deviceId) {
		yield return request;
		if (request.error == null) {
			oldDeviceID = deviceId;
			TG_SaveLoad.Save();
		}
	}

	public void Connect(bool forceConnect = false) {
		// asked becomes true in GoConnect, so later calls do nothing unless forceConnect is true.
		if (!asked || forceConnect) {
			isConnecting = true;
			
			TG_StaticVars.instance.checkInternetScreen.SetActive(true);
			DOVirtual.DelayedCall(0.5f, GoConnect);
		}
	}

	void GoConnect() {
		asked = true;
		if (TG_TestConnection.instance.IsConnectedToInternet()) {
			SA_Singleton<UM_GameServiceManager>.Instance.Connect();
		} else {
			Debug.Log("No Internet Connection");
		}
	}

	public void Disconnect() {
		SA_Singleton<UM_GameServiceManager>.Instance.Disconnect();
	}

	void OnPlayerConnected() {
		isConnecting = false;

		connected = true;
		playerID = SA_Singleton<UM_GameServiceManager>.Instance.Player.PlayerId;
		playerName = SA_Singleton<UM_GameServiceManager>.Instance.Player.Name;

		TG_DataFunction.instance.LoadOnline();

		// Replays the action that ShowLeaderBoard or ShowAchievements deferred while offline, then
		// clears it so it runs only once.
		if (nextCommand == "showLeaderBoard") {
			ShowLeaderBoard();
		} else if (nextCommand == "showAchievement") {
			ShowAchievements();
		}
		nextCommand = string.Empty;


		Debug.Log("name : " + playerName);
	}



	void OnPlayerDisconnected() {
		isConnecting = false;

		connected = false;
	}
	
	/// <summary>
	/// With defaultUI true it opens the service's own leaderboard for the platform's ID; with false
	/// it fades in the game's own screen. Platforms other than iPhone and Android do nothing.
	/// </summary>
	public void ShowLeaderBoard(bool defaultUI = false) {
		if (connected) {
			switch (Application.platform) {
			case RuntimePlatform.IPhonePlayer:
				if (defaultUI) {
					SA_Singleton<UM_GameServiceManager>.Instance.ShowLeaderBoardUI(iosLeaderBoardID);
				} else {
					TG_StaticVars.instance.leaderboardScreen.FadeIn();
				}
				break;
			case RuntimePlatform.Android:
				if (defaultUI) {
					SA_Singleton<UM_GameServiceManager>.Instance.ShowLeaderBoardUI(androidLeaderBoardID);
				} else {
					TG_StaticVars.instance.leaderboardScreen.FadeIn();
				}
				break;
			}
		} else {
			nextCommand = "showLeaderBoard";
			SA_Singleton<UM_GameServiceManager>.Instance.Connect();
		}
	}
	
	public void ShowAchievements() {
		if (connected) {
			SA_Singleton<UM_GameServiceManager>.Instance.ShowAchievementsUI();
		} else {
			nextCommand = "showAchievement";
			SA_Singleton<UM_GameServiceManager>.Instance.Connect();
		}
	}

	private void HandleActionScoreSubmitted (UM_LeaderboardResult res) {
	}
	
	public void SubmitScore(int score) {
		// Scores are dropped without notice while not connected and on other platforms.
		if (connected) {
			switch (Application.platform) {
			case RuntimePlatform.IPhonePlayer:
				//Submit score to your iOS leaderboard
				SA_Singleton<UM_GameServiceManager>.Instance.SubmitScore(iosLeaderBoardID, score);
				break;
			case RuntimePlatform.Android:
				//Submit score to your Android leaderboard
				SA_Singleton<UM_GameServiceManager>.Instance.SubmitScore(androidLeaderBoardID, score);
				break;
			}
		}
	}
}
