/*
 * Wraps the Facebook SDK as a scene singleton that initializes on Awake, logs in with read
 * permissions and loads the player's profile and up to maxFriends friends, giving each an FBData
 * and a hidden TG_Papan board. Control runs login → FBGetMyData → MyDataCallback →
 * FBGetFriendsData → DatasCallback. That last step starts two coroutines against the game's PHP
 * server: one reads best distances for the comma-joined allIds, the other uploads the player's own
 * best. When distances arrive, myData is appended to friendDatas, the list is sorted by score, and
 * doneLoadingData is raised for the leaderboard to poll.
 */
using UnityEngine;
using System.Collections;
using Facebook.Unity;
using Facebook.MiniJSON;
using System;
using System.Collections.Generic;

public class TG_FacebookController : MonoBehaviour {

	/// <summary>
	/// Set by the first Awake; a later copy destroys its own GameObject.
	/// </summary>
	public static TG_FacebookController instance;

	public bool hasLoginFB;
	/// <summary>
	/// Cleared when a friends response starts processing and set true only after distances are
	/// merged and the list sorted; TG_FacebookLeaderboard polls it every frame.
	/// </summary>
	public bool doneLoadingData;

	[Header("Game URL")]
	public string googlePlayUrl;
	public string itunesUrl;
	/// <summary>
	/// Filled by splitting a comma-separated server reply; invite and share each pick one entry at
	/// random, so it must hold at least one URL before those calls.
	/// </summary>
	public string[] featureImagesUrl;

	[SerializeField]
	[Header("Share Details")]
	private bool bonusShareGiven;
	[SerializeField]
	private string title;
	[SerializeField]
	private string caption;
	[SerializeField]
	private string description;

	[Header("Friend's Datas")]
	public int maxFriends;
	/// <summary>
	/// Rebuilt on every friends request; after distances load it also holds myData, sorted by
	/// descending score.
	/// </summary>
	public List<FBData> friendDatas;
	public FBData myData;
	public Sprite defaultPhoto;

	private List<object> friendList;
	private Dictionary<string, string> myDataDict;
	private string resultDistance = "";
	/// <summary>
	/// Comma-joined Facebook ids, the player's own first and then friends in response order, e.g.
	/// "me,f1,f2"; the server's distance reply is read back in this same order.
	/// </summary>
	public string allIds = "";

	void Awake() {
		if (instance == null) {
			instance = this;
		} else if (instance != this) {
			Destroy (gameObject);
		}

		FBInit ();
	}

	/// <summary>
	/// Share images are fetched here only when a session already exists at start.
	/// </summary>
	void Start() {
		gameObject.SetActive (true);
		if (instance.GetLoginStatus ()) {
			StartCoroutine (GetShareImages ());
		}
	}

	/// <summary>
	/// The posted field only makes the request a POST form; the reply text is split on commas into
	/// image URLs.
	/// </summary>
	private IEnumerator GetShareImages() {
		string url = TG_MobileManager.instance.basePhpUrl + "/GetShareImages.php";
		WWWForm form = new WWWForm ();
		form.AddField ("nothing", 1);
		WWW download = new WWW (url, form);
		yield return download;
		if (download.error != null) {
			Debug.Log ("request error: " + download.error);
		} else {
			featureImagesUrl = download.text.Split (',');
		}
	}

	public void LoginFB() {
		bool isLoggedIn = GetLoginStatus ();
		if (isLoggedIn) {
			FBGetMyData ();
			Debug.Log ("called from static vars, is login, get mydata");
		} else {
			FBLogin ();
			Debug.Log ("called from static vars, is not login, login then get mydata");
		}
		bonusShareGiven = false;
	}

	public bool GetLoginStatus() {
		return FB.IsLoggedIn;
	}

	public void FBInit() {
		if (!FB.IsInitialized) {
			FB.Init (InitCallBack, OnHideUnity);
		} else {
			Debug.Log ("Facebook already initialized");
		}
	}

