/*
 * The team of heroes. The scene's player object (TG_StaticVars.player) is the leader for the whole
 * run, so everything that follows it keeps following; the team is a list of costumes worn front to
 * back by allPlayers, where followers are copies of heroPrefab set on the leader's path. A hero
 * joining in front puts its costume on the leader; a lost leader gives way to the next costume and
 * the last body goes. Also gives and ends the power-ups, applies the lucky spin's rewards at Init
 * and ends the run when no hero is left.
 */
using UnityEngine;
using System.Collections.Generic;

public class TG_PlayerManager : MonoBehaviour
{
	public static TG_PlayerManager instance;

	public GameObject heroPrefab;	//	a follower's body
	public int maxHeroes = 5;
	public int enemiesPerHero = 5;	//	kills needed for the next hero, per hero in the team
	public float heroSpacing = 1.5f;
	public float powerUpDuration = 10f;

	//	under the leader; shown while their power-up is on
	public GameObject bikeObject;
	public GameObject planeObject;
	public GameObject horseyObject;
	public GameObject ufoObject;
	public TG_Drone drone;
	public TG_ShootDrone shootDrone;
	public TG_ParticlePlane particlePlane;

	[HideInInspector]
	public TG_CharacterController mainCharControl;
	[HideInInspector]
	public List<TG_CharacterController> allPlayers = new List<TG_CharacterController> ();
	[HideInInspector]
	public bool powerUpOn;
	[HideInInspector]
	public int powerUpPicked;	//	0 bike, 1 drone, 2 plane, 3 horsey, 4 shooting drone, 5 ufo
	[HideInInspector]
	public TG_Costume lastCostumePicked;
	[HideInInspector]
	public int coinMultiplier = 1;
	[HideInInspector]
	public bool boost;
	[HideInInspector]
	public bool shieldOn;
	[HideInInspector]
	public bool extraLifeOn;

	List<TG_Costume> team = new List<TG_Costume> ();
	List<Vector3> path = new List<Vector3> ();
	int powerUpCurrent;
	float powerUpCounter;
	float boostDistance;
	bool randomPowerUp;
	bool runEnded;

	void Awake ()
	{
		if (instance != null)
			Destroy (instance);

		instance = this;
	}

	public void Init ()
	{
		TG_GameManager gm = TG_GameManager.instance;
		TG_CostumeManager cm = TG_CostumeManager.instance;
		int unlocked = cm.FindTotalUnlockedCostume ();

		mainCharControl = TG_StaticVars.instance.player.GetComponent<TG_CharacterController> ();
		mainCharControl.leader = true;
		allPlayers.Clear ();
		allPlayers.Add (mainCharControl);
		team.Clear ();
		team.Add (TG_Statistic.instance.randomHero && unlocked > 0 ? cm.unlockedCostumes [Random.Range (0, unlocked)] : cm.selectedCostume);
		mainCharControl.SetCostume (team [0]);

		int extra = 0;
		if (gm.rewardStart3Hero)
			extra = 2;
		else if (gm.rewardStart2Hero)
			extra = 1;
		for (int i = 0; i < extra && allPlayers.Count < unlocked; i++)
		{
			PickRandomCostume ();
			CreateHeroBehindOfLeader ();
		}
		if (gm.rewardBoost500m)
			boostDistance = 500f;
		else if (gm.rewardBoost250m)
			boostDistance = 250f;
		else
			boostDistance = 0f;
		shieldOn = gm.rewardShield;
		extraLifeOn = gm.rewardExtraLife;
		randomPowerUp = gm.rewardRandomPowerUp;
		//	kept for the whole run: the flags are cleared now
		if (gm.rewardCoinsTriple)
			coinMultiplier = 3;
		else if (gm.rewardCoinsDouble)
			coinMultiplier = 2;
		else
			coinMultiplier = 1;
		TG_StaticVars.instance.luckySpinScreen.ResetFlag ();

		CalculateEnemyNeededToBeKilledToGetNewHero (0);
	}

	//	the first tap: the boost or the random power-up the rewards gave
	public void StartRun ()
	{
		if (TG_StaticVars.instance.tutorialOn)
			return;

		if (boostDistance > 0f)
		{
			powerUpPicked = 1;
			GivePowerUp ();
			boost = true;
		}
		else if (randomPowerUp)
		{
			powerUpPicked = Random.Range (0, 6);
			GivePowerUp ();
		}
	}

	//	joining: heroes about to join the team
	public void CalculateEnemyNeededToBeKilledToGetNewHero (int joining)
	{
		TG_Statistic.instance.enemyKilledCountToGetNewHero = 0;
		TG_Statistic.instance.enemyNeededToBeKilledToGetNewHero = enemiesPerHero * (allPlayers.Count + joining);
	}

