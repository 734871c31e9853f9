/*
 * Tracks per-run and lifetime statistics through one static instance. Each frame, Update adds the
 * player's x movement since TG_StaticVars last stored prevPlayerPos to distanceCurrent.
 * InitCurrent zeroes the per-run counters and derives the next destination.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class TG_Statistic : MonoBehaviour
{

	public static TG_Statistic instance;

	[HideInInspector]
	public int jumpTimes;
	public int jumpTimesCurrent;
	[HideInInspector]
	public float distanceCurrent;

	public float distanceLast;
	[HideInInspector]
	public float distanceTotal;
	public float distanceBest;

	public float destinationInitial = 100;
	public float destinationCurrent;

	[HideInInspector]
	public float destinationCounter;

	public int coinCurrent;
	public int coinTotal;
			
	public int coinWallet;
	public int diamond;

	public int enemyKilledTotal;
	public int enemyKilledCurrent;

	public int getPowerUpTotal;
	public int getPowerUpCurrent;

	public int enemyKilledCountToGetNewHero;
	public int enemyNeededToBeKilledToGetNewHero;

	public bool randomHero;
	
	private void Awake()
	{
		if(instance != null)
		{
			Destroy(instance);
		}
		
		instance = this;
	}

	public void InitCurrent()
	{	
		distanceCurrent = 0;
		coinCurrent = 0;
		enemyKilledCurrent = 0;
		jumpTimesCurrent = 0;
		getPowerUpCurrent = 0;

		CalculateCurrentDestination();
	}

	public void CalculateCurrentDestination()
	{
		// Each counter step adds half the initial value: initial 100 with counter 2 gives 100 +
		// 2*100*0.5 = 200.
		destinationCurrent = destinationInitial + destinationCounter * destinationInitial * 0.5f;
	}

	void UpdateDistanceCurrent()
	{
		if(TG_StaticVars.instance == null || TG_StaticVars.instance.player == null)
		{
			return;
		}
		
		// Returning here freezes distanceCurrent rather than zeroing it.
		if(!TG_StaticVars.instance.canAddDistance)
			return;

		if(TG_StaticVars.instance.gameStarted && !TG_StaticVars.instance.tutorialOn)
		{
			// prevPlayerPos is refreshed in TG_StaticVars.LateUpdate, so this is the x moved this
			// frame; moving left subtracts.
			float diffPass = TG_StaticVars.instance.player.transform.position.x - TG_StaticVars.instance.prevPlayerPos.x;
			distanceCurrent += diffPass;

		}
		else
		{
			// Before the game starts or during the tutorial, distance stays at zero.
			distanceCurrent = 0;
		}
	}

	// Update is called once per frame
	void Update()
	{
		UpdateDistanceCurrent();
	}
}