	private void InitCallBack() {
		if (FB.IsInitialized) {
			FB.ActivateApp ();
		} else {
			Debug.LogError ("Failed to Init Facebook SDK");
		}
	}

	/// <summary>
	/// The SDK calls this when its UI covers or uncovers the game; time is frozen while hidden and
	/// set back to normal speed after.
	/// </summary>
	private void OnHideUnity(bool isGameShown) {
		if (!isGameShown) {
			Time.timeScale = 0;
		} else {
			Time.timeScale = 1;
		}
	}

	public void FBLogin() {
		var perms = new List<string>(){"public_profile", "email", "user_friends"};
		FB.LogInWithReadPermissions (perms, AuthCallBack);
	}

	private void AuthCallBack(ILoginResult result) {
		if (FB.IsLoggedIn) {
			AccessToken token = AccessToken.CurrentAccessToken;
			Debug.Log (token.UserId);
			foreach (string perm in token.Permissions) {
				Debug.Log (perm);
			}
			FBGetMyData ();
		} else {
			Debug.Log ("User Canceled Login");
		}
	}

	public void FBLogout() {
		FB.LogOut ();
	}

	public void FBInvite() {
		// Range with int arguments excludes the maximum, so index is always a valid position in
		// featureImagesUrl.
		int index = UnityEngine.Random.Range (0, featureImagesUrl.Length);
		FB.Mobile.AppInvite (new Uri (googlePlayUrl), new Uri (featureImagesUrl [index]), InviteCallBack);
	}

	private void InviteCallBack(IResult result) {
		if (result.Cancelled) {
			Debug.Log ("Invite Canceled");
		} else if (!String.IsNullOrEmpty (result.Error)) {
			Debug.Log ("Invite Error");
		} else if (!String.IsNullOrEmpty (result.RawResult)) {
			Debug.Log ("Invite Succes");
		}
	}

	public void FBShare() {
		// The best distance is truncated to an int, so 123.8 shows as 123m.
		description = "Can you beat my best distance : " + (int)TG_Statistic.instance.distanceBest + "m? Play it now!";
		int index = UnityEngine.Random.Range (0, featureImagesUrl.Length);
		bonusShareGiven = false;
		FB.FeedShare ("", new Uri (googlePlayUrl), title, caption, description, new Uri (featureImagesUrl [index]), "", ShareCallBack);
	}

	private void ShareCallBack(IResult result) {
		if (result.Cancelled) {
			Debug.Log ("Share Canceled");
		} else if (!String.IsNullOrEmpty (result.Error)) {
			Debug.Log ("Share Error");
		} else if (!String.IsNullOrEmpty (result.RawResult)) {
			// Delays the bonus by 0.25 s through Invoke, which runs on scaled game time.
			Invoke ("GiveBonus", 0.25f);
		}
	}

	private void GiveBonus() {
		if (!bonusShareGiven && TG_StaticVars.instance != null) {
			TG_StaticVars.instance.shareBonusScreen.Show ();
			bonusShareGiven = true;
		}
	}

	public bool GetBonusStatus() {
		return bonusShareGiven;
	}

	public void FBGetMyData() {
		FB.API ("/me", HttpMethod.GET, MyDataCallback);
	}

	public void FBGetFriendsData() {
		friendDatas = new List<FBData> ();
		string query = "/me/friends?limit=" + maxFriends;
		FB.API (query, HttpMethod.GET, DatasCallback);
	}