	//	an unlocked costume not in the team yet, if there is one
	public void PickRandomCostume ()
	{
		TG_CostumeManager.instance.FindTotalUnlockedCostume ();
		List<TG_Costume> unlocked = TG_CostumeManager.instance.unlockedCostumes;
		List<TG_Costume> free = unlocked.FindAll (c => !team.Contains (c));
		if (free.Count == 0)
			free = unlocked;
		lastCostumePicked = free.Count > 0 ? free [Random.Range (0, free.Count)] : team [0];
	}

	public void CreateHeroInFrontOfLeader ()
	{
		AddHero (0);
	}

	public void CreateHeroBehindOfLeader ()
	{
		AddHero (team.Count);
	}

	void AddHero (int index)
	{
		if (allPlayers.Count >= maxHeroes || mainCharControl.dead)
			return;
		if (lastCostumePicked == null)
			PickRandomCostume ();

		team.Insert (index, lastCostumePicked);
		GameObject hero = Instantiate (heroPrefab);
		hero.transform.position = mainCharControl.transform.position + Vector3.left * heroSpacing * allPlayers.Count;
		TG_CharacterController follower = hero.GetComponent<TG_CharacterController> ();
		follower.leader = false;
		allPlayers.Add (follower);
		ApplyCostumes ();

		if (TG_StaticVars.instance.gameStarted)
			TG_StaticVars.instance.PlayPuffParticleSystem (allPlayers [index].transform.position);
	}

	void ApplyCostumes ()
	{
		for (int i = 0; i < allPlayers.Count; i++)
			allPlayers [i].SetCostume (team [i]);
	}

	//	a hazard got the leader: the shield or the extra life saves it, else the next hero leads
	public void LeaderHit ()
	{
		TG_StaticVars sv = TG_StaticVars.instance;
		Vector3 pos = mainCharControl.transform.position;
		if (shieldOn)
		{
			shieldOn = false;
			sv.PlayPuffParticleSystem (pos);
			TG_SoundManager.instance.playHitObstacleSound ();
			mainCharControl.MakeInvincible ();
			return;
		}
		if (extraLifeOn)
		{
			extraLifeOn = false;
			mainCharControl.MakeInvincible ();
			sv.savedTimeBeforePowerUp = Time.timeScale;
			Time.timeScale = 0.000001f;
			sv.extraLifeUI.uiAnimation.FadeIn ();
			TG_SoundManager.instance.playPowerUpSound ();
			return;
		}

		TG_SoundManager.instance.playDieSound ();
		sv.PlayCrashParticleSystem (pos);
		if (allPlayers.Count > 1)
		{
			team.RemoveAt (0);
			TG_CharacterController last = allPlayers [allPlayers.Count - 1];
			allPlayers.RemoveAt (allPlayers.Count - 1);
			Destroy (last.gameObject);
			ApplyCostumes ();
			mainCharControl.MakeInvincible ();
			return;
		}

		PutPowerUpOff ();
		mainCharControl.KnockOut ();
		EndRunSoon ();
	}

	//	below the screen: the whole team is gone
	public void LeaderFell ()
	{
		PutPowerUpOff ();
		mainCharControl.dead = true;
		TG_SoundManager.instance.playDieSound ();
		EndRunSoon ();
	}

	void EndRunSoon ()
	{
		if (runEnded)
			return;
		runEnded = true;
		TG_StaticVars.instance.canAddDistance = false;
		Invoke ("EndRun", 1f);
	}

	void EndRun ()
	{
		TG_Statistic st = TG_Statistic.instance;
		TG_StaticVars sv = TG_StaticVars.instance;
		st.coinWallet += st.coinCurrent;
		st.coinTotal += st.coinCurrent;
		st.distanceTotal += st.distanceCurrent;
		TG_ChallengeManager.instance.UpdateChallenges ();
		sv.TakeScreenCaptureAfter (0.5f);
		sv.resultScreen.FadeIn ();
		sv.resultScreen.StartAnimating ();
		TG_AdsManager.instance.deadDelayCounter++;
		TG_AdsManager.instance.ShowAds ();
		TG_MobileManager.instance.SubmitScore ((int)st.distanceCurrent);
		//	once the result screen's distance count-up (1 s) has set a new best
		Invoke ("Save", 1.5f);
	}

	void Save ()
	{
		TG_SaveLoad.Save ();
	}

