/*
 * Holds, as one serializable record, every value the game persists: unlocked costume and hostage
 * ids, challenge progress, timers, language, statistics, rating, Facebook and device flags, and
 * end-run reward flags. TG_DataFunction fills it in SaveAll and reads it back in LoadAll. The
 * constructor creates empty lists, and Init swaps any list that is null for an empty one while
 * leaving filled lists alone.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class TG_GameData
{
	public string id;

	//	Shop
	public List <string> unlockedCustomIds;
	/// <summary>
	/// Looked up with FindCostumeWithID on load. When nothing matches, the first costume is
	/// selected.
	/// </summary>
	public string selectedCustomId = "0";
	public List <string> unlockedHostageIds;

	//	Challenges
	public List <ChallengeData> challenges;
	public List <string> currentChallengesID;

	//	Gift/Skip Ads Timer
	public float giftTime;
	public int notificationID;
	public int currentTime;
	public float skipTime;

	//	Language
	public string languageID = "English";
	/// <summary>
	/// Stays false until a save with SaveLanguage; while false, LoadAll applies the default
	/// language.
	/// </summary>
	public bool loadLanguage;

	//	Statistics
	public int jumpTimes = 0;
	public float distanceLast = 0;
	public float distanceTotal = 0;
	public float distanceBest = 0;
	public float destinationCurrent = 0;
	public float destinationCounter = 0;
	public int coinTotal = 0;
	public int coinWallet = 0;
	public int diamond = 0;
	public int enemyKilledTotal = 0;
	public int getPowerUpTotal = 0;

	//	Terms
	public DateTime lastDate = DateTime.Now;
	/// <summary>
	/// 1 means the tutorial is on; any other value reads as off.
	/// </summary>
	public int isTutorialOn = 1;
	public bool rateDone;
	public int rateCounter;

	//	Facebook
	public bool hasLoginFB;

	//	Mobile Device
	public string deviceID = string.Empty;

	//	Random Hero
	public bool randomHero;

	//	RewardEndRun
	public bool rewardExtraLife;
	public bool rewardShield;
	public bool rewardRandomPowerUp;
	public bool rewardBoost250m;
	public bool rewardBoost500m;
	public bool rewardCoinsDouble;
	public bool rewardCoinsTriple;
	public bool rewardStart2Hero;
	public bool rewardStart3Hero;

	public TG_GameData ()
	{
		this.unlockedCustomIds = new List <string> ();
		this.unlockedHostageIds = new List <string> ();

		this.challenges = new List <ChallengeData> ();

		this.currentChallengesID = new List <string> ();
	}

	public void Init ()
	{
		if (this.unlockedCustomIds == null)
		{
			this.unlockedCustomIds = new List <string> ();
		}
		if (this.unlockedHostageIds == null)
		{
			this.unlockedHostageIds = new List <string> ();
		}
		if (this.challenges == null)
		{
			this.challenges = new List <ChallengeData> ();
		}

		if (this.currentChallengesID == null)
		{
			this.currentChallengesID = new List <string> ();
		}
	}

	#region DATA STRUCT

	/// <summary>
	/// A value type, so changing a ChallengeData taken from the list changes only the copy.
	/// </summary>
	[Serializable]
	public struct ChallengeData
	{
		public string id;
		public bool completed;
		public int counter;

		public ChallengeData (string paramId = "", bool paramCompleted = false, int paramCounter = 0)
		{
			this.id = paramId; this.completed = paramCompleted; this.counter = paramCounter;
		}
	}

	#endregion

}
