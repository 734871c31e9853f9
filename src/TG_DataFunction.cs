/*
 * Keeps one TG_GameData record that sits between the live game singletons (costumes, hostages,
 * challenges, statistics, language, tutorial, end-run rewards, mobile and Facebook flags) and the
 * stored save. SaveAll copies the live state into gameData and LoadAll copies it back. Start calls
 * TG_SaveLoad.Load, and pausing the app calls TG_SaveLoad.Save. On each level load, LoadOnline
 * asks the server for the player's record until one request succeeds, then merges it by keeping
 * unlocks and larger numbers; SaveOnline posts only after that merge. Update and CalculateGiftTime
 * count the gift and skip timers down to zero.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;

public class TG_DataFunction : MonoBehaviour
{
	/// <summary>
	/// Awake replaces any earlier instance, so the component that wakes last becomes the shared
	/// one.
	/// </summary>
	public static TG_DataFunction instance;
	public string id;
	public TG_GameData gameData;
	/// <summary>
	/// Becomes true only when the GetSaveData request succeeds. Until then SaveOnline does nothing
	/// and OnLevelWasLoaded keeps trying to load again.
	/// </summary>
	public bool onlineDataLoaded;

	/// <summary>
	/// LoadAll copies this from gameData.loadLanguage, so it shows whether the last load used the
	/// saved language or the default one.
	/// </summary>
	[SerializeField]
	private bool loadLanguage;

	void Awake ()
	{
		if (instance != null)
			Destroy (instance);
		
		instance = this;
		
		// Starts with empty lists, so the Save methods can Clear and Add before any stored data
		// has been read.
		this.gameData = new TG_GameData ();
		this.onlineDataLoaded = false;
	}

	/// <summary>
	/// Runs on every scene load, so a failed or skipped online load is tried again on the next
	/// scene.
	/// </summary>
	void OnLevelWasLoaded ()
	{
		if (!onlineDataLoaded)
		{
			this.LoadOnline ();
		}
	}

	//	----------------------------------------------------------------------------------------------------
	//	SAVE DATA (costumes,hostages,records,money) ----------
	//	----------------------------------------------------------------------------------------------------

	#region SAVE GAME

	public void SaveUnlockedCostumeIds ()
	{
		// Rebuilt from scratch on each save, so the list holds exactly the costumes unlocked now
		// and no ids left from earlier saves.
		gameData.unlockedCustomIds.Clear ();

		int costumesCount = TG_CostumeManager.instance.allCostumes.Count;
		for (int i = 0; i < costumesCount; i++)
		{
			if (!TG_CostumeManager.instance.allCostumes [i].isLocked)
			{
				this.gameData.unlockedCustomIds.Add (TG_CostumeManager.instance.allCostumes [i].id);
			}
		}
	}

	/// <summary>
	/// Only unlocks: a costume missing from the saved list keeps its current isLocked value. Saved
	/// ids with no matching costume are skipped, and the Contains check stops a repeated id from
	/// adding the same costume twice.
	/// </summary>
	public void LoadUnlockedCostumeIds ()
	{
		TG_CostumeManager.instance.unlockedCostumes.Clear ();

		int count = this.gameData.unlockedCustomIds.Count;
		for (int i = 0; i < count; i++)
		{
			TG_Costume costume = TG_CostumeManager.instance.FindCostumeWithID (this.gameData.unlockedCustomIds [i]);
			if (costume != null)
			{
				costume.isLocked = false;
				if (!TG_CostumeManager.instance.unlockedCostumes.Contains (costume))
				{
					TG_CostumeManager.instance.unlockedCostumes.Add (costume);
				}
			}
		}
	}

	private void SaveSelectedCostumeId ()
	{
		this.gameData.selectedCustomId = TG_CostumeManager.instance.selectedCostume.id;
	}

	private void LoadSelectedCostumeId ()
	{
		// If the saved id matches no costume, for example the default "0" with no costume of that
		// id, the first costume is chosen instead, which needs allCostumes to be non-empty.
		TG_CostumeManager.instance.selectedCostume = TG_CostumeManager.instance.FindCostumeWithID (this.gameData.selectedCustomId);
		if (TG_CostumeManager.instance.selectedCostume == null)
			TG_CostumeManager.instance.selectedCostume = TG_CostumeManager.instance.allCostumes [0];
	}

	public void SaveUnlockedHostagesIds ()
	{
		gameData.unlockedHostageIds.Clear ();

		int hostagesCount = TG_HostageManager.instance.allHostages.Count;
		for (int i = 0; i < hostagesCount; i++)
		{
			if (!TG_HostageManager.instance.allHostages [i].isLocked)
			{
				this.gameData.unlockedHostageIds.Add (TG_HostageManager.instance.allHostages [i].id);
			}
		}
	}

	/// <summary>
	/// Works like the costume loader, except that there is no Contains check here, so an id saved
	/// twice adds the same hostage to unlockedHostages twice.
	/// </summary>
	public void LoadUnlockedHostageIds ()
	{
		TG_HostageManager.instance.unlockedHostages.Clear ();

		int hostageCount = this.gameData.unlockedHostageIds.Count;
		for (int i = 0; i < hostageCount; i++)
		{
			TG_Hostage hostage = TG_HostageManager.instance.FindHostageWithID (this.gameData.unlockedHostageIds [i]);
			if (hostage != null)
			{
				hostage.isLocked = false;
				TG_HostageManager.instance.unlockedHostages.Add (hostage);
			}
		}
	}

	/// <summary>
	/// Stores the progress of every challenge first, then the ids in the active challenge slots in
	/// slot order, which LoadChallenges maps back slot by slot.
	/// </summary>
	public void SaveChallenges ()
	{
		this.gameData.challenges.Clear ();

		int challengeCount = TG_ChallengeManager.instance.allChallenges.Count;
		for (int i = 0; i < challengeCount; i++)
		{
			TG_Challenge data = TG_ChallengeManager.instance.allChallenges [i];

			TG_GameData.ChallengeData challengeData;
			challengeData = new TG_GameData.ChallengeData ();
			challengeData.id = data.id;
			challengeData.completed = data.completed;
			challengeData.counter = data.currentCounter;

			this.gameData.challenges.Add (challengeData);
		}

		this.gameData.currentChallengesID.Clear ();

		challengeCount = TG_ChallengeManager.instance.currentChallenges.Length;
		for (int i = 0; i < challengeCount; i++)
		{
			TG_Challenge data = TG_ChallengeManager.instance.currentChallenges [i];
			this.gameData.currentChallengesID.Add (data.id);
		}
	}

	/// <summary>
	/// Progress is restored before the slots are filled. ReassignCounter runs after completed and
	/// currentCounter are set, so it sees the saved values.
	/// </summary>
	public void LoadChallenges ()
	{
		if (this.gameData.challenges != null)
		{
			int saveCount = this.gameData.challenges.Count;
			for (int i = 0; i < saveCount; i++)
			{
				TG_Challenge challenge = TG_ChallengeManager.instance.FindChallengeByID (this.gameData.challenges [i].id);
				if (challenge != null)
				{
					challenge.completed = this.gameData.challenges [i].completed;
					challenge.currentCounter = this.gameData.challenges [i].counter;

					TG_ChallengeManager.instance.ReassignCounter (challenge);
				}
			}
		}

		if (this.gameData.currentChallengesID != null)
		{
			int saveCount = this.gameData.currentChallengesID.Count;
			for (int i = 0; i < saveCount; i++)
			{
				TG_Challenge currentChallenge = TG_ChallengeManager.instance.FindChallengeByID (this.gameData.currentChallengesID [i]);
				if (currentChallenge != null)
				{
					// Saved position i goes back into slot i. When the saved id no longer matches
					// a challenge, GetChallenge(i) is called for that slot instead.
					TG_ChallengeManager.instance.currentChallenges [i] = currentChallenge;
				} 
				else
				{
					TG_ChallengeManager.instance.GetChallenge (i);
				}
			}
		}
	}

	private void SaveLanguage ()
	{
		this.gameData.languageID = TG_LanguageManager.instance.languageID;
		// Setting this makes the next LoadAll apply the saved language. A record that has never
		// been saved keeps false and gets the default language.
		this.gameData.loadLanguage = true;
	}

	private void LoadLanguage ()
	{
		if (TG_LanguageManager.instance == null)
			return;
		
		// An empty or missing id leaves the current language as it is.
		if (!string.IsNullOrEmpty (gameData.languageID))
		{
			TG_LanguageManager.instance.languageID = gameData.languageID;
			TG_LanguageManager.instance.SetLanguage ();
		}
	}

	private void SaveTutorial ()
	{
		// Stored as 1 or 0. LoadTutorial treats only 1 as on, so any other stored number turns the
		// tutorial off.
		this.gameData.isTutorialOn = TG_GameManager.instance.tutorialOn == true ? 1 : 0;
	}

	private void LoadTutorial ()
	{
		TG_GameManager.instance.tutorialOn = this.gameData.isTutorialOn == 1 ? true : false;
	}

	/// <summary>
	/// Copies each statistic one field at a time. A new statistic must be added here, in
	/// LoadStatistics and in TG_GameData, or it will not survive a save and load.
	/// </summary>
	private void SaveStatistics ()
	{
		this.gameData.jumpTimes = 
			TG_Statistic.instance.jumpTimes;
		this.gameData.distanceLast = 
			TG_Statistic.instance.distanceLast;
		this.gameData.distanceTotal = 
			TG_Statistic.instance.distanceTotal;
		this.gameData.distanceBest = 
			TG_Statistic.instance.distanceBest;
		this.gameData.destinationCurrent = 
			TG_Statistic.instance.destinationCurrent;
		this.gameData.destinationCounter = 
			TG_Statistic.instance.destinationCounter;
		this.gameData.coinTotal = 
			TG_Statistic.instance.coinTotal;
		this.gameData.coinWallet = 
			TG_Statistic.instance.coinWallet;
		this.gameData.diamond = 
			TG_Statistic.instance.diamond;
		this.gameData.enemyKilledTotal = 
			TG_Statistic.instance.enemyKilledTotal;
		this.gameData.getPowerUpTotal = 
			TG_Statistic.instance.getPowerUpTotal;
		this.gameData.randomHero = 
			TG_Statistic.instance.randomHero;
	}

	private void LoadStatistics ()
	{
		TG_Statistic.instance.jumpTimes = 
			this.gameData.jumpTimes;
		TG_Statistic.instance.distanceLast = 
			this.gameData.distanceLast;
		TG_Statistic.instance.distanceTotal = 
			this.gameData.distanceTotal;
		TG_Statistic.instance.distanceBest = 
			this.gameData.distanceBest;
		TG_Statistic.instance.destinationCurrent = 
			this.gameData.destinationCurrent;
		TG_Statistic.instance.destinationCounter = 
			this.gameData.destinationCounter;
		TG_Statistic.instance.coinTotal = 
			this.gameData.coinTotal;
		TG_Statistic.instance.coinWallet = 
			this.gameData.coinWallet;
		TG_Statistic.instance.diamond = 
			this.gameData.diamond;
		TG_Statistic.instance.enemyKilledTotal = 
			this.gameData.enemyKilledTotal;
		TG_Statistic.instance.getPowerUpTotal = 
			this.gameData.getPowerUpTotal;
		TG_Statistic.instance.randomHero =
			this.gameData.randomHero;
	}

	public void SaveRewardEndRun ()
	{
		this.gameData.rewardBoost250m = TG_GameManager.instance.rewardBoost250m;
		this.gameData.rewardBoost500m = TG_GameManager.instance.rewardBoost500m;
		this.gameData.rewardCoinsDouble = TG_GameManager.instance.rewardCoinsDouble;
		this.gameData.rewardCoinsTriple = TG_GameManager.instance.rewardCoinsTriple;
		this.gameData.rewardExtraLife = TG_GameManager.instance.rewardExtraLife;
		this.gameData.rewardRandomPowerUp = TG_GameManager.instance.rewardRandomPowerUp;
		this.gameData.rewardShield = TG_GameManager.instance.rewardShield;
		this.gameData.rewardStart2Hero = TG_GameManager.instance.rewardStart2Hero;
		this.gameData.rewardStart3Hero = TG_GameManager.instance.rewardStart3Hero;
	}

	public void LoadRewardEndRun ()
	{
		TG_GameManager.instance.rewardBoost250m = this.gameData.rewardBoost250m;
		TG_GameManager.instance.rewardBoost500m = this.gameData.rewardBoost500m;
		TG_GameManager.instance.rewardCoinsDouble = this.gameData.rewardCoinsDouble;
		TG_GameManager.instance.rewardCoinsTriple = this.gameData.rewardCoinsTriple;
		TG_GameManager.instance.rewardExtraLife = this.gameData.rewardExtraLife;
		TG_GameManager.instance.rewardRandomPowerUp = this.gameData.rewardRandomPowerUp;
		TG_GameManager.instance.rewardShield = this.gameData.rewardShield;
		TG_GameManager.instance.rewardStart2Hero = this.gameData.rewardStart2Hero;
		TG_GameManager.instance.rewardStart3Hero = this.gameData.rewardStart3Hero;
	}

	/// <summary>
	/// lastDate is stamped with the current time on every save. CalculateGiftTime later uses it to
	/// take the time spent away off the timers.
	/// </summary>
	public void SaveAll ()
	{
		SaveUnlockedCostumeIds ();
		SaveUnlockedHostagesIds ();
		SaveChallenges ();
		SaveStatistics ();
		SaveLanguage ();
		SaveSelectedCostumeId ();
		SaveTutorial ();
		this.gameData.lastDate = System.DateTime.Now;
		this.gameData.rateDone = TG_MobileManager.instance.rateDone;
		this.gameData.rateCounter = TG_MobileManager.instance.rateCounter;
		this.gameData.deviceID = TG_MobileManager.instance.oldDeviceID;
		
		// When there is no Facebook controller, hasLoginFB keeps whatever value gameData already
		// had.
		if (TG_FacebookController.instance != null)
		{
			this.gameData.hasLoginFB = TG_FacebookController.instance.hasLoginFB;
		}
		
		SaveRewardEndRun ();
	}

	public void LoadAll ()
	{
		// Unlock state is restored before LoadSelectedCostumeId runs, and CalculateGiftTime runs
		// after the saved lastDate is back in place.
		LoadTutorial ();

		LoadUnlockedCostumeIds ();
		LoadUnlockedHostageIds ();
		LoadChallenges ();
		LoadStatistics ();

		// Whichever branch runs, the language manager is set: the saved language when the flag is
		// true, the default otherwise.
		this.loadLanguage = gameData.loadLanguage;
		if (this.loadLanguage)
		{
			LoadLanguage ();
		} else if (!this.loadLanguage)
		{
			TG_LanguageManager.instance.SetDefaultLanguage ();
		} 

		LoadSelectedCostumeId ();

		LoadRewardEndRun ();

		CalculateGiftTime ();
		
		TG_MobileManager.instance.rateDone = gameData.rateDone;
		TG_MobileManager.instance.rateCounter = gameData.rateCounter;
		TG_MobileManager.instance.oldDeviceID = gameData.deviceID;
		
		if (TG_FacebookController.instance != null)
		{
			TG_FacebookController.instance.hasLoginFB = gameData.hasLoginFB;
		}
	}

	#endregion
	//	----------------------------------------------------------------------------------------------------
	//	Online Save ----------
	//	----------------------------------------------------------------------------------------------------

	#region ONLINE SAVE

	public void SaveOnline ()
	{
		// Posting only after a successful online load means local values are sent after the
		// server's values have been merged in, not in place of them.
		if (onlineDataLoaded)
			StartCoroutine (SaveOnlineDatabase ());
	}

	private IEnumerator SaveOnlineDatabase ()
	{
		Debug.Log ("Save Online Database");

		// When the device is not connected, nothing is sent and the coroutine only logs.
		if (TG_MobileManager.instance.connected)
		{
			string url = TG_MobileManager.instance.basePhpUrl + "/SaveData.php";
			WWWForm form = new WWWForm ();
			form.AddField ("gamecenterID", TG_MobileManager.instance.playerID);
			form.AddField ("os", TG_MobileManager.instance.os);
			form.AddField ("heroesID", TG_CostumeManager.instance.FindUnlockedCustomeToString ());
			form.AddField ("hostageID", TG_HostageManager.instance.FindUnlockedHostageToString ());
			form.AddField ("bestDistance", "" + TG_Statistic.instance.distanceBest);
			form.AddField ("coin", "" + TG_Statistic.instance.coinWallet);
			// Only distanceLast is floored before sending. The other numbers go through string
			// concatenation unchanged.
			form.AddField ("distanceLast", "" + Mathf.Floor (TG_Statistic.instance.distanceLast));
			form.AddField ("diamond", "" + TG_Statistic.instance.diamond);
			if (TG_MobileManager.instance.playerName != null)
				form.AddField ("playerName", TG_MobileManager.instance.playerName);
			else
				form.AddField ("playerName", "noname");

			WWW download = new WWW (url, form);

			Debug.Log ("downloading form for save");
			yield return download;
			Debug.Log ("downloading form for save done");

			// The outcome is only logged. Local state is not changed and the request is not
			// retried.
			if (download.error != null)
			{
				Debug.Log ("request error: " + download.error);
				Debug.Log ("Time Scale : " + Time.timeScale);
			} 
			else
			{
				Debug.Log ("request success");
				Debug.Log ("returned data" + download.text);
			}
		}

		Debug.Log ("Save Online Database DONE !");
	}

	#endregion
	//	----------------------------------------------------------------------------------------------------
	//	Online Load ----------
	//	----------------------------------------------------------------------------------------------------

	#region ONLINE LOAD

	public void LoadOnline ()
	{
		StartCoroutine (LoadOnlineDatabase ());
	}

	private IEnumerator LoadOnlineDatabase ()
	{
		// Waits three seconds before checking the connection.
		yield return new WaitForSeconds (3F);

		if (TG_MobileManager.instance.connected)
		{
			Debug.Log ("Load data online");

			string url = TG_MobileManager.instance.basePhpUrl + "/GetSaveData.php";
			WWWForm form = new WWWForm ();
			form.AddField ("gamecenterID", TG_MobileManager.instance.playerID);
			WWW download = new WWW (url, form);

			Debug.Log ("downloading form for load");
			yield return download;
			Debug.Log ("downloading form for load done");

			if (download.error != null)
			{
				// Leaving the flag false keeps online saving off and lets the next level load try
				// again.
				this.onlineDataLoaded = false;

				Debug.Log ("request error: " + download.error);
				Debug.Log ("Time Scale : " + Time.timeScale);
			}
			else
			{
				Debug.Log ("request success");
				Debug.Log ("returned data" + download.text);
				Debug.Log ("Time Scale : " + Time.timeScale);

				this.onlineDataLoaded = true;
				// The reply "none" means the server has no record. The flag is still set, so local
				// data may be posted later.
				if (download.text != "none")
				{
					CompareSaveDatas (download.text);
				}
			}

			Debug.Log ("Load data online done");
		}

		yield return null;
	}

	/// <summary>
	/// Merges in one direction only: unlocks from the server are added and never removed, and each
	/// number takes the larger of the two values. For example, a local coinWallet of 120 and a
	/// server coin of 300 gives 300, while a server value of 80 leaves 120.
	/// </summary>
	private void CompareSaveDatas (string saveString)
	{
		JSONNode saveNode = JSON.Parse (saveString);

		string heroesId = saveNode ["heroesID"];
		string[] idsArray = heroesId.Split (new Char[] { ',' });
		int idsCount = 0;
		int idsLength = idsArray.Length;
		for (; idsCount < idsLength; idsCount ++)
		{
			TG_Costume costume = TG_CostumeManager.instance.FindCostumeWithID (idsArray [idsCount]);
			if (costume != null)
			{
				if (costume.isLocked)
					costume.isLocked = false;
			}
		}

		string hostageId = saveNode ["hostageID"];
		// Empty entries are removed here, so "" gives zero ids and "a,,b" gives two. The hero list
		// above is split without this option.
		string[] hostageIdArray = hostageId.Split (new Char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
		idsCount = 0;
		idsLength = hostageIdArray.Length;
		for (; idsCount < idsLength; idsCount ++)
		{
			TG_Hostage hostage = TG_HostageManager.instance.FindHostageWithID (hostageIdArray [idsCount]);
			if (hostage != null)
			{
				if (hostage.isLocked)
					hostage.isLocked = false;
			}
		}

		// idsLength now holds the number of hostage ids from the server. It raises
		// destinationCounter only when larger, and CalculateCurrentDestination runs in both cases.
		if (idsLength > TG_Statistic.instance.destinationCounter)
		{
			TG_Statistic.instance.destinationCounter = idsLength;
		}
		TG_Statistic.instance.CalculateCurrentDestination ();

		float distanceBest = saveNode ["bestDistance"].AsFloat;
		if (distanceBest > TG_Statistic.instance.distanceBest)
		{
			TG_Statistic.instance.distanceBest = distanceBest;
		}

		int coin = saveNode ["coin"].AsInt;
		if (coin > TG_Statistic.instance.coinWallet)
		{
			TG_Statistic.instance.coinWallet = coin;
		}

		float distanceLast = saveNode ["distanceLast"].AsFloat;
		if (distanceLast > TG_Statistic.instance.distanceLast)
		{
			TG_Statistic.instance.distanceLast = distanceLast;
		}

		int diamond = saveNode ["diamond"].AsInt;
		if (diamond > TG_Statistic.instance.diamond)
		{
			TG_Statistic.instance.diamond = diamond;
		}
	}

	#endregion
	//	----------------------------------------------------------------------------------------------------
	//	MISC ----------
	//	----------------------------------------------------------------------------------------------------

	public void CalculateGiftTime ()
	{
		// Takes the seconds elapsed since lastDate off both timers and clamps them at zero. For
		// example, giftTime 600 with lastDate four minutes ago gives 360. This is called from
		// LoadAll and when TG_GameManager regains focus.
		System.DateTime tanggal = gameData.lastDate;
		System.DateTime sekarang = System.DateTime.Now;

		float difference = (float)(sekarang - tanggal).TotalSeconds;

		gameData.giftTime -= difference;
		if (gameData.giftTime < 0)
		{
			gameData.giftTime = 0;
		}
		
		gameData.skipTime -= difference;
		if (gameData.skipTime < 0)
		{
			gameData.skipTime = 0;
		}
	}

	private void Start ()
	{
		// Stored data is loaded before the device is registered.
		TG_SaveLoad.Load ();
		
		TG_MobileManager.instance.RegisterDevice ();
	}

	/// <summary>
	/// Counts down using Time.deltaTime, which is scaled time, so the timers stop while
	/// Time.timeScale is 0.
	/// </summary>
	private void Update ()
	{
		if (gameData.giftTime > 0)
		{
			gameData.giftTime -= Time.deltaTime;
			if (gameData.giftTime < 0)
			{
				gameData.giftTime = 0;
			}
		}
		if (gameData.skipTime > 0)
		{
			gameData.skipTime -= Time.deltaTime;
			if (gameData.skipTime < 0)
			{
				gameData.skipTime = 0;
			}
		}
	}

	void OnApplicationPause (bool pauseStatus)
	{
		if (pauseStatus)
		{
			// Saves only when the app is going into pause, not when it resumes.
			TG_SaveLoad.Save ();
		}
	}
}