	public TG_PowerUpUI PowerUpPanel (int index)
	{
		TG_StaticVars sv = TG_StaticVars.instance;
		TG_PowerUpUI[] panels = { sv.motorPowerUpUI, sv.dronePowerUpUI, sv.planePowerUpUI, sv.horseyPowerUpUI, sv.shootDronePowerUpUI, sv.ufoPowerUpUI };
		return panels [index];
	}

	void ShowRide (bool show)
	{
		GameObject[] rides = { bikeObject, null, planeObject, horseyObject, null, ufoObject };
		if (rides [powerUpCurrent] != null)
			rides [powerUpCurrent].SetActive (show);
	}

	//	the power-up powerUpPicked (the box's, or a reward's) goes on
	public void GivePowerUp ()
	{
		TG_CharacterController hero = mainCharControl;
		if (hero == null || hero.dead)
			return;

		PutPowerUpOff ();
		PowerUpPanel (powerUpPicked).uiAnimation.FadeOut ();
		TG_SoundManager sm = TG_SoundManager.instance;
		powerUpCurrent = powerUpPicked;
		switch (powerUpCurrent)
		{
		case 0:
			hero.bikeOn = true;
			sm.playMotorSound ();
			break;
		case 1:
			hero.flyOn = true;
			drone.gameObject.SetActive (true);
			drone.FadeIn ();
			sm.playFlyUpSound ();
			break;
		case 2:
			hero.planeOn = true;
			particlePlane.PlayParticle ();
			sm.playFlyBlastSound ();
			break;
		case 3:
			hero.horseyOn = true;
			sm.playHorseBoingSound ();
			break;
		case 4:
			shootDrone.Show ();
			sm.playPowerUpSound ();
			break;
		case 5:
			hero.ufoOn = true;
			sm.playUFOFlySound ();
			break;
		}
		ShowRide (true);
		powerUpOn = true;
		powerUpCounter = 0f;
		TG_Statistic.instance.getPowerUpTotal++;
		TG_Statistic.instance.getPowerUpCurrent++;
		TG_StaticVars.instance.inGameMenuBar.sliderFuelObject.SetActive (true);
	}

	public void PutPowerUpOff ()
	{
		if (!powerUpOn)
			return;

		TG_CharacterController hero = mainCharControl;
		TG_SoundManager sm = TG_SoundManager.instance;
		powerUpOn = false;
		boost = false;
		ShowRide (false);
		switch (powerUpCurrent)
		{
		case 0:
			hero.bikeOn = false;
			sm.stopMotorSound ();
			break;
		case 1:
			hero.flyOn = false;
			drone.FadeOut ();
			sm.playFlyAwaySound ();
			break;
		case 2:
			hero.planeOn = false;
			particlePlane.StopParticle ();
			sm.playFlyAwaySound ();
			break;
		case 3:
			hero.horseyOn = false;
			break;
		case 4:
			shootDrone.Hide ();
			break;
		case 5:
			hero.ufoOn = false;
			sm.stopMultiFunctionSound ();
			sm.playUFODownSound ();
			break;
		}
		//	a fresh double jump and a moment to land
		hero.jumpCounter = 0;
		hero.MakeInvincible ();
		TG_StaticVars.instance.inGameMenuBar.sliderFuelObject.SetActive (false);
	}

	void Update ()
	{
		if (!powerUpOn)
			return;

		//	the fuel left: time, or the way to the boost's distance
		powerUpCounter += Time.deltaTime;
		float left = boost ? 1f - TG_Statistic.instance.distanceCurrent / boostDistance : 1f - powerUpCounter / powerUpDuration;
		TG_StaticVars.instance.inGameMenuBar.sliderFuel.value = left;
		if (left <= 0f)
			PutPowerUpOff ();
	}

	//	followers replay the leader's path, heroSpacing apart
	void LateUpdate ()
	{
		if (mainCharControl == null || mainCharControl.dead)
			return;

		Vector3 p = mainCharControl.transform.position;
		int n = path.Count;
		if (n == 0 || p.x > path [n - 1].x)
			path.Add (p);
		else
			path [n - 1] = new Vector3 (path [n - 1].x, p.y, p.z);
		while (path.Count > 2 && path [1].x < p.x - heroSpacing * maxHeroes)
			path.RemoveAt (0);

		for (int i = 1; i < allPlayers.Count; i++)
			allPlayers [i].transform.position = PathPoint (p.x - heroSpacing * i) + Vector3.forward * 0.1f * i;
	}

	Vector3 PathPoint (float x)
	{
		for (int k = path.Count - 1; k > 0; k--)
		{
			if (path [k - 1].x <= x)
				return Vector3.Lerp (path [k - 1], path [k], (x - path [k - 1].x) / (path [k].x - path [k - 1].x));
		}
		return new Vector3 (x, path [0].y, path [0].z);
	}
}