	private void MyDataCallback(IGraphResult result) {
		// Reset first so allIds restarts with the player's own id on every profile fetch.
		allIds = "";
		if (result.Error != null) {
			Debug.Log ("error");
			Debug.Log (result.Error);
			return;
		}
		// Expects name and id keys; a missing key makes the dictionary indexer throw.
		myDataDict = Util.DeserializeJSONMe (result.RawResult);
		FBData fbData = new FBData ();
		fbData.name = myDataDict ["name"];
		fbData.id = myDataDict ["id"];
		fbData.photo = defaultPhoto;
		// The picture arrives later; the lambda captures fbData, so once script is set below, the
		// loaded sprite goes straight onto the board image.
		FB.API (Util.GetPictureURL (myDataDict ["id"], 100, 100, null), HttpMethod.GET, pictureResult => {
			if (pictureResult.Error != null) {
				Debug.Log (pictureResult.Error);
			} else {
				// Takes a 100x100 region of the texture with the pivot at the bottom-left corner.
				fbData.photo = Sprite.Create (pictureResult.Texture, new Rect (0, 0, 100, 100), Vector2.zero);
				if (fbData.script != null) {
					fbData.script.image.sprite = fbData.photo;
				}
			}
		});
		myData = fbData;
		if (TG_StaticVars.instance != null) {
			// The player's own board is created hidden and kept as papanSendiri, not added to
			// papans.
			GameObject papanGO = TG_StaticVars.instance.CreatePapan ();
			TG_Papan papan = papanGO.GetComponent<TG_Papan> ();
			papan.playerName.text = fbData.name;
			papan.realDistance = 0;
			papan.distance.text = papan.realDistance + "m";
			papan.image.sprite = fbData.photo;
			TG_StaticVars.instance.papanSendiri = papan;
			fbData.script = papan;
			papanGO.SetActive (false);
		}
		// Puts the player's id first so it lines up with index 0 of the distance reply.
		allIds = "" + fbData.id;
		// Friends are requested only after the profile succeeds, because allIds and myData must be
		// set first.
		FBGetFriendsData ();
	}

	private void DatasCallback(IGraphResult result) {
		// Stays false until GetFriendsBestDistance finishes, and remains false on an error here.
		doneLoadingData = false;
		if (result.Error != null) {
			Debug.Log (result.Error);
			return;
		}
		friendDatas.Clear ();
		friendList = Util.DeserializeJSONMyFriends (result.RawResult);
		for (int i = 0; i < friendList.Count; i++) {
			Dictionary<string, object> friend = (Dictionary<string, object>)friendList [i];
			FBData fbData = new FBData ();
			fbData.name = friend ["name"].ToString ();
			fbData.id = friend ["id"].ToString ();
			fbData.photo = defaultPhoto;
			allIds = allIds + "," + fbData.id;
			// Each iteration creates its own fbData, so every picture callback updates only its
			// own entry and board.
			FB.API (Util.GetPictureURL (friend ["id"].ToString (), 100, 100, null), HttpMethod.GET, pictureResult => {
				if (pictureResult.Error != null) {
					Debug.Log (pictureResult.Error);
				} else {
					fbData.photo = Sprite.Create (pictureResult.Texture, new Rect (0, 0, 100, 100), Vector2.zero);
					if (fbData.script != null) {
						fbData.script.image.sprite = fbData.photo;
					}
				}
			});
			friendDatas.Add (fbData);
			if (TG_StaticVars.instance != null) {
				GameObject papanGO = TG_StaticVars.instance.CreatePapan ();
				TG_Papan papan = papanGO.GetComponent<TG_Papan> ();
				papan.playerName.text = fbData.name;
				papan.image.sprite = fbData.photo;
				papan.realDistance = 0;
				papan.distance.text = papan.realDistance + "m";
				fbData.script = papan;
				papanGO.SetActive (false);
				// Friend boards go into papans, unlike the player's own board.
				TG_StaticVars.instance.papans.Add (papan);
			}
		}
		// Both coroutines start in the same frame and don't wait on each other.
		StartGettingFriendBestDistance ();
		StartSendingMyBestDistance ();
	}

	public void StartGettingFriendBestDistance() {
		StartCoroutine (GetFriendsBestDistance ());
	}

	public void StartSendingMyBestDistance() {
		// Unity won't start a coroutine on an inactive object, so the upload is skipped then.
		if (gameObject.activeSelf) {
			StartCoroutine (SendBestDistanceToServer ());
		}
	}

	private IEnumerator GetFriendsBestDistance() {
		string url = TG_MobileManager.instance.basePhpUrl + "/GetBestDistances.php";
		WWWForm form = new WWWForm ();
		form.AddField ("allIds", allIds);
		WWW download = new WWW (url, form);
		yield return download;
		if (download.error != null) {
			doneLoadingData = false;
			Debug.Log ("request error: " + download.error);
			yield break;
		} else {
			// Index 0 goes to the player and index i to friendDatas[i-1]; for reply "120,85.5"
			// with one friend, the player gets 120 and the friend 85.5. Each value is also stored
			// as the score string used for sorting.
			string[] bestDistances = download.text.Split (',');
			int size = bestDistances.Length;
			for (int i = 0; i < size; i++) {
				if (i == 0) {
					myData.script.realDistance = float.Parse (bestDistances [i]);
					myData.script.distance.text = "" + myData.script.realDistance + "m";
					myData.score = "" + myData.script.realDistance;
				} else {
					friendDatas [i - 1].script.realDistance = float.Parse (bestDistances [i]);
					friendDatas [i - 1].script.distance.text = "" + friendDatas [i - 1].script.realDistance + "m";
					friendDatas [i - 1].score = "" + friendDatas [i - 1].script.realDistance;
				}
			}
		}
		// Waits one frame before appending myData and sorting.
		yield return null;
		// The player joins the friend list here so the leaderboard ranks them among friends.
		friendDatas.Add (myData);
		IComparer<FBData> fbComparer = new FBDataSorter ();
		friendDatas.Sort (fbComparer);
		doneLoadingData = true;
	}

	/// <summary>
	/// Sorts the given list in place with FBDataSorter; the leaderboard calls this before drawing
	/// rows.
	/// </summary>
	public void SortFbData(List<FBData> list) {
		IComparer<FBData> fbComparer = new FBDataSorter ();
		list.Sort (fbComparer);
	}

	private IEnumerator SendBestDistanceToServer() {
		// Keeps the player's board in step with the local best even when not logged in.
		if (myData != null && myData.script != null) {
			myData.script.realDistance = TG_Statistic.instance.distanceBest;
		}
		if (instance.GetLoginStatus ()) {
			string url = TG_MobileManager.instance.basePhpUrl + "/InsertOrModifyBestDistance.php";
			WWWForm form = new WWWForm ();
			form.AddField ("fbID", instance.myData.id);
			form.AddField ("os", "android");
			form.AddField ("bestDistance", "" + TG_Statistic.instance.distanceBest);
			if (myData.script != null) {
				myData.script.realDistance = TG_Statistic.instance.distanceBest;
			}
			WWW download = new WWW (url, form);
			yield return download;
		}
	}

	public void FBPostScore(int score) {
		string scoreText = score.ToString ();
		Dictionary<string, string> scoreData = new Dictionary<string, string> ();
		scoreData ["score"] = scoreText;
		// Posts to the Graph scores edge; the result is only logged.
		FB.API ("me/scores", HttpMethod.POST, result => {
			Debug.Log ("Score submit result : " + result.RawResult);
		}, scoreData);
	}

	/// <summary>
	/// Orders by descending numeric score: for x=50 and y=80, 80.CompareTo(50) is 1, so y sorts
	/// first. If either score is null the pair compares equal, so entries without a loaded distance
	/// keep no defined place.
	/// </summary>
	public class FBDataSorter : IComparer<FBData> {
		public int Compare(FBData x, FBData y) {
			if (y.score != null && x.score != null) {
				float xScore = float.Parse (x.score);
				float yScore = float.Parse (y.score);
				return yScore.CompareTo (xScore);
			}
			return 0;
		}
	}

	[System.Serializable]
	public class FBData {
		public string name;
		public string score;
		public string id;
		public Sprite photo;
		/// <summary>
		/// Board made for this entry; stays null when TG_StaticVars is absent, and the picture
		/// callbacks reach the board image through it.
		/// </summary>
		public TG_Papan script;
	}

}
