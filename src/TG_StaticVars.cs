using System;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DG.Tweening;
#if UNITY_5_3
using UnityEngine.SceneManagement;
#endif

public class TG_StaticVars : MonoBehaviour
{
	public static TG_StaticVars instance;

	public Text textPassed;
	public Text textPassedLocalize;
	public Text textPassedLocalize2;
	public GameObject allBackgrounds;
	public GameObject prefabPapanFoto;
	public List<TG_Papan> papans;
	public TG_Papan papanSendiri;

	public GameObject textPrefab;
	public List<string> textsCollect;
	public string textCurrent;
	public int textIndex;
	public float increaseDifficultyEvery = 100.0f;
	public float lastTextPosX = 0.0f;
	public float createTextEvery = 100.0f;
	public float textChanceAppears = 50.0f;
	public float groundGapRangeMin = 10f;
	public float groundGapRangeMax = 50f;
	public float diffGroundGapIncreaseBy = 0.2f;
	public float diffGroundGapRangeMax = 20f;
	public float diffGroundGapMax;
	public float groundHeightDiffMax = 10f;
	public float groundHeightDiffMin = 0f;
	public float diffHeightDiffIncreaseBy = 0.2f;
	public float diffHeightDiffRangeMax = 3;
	public float diffHeightDiffMax;
	public float groundDistanceMin = 100f;
	public float groundDistanceMax = 200f;
	public float diffGroundDistDecreaseBy = 1;
	public float diffGroundDistRangeMax = 10;
	public float diffGroundDistMin;

	public float insideBuildingAppearsEveryMin = 20f;
	public float insideBuildingAppearsEveryMax = 30f;
	public float diffInsideBuildingAppearsDecreaseBy = 1f;
	public float diffInsideBuildingAppearsRangeMax;
	public float diffInsideBuildingAppearsMin;
	public float groundInitYViewPort;

	[HideInInspector]
	public float groundInitY;

	public float startSpawningEnemySkyAfterDist = 100;
	public float delayEnemySkySpawn = 10;
	public float delayEnemySkySpawnDecreaseBy = 0.5f;
	public float delayEnemySkySpawnMin = 3;
	public float delayEnemySkyBeforeShoot = 2;
	public float delayEnemySkyBeforeShootDecreaseBy = 0.1f;
	public float delayEnemySkyBeforeShootMin = 1;
	public float cloudSpeedMin;
	public float cloudSpeedMax;
	public float cloudYMin = 39f;
	public float cloudYMax = 245f;

	public float startSpawningEnemyBarrelAfterDist = 10f;
	public float totalSpawnEnemyBarrel = 1;
	public float totalSpawnEnemyBarrelIncreaseBy = 0.1f;
	public float totalSpawnEnemyBarrelMax = 5;
	public float enemyBarrelDistToPlayerBeforeShooting = 15f;
	public float enemyBarrelDistToPlayerBeforeShootingIncreaseBy = 1;
	public float enemyBarrelDistToPlayerBeforeShootingMax = 50;

	public float startSpawningMissileAfterDist = 10f;
	public float delayMissileSpawn = 5;
	public float delayMissileSpawnDecreaseBy = 0.1f;
	public float delayMissileSpawnMin = 3;
	public float delayMissileShow = 4;
	public float delayMissileShowDecreaseBy = 0.01f;
	public float delayMissileShowMin = 1;


	[HideInInspector]
	public int difficulty = 1;

	[HideInInspector]
	public float groundCreateMinDistanceFromPlayer = 100;

	[HideInInspector]
	public bool isPlayerMoving = true;

	[HideInInspector]
	public GameObject layerInGame;
	[HideInInspector]
	public GameObject layerInGameTemp;

	public GameObject whiteBG;

	public GameObject CanvasBackgroundParent;
	public GameObject CloudParent;
	public GameObject Background0Parent;
	public GameObject Background1Parent;
	public GameObject Background2Parent;
	public GameObject ObjectParent;
	public GameObject GroundParent;
	public GameObject ForegroundParent;

	[HideInInspector]
	public Vector3 prevPlayerPos;
	public Vector3 lastPlayerPos;


	public GameObject player;
	[HideInInspector]
	public float worldWidthAccordingToPlayer;
	[HideInInspector]
	public float worldHeightAccordingToPlayer;
	[HideInInspector]
	public float worldMinXAccordingToPlayer;
	[HideInInspector]
	public float worldMinYAccordingToPlayer;

	[HideInInspector]
	public bool gameStarted = false;

	public List<GameObject> markerPrefabs;
	public GameObject coinPrefab;
	public GameObject powerupPrefab;
	public float coinSize;

	public List<GameObject> coinLayoutPrefabs;

	public GameObject lampPlayerPrefab;
	public GameObject lampWallPrefab;

	public GameObject glassPrefab;

	public bool tutorialOn = true;

	public LayerMask layerMaskUI;
	public LayerMask layerMaskGround;
	public LayerMask layerFloor;

	public TG_InGameMenuBar inGameMenuBar;
	public TG_MainMenuBar mainMenuBar;

	public TG_ChallengesScreen challengesScreen;
	public TG_ResultScreen resultScreen;
	public TG_PrincessScreen princessScreen;
	public TG_GiftScreen giftScreen;
	public TG_CreditScreen creditScreen;
	public TG_SettingsScreen settingScreen;
	public TG_GatchaScreen gatchaScreen;

	public TG_PowerUpUI motorPowerUpUI;
	public TG_PowerUpUI dronePowerUpUI;
	public TG_PowerUpUI planePowerUpUI;
	public TG_PowerUpUI horseyPowerUpUI;
	public TG_PowerUpUI shootDronePowerUpUI;
	public TG_PowerUpUI ufoPowerUpUI;

	public TG_PowerUpUI extraLifeUI;
	public TG_NewHeroJoins newHeroJoinsUI;
	public TG_HostageSelectionScreen hostageSelectionScreen;
	public TG_AdScreen adScreen;
	public TG_AdScreen shareBonusScreen;
	public TG_TutorialScreen tutorialScreen;
	public TG_LanguageScreen languageScreen;
	public TG_RateUsScreen rateUsScreen;
	public TG_LuckySpin luckySpinScreen;
	public TG_LetterUI letterScreen;
	public TG_LeaderboardScreen leaderboardScreen;
	public TG_PlayGamesUI playGamesUI;
	public TG_UpdateScreen updateScreen;

	public GameObject checkInternetScreen;

	public GameObject facebookPanel;

	public GameObject particlePuff;
	public GameObject particleBoom;
	public List<GameObject> particlePow;
	public GameObject particleCrash;
	private bool isParticleCrashOn;
	private float particleCrashDelay = 1.0f;
	private float particleCrashDelayCounter;

	public float savedTimeBeforePowerUp = 1f;

	private void Awake()
	{
		if(instance != null)
		{
			Destroy(instance);
		}
		
		instance = this;

		TG_SoundManager.instance.playMusic();

		TG_FacebookController.instance.FBInit();
	}

	private void OnLevelWasLoaded()
	{
		Application.targetFrameRate = 60;
	}

	public void GetRandomText()
	{
		int count = textsCollect.Count;

		if(count > 0)
		{
			int textSelect = UnityEngine.Random.Range(0, count);
			textCurrent = textsCollect[textSelect];
			textIndex = 0;
		}
	}

	public void Init()
	{
		canAddDistance = true;
		TG_Statistic.instance.enemyKilledCurrent = 0;
		TG_Statistic.instance.enemyKilledCountToGetNewHero = 0;
		TG_CameraFollowTarget.instance.posForegroundZ = ForegroundParent.transform.position.z;
		TG_CameraFollowTarget.instance.posForegroundY = ForegroundParent.transform.position.y;
		CalculateWidthHeight();
		CalculateGroundInitY();
		coinSize = coinPrefab.GetComponent<SpriteRenderer>().bounds.size.x;
		SetTutorial();

		if(TG_GoogleAnalyticManager.instance != null)
		{
			TG_GoogleAnalyticManager.instance.TrackScreen("In-Game Screen");

			Dictionary<string, string> PARAMS = new Dictionary<string, string>();
			PARAMS.Add("Screen", "In-Game");
			TG_Appflyer.instance.TrackRichEvent("Game Screen", PARAMS);
		}


		TG_MissileManager.instance.startMissileCountDown = false;
		letterScreen.gameObject.SetActive(true);
		screenCaptured = false;
		sharedPicture = true;

		GetRandomText();

		papans = new List<TG_Papan>();

		if(TG_FacebookController.instance != null && TG_FacebookController.instance.hasLoginFB)
		{
			Debug.Log("login fb from static");
			TG_FacebookController.instance.LoginFB();
		}

		if(!TG_MobileManager.instance.connected)
		{
			TG_MobileManager.instance.nextCommand = string.Empty;
			TG_MobileManager.instance.Connect(false);
		}
		else
		{

			CheckUpdate();
		}
	}

	private void CheckUpdate()
	{
		TG_MobileManager.instance.CheckUpdate();
	}

	public GameObject CreatePapan()
	{
		GameObject temp = GameObject.Instantiate(prefabPapanFoto);
		Vector3 posTemp = temp.transform.position;
		posTemp.y = 0;
		posTemp.z = 0.9f;
		temp.transform.position = posTemp;
		return temp;
	}

	public void UpdateCreatePapan()
	{
		if(TG_PlayerManager.instance.mainCharControl != null && gameStarted)
		{
			if(papanSendiri != null && !papanSendiri.placedPos && papanSendiri.realDistance > 0 && ((papanSendiri.realDistance - TG_Statistic.instance.distanceCurrent) < worldWidthAccordingToPlayer * 2))
			{
				float posX = TG_PlayerManager.instance.mainCharControl.transform.position.x + (papanSendiri.realDistance - TG_Statistic.instance.distanceCurrent);
				Vector3 posTemp = papanSendiri.transform.position;
				posTemp.x = posX;
				if(IsDownAGround(posTemp))
				{
					posTemp.y = GetHitPos(posTemp).y + 2.0f;
				}
				else
					posTemp.y = 5;
				
				papanSendiri.gameObject.SetActive(true);
				papanSendiri.transform.position = posTemp;
				papanSendiri.placedPos = true;
			}

			if(papans.Count > 0)
			{
				int count = papans.Count;
				for(int i = count - 1; i >= 0; i--)
				{
					if(papans[i] != null && !papans[i].placedPos && papans[i].realDistance > 0)
					{
						if((papans[i].realDistance - TG_Statistic.instance.distanceCurrent) < worldWidthAccordingToPlayer * 2)
						{
							float posX = TG_PlayerManager.instance.mainCharControl.transform.position.x + (papans[i].realDistance - TG_Statistic.instance.distanceCurrent);
							Vector3 posTemp = papans[i].transform.position;
							posTemp.x = posX;
							if(IsDownAGround(posTemp))
							{
								posTemp.y = GetHitPos(posTemp).y + 2.0f;
							}
							else
								posTemp.y = 5;
							
							papans[i].gameObject.SetActive(true);
							papans[i].transform.position = posTemp;
							papans[i].placedPos = true;
							Debug.Log("papan");
						}
					}
				}
			}

		}
	}

	public void UpdateLewatinPapan()
	{
		if(TG_PlayerManager.instance.mainCharControl != null && gameStarted)
		{
			if(papanSendiri != null && !papanSendiri.passed && papanSendiri.realDistance > 0 && (TG_Statistic.instance.distanceCurrent > papanSendiri.realDistance))
			{
				textPassed.gameObject.SetActive(true);
				textPassed.text = textPassedLocalize2.text;
				textPassed.font = textPassedLocalize2.font;
				textPassed.gameObject.GetComponent<DOTweenAnimation>().DORestartById("fadeIn");
				papanSendiri.passed = true;
			}

			if(papans.Count > 0)
			{
				int count = papans.Count;
				for(int i = count - 1; i >= 0; i--)
				{
					if(papans[i] != null && !papans[i].passed && papans[i].realDistance > 0)
					{
						if(TG_Statistic.instance.distanceCurrent > papans[i].realDistance)
						{
							textPassed.gameObject.SetActive(true);
							textPassed.text = textPassedLocalize.text + " " + papans[i].playerName.text;
							textPassed.font = textPassedLocalize.font;
							textPassed.gameObject.GetComponent<DOTweenAnimation>().DORestartById("fadeIn");
							papans[i].passed = true;
						}
					}
				}
			}
		}
	}

	private bool IsDownAGround(Vector3 pos)
	{
		Vector3 posTemp = pos;
		posTemp.y -= 200.0f;
		RaycastHit hit;
		return Physics.Linecast(pos, posTemp, out hit, instance.layerMaskGround);
	}

	private Vector3 GetHitPos(Vector3 pos)
	{
		Vector3 posTemp = pos;
		posTemp.y -= 200.0f;
		RaycastHit hit;
		Physics.Linecast(pos, posTemp, out hit, instance.layerMaskGround);

		return hit.point;
	}

	public void SetTutorial()
	{
		tutorialOn = TG_GameManager.instance.tutorialOn;
		tutorialStep = 0;

		if(tutorialOn)
		{
			tutorialScreen.gameObject.SetActive(true);
			tutorialScreen.HideAll();
			tutorialAbleToContinue = false;
		}
	}

	private void CalculateGroundInitY()
	{
		Vector3 posTemp = Camera.main.ViewportToWorldPoint(new Vector3(0.0f, groundInitYViewPort, player.transform.position.z - Camera.main.transform.position.z));
		groundInitY = posTemp.y;
	}

	private void CalculateWidthHeight()
	{
		Vector3 posTemp = Camera.main.ViewportToWorldPoint(new Vector3(1f, 1f, player.transform.position.z - Camera.main.transform.position.z));
		worldWidthAccordingToPlayer = posTemp.x;
		worldHeightAccordingToPlayer = posTemp.y;

		posTemp = Camera.main.ViewportToWorldPoint(new Vector3(0f, 0f, player.transform.position.z - Camera.main.transform.position.z));
		worldMinXAccordingToPlayer = posTemp.x;
		worldMinYAccordingToPlayer = posTemp.y;
	}

	// Use this for initialization
	void Start()
	{
		prevPlayerPos = player.transform.position;
		CalculateHowFarShouldWeCreateTheGrounds();


		QualitySettings.antiAliasing = 0;

		InitMenuBars();

		TG_ThemeManager.instance.RefreshCurrentTheme(player.GetComponent<TG_CharacterController>().theme);
	}

	private void CalculateHowFarShouldWeCreateTheGrounds()
	{
		Vector3 posTemp = Camera.main.ViewportToWorldPoint(new Vector3(1.2f, 1f, player.transform.position.z - Camera.main.transform.position.z));
		groundCreateMinDistanceFromPlayer = posTemp.x;
	}

	// Update is called once per frame
	void Update()
	{
		if(TG_Statistic.instance == null)
		{
			return;
		}

		if(isParticleCrashOn)
		{
			particleCrashDelayCounter += Time.deltaTime;
			if(particleCrashDelayCounter >= particleCrashDelay)
			{
				isParticleCrashOn = false;
				particleCrashDelayCounter = 0;
			}
		}

		if(TG_Statistic.instance.distanceCurrent > difficulty * increaseDifficultyEvery)
		{
			difficulty++;
			groundGapRangeMin += diffGroundGapIncreaseBy;
			groundGapRangeMax += diffGroundGapIncreaseBy;

			if(groundGapRangeMax > diffGroundGapMax)
			{
				groundGapRangeMax = diffGroundGapMax;
			}
			if((groundGapRangeMax - groundGapRangeMin) < diffGroundGapRangeMax)
			{
				groundGapRangeMin = groundGapRangeMax - diffGroundGapRangeMax;

				if(groundGapRangeMin < 0)
				{
					groundGapRangeMin = 0;
				}
			}

			groundHeightDiffMin += diffHeightDiffIncreaseBy;
			groundHeightDiffMax += diffHeightDiffIncreaseBy;

			if(groundHeightDiffMax > diffHeightDiffMax)
			{
				groundHeightDiffMax = diffHeightDiffMax;
			}

			if((groundHeightDiffMax - groundHeightDiffMin) < diffHeightDiffRangeMax)
			{
				groundHeightDiffMin = groundHeightDiffMax - diffHeightDiffRangeMax;

				if(groundHeightDiffMin < 0)
				{
					groundHeightDiffMin = 0;
				}
			}

			groundDistanceMax -= diffGroundDistDecreaseBy;
			groundDistanceMin -= diffGroundDistDecreaseBy;

			if(groundDistanceMin < diffGroundDistMin)
			{
				groundDistanceMin = diffGroundDistMin;
			}
			if((groundDistanceMax - groundDistanceMin) < diffGroundDistRangeMax)
			{
				groundDistanceMax = groundDistanceMin + diffGroundDistRangeMax;
			}

			insideBuildingAppearsEveryMax -= diffInsideBuildingAppearsDecreaseBy;
			insideBuildingAppearsEveryMin -= diffInsideBuildingAppearsDecreaseBy;

			if(insideBuildingAppearsEveryMin < diffInsideBuildingAppearsMin)
			{
				insideBuildingAppearsEveryMin = diffInsideBuildingAppearsMin;
			}

			if((insideBuildingAppearsEveryMax - insideBuildingAppearsEveryMin) < diffInsideBuildingAppearsRangeMax)
			{
				insideBuildingAppearsEveryMax = insideBuildingAppearsEveryMin + diffInsideBuildingAppearsRangeMax;
			}

			delayEnemySkySpawn -= delayEnemySkySpawnDecreaseBy;
			if(delayEnemySkySpawn < delayEnemySkySpawnMin)
			{
				delayEnemySkySpawn = delayEnemySkySpawnMin;
			}

			delayEnemySkyBeforeShoot -= delayEnemySkyBeforeShootDecreaseBy;
			if(delayEnemySkyBeforeShoot <= delayEnemySkyBeforeShootMin)
			{
				delayEnemySkyBeforeShoot = delayEnemySkyBeforeShootMin;
			} 

			totalSpawnEnemyBarrel += totalSpawnEnemyBarrelIncreaseBy; 
			if(totalSpawnEnemyBarrel > totalSpawnEnemyBarrelMax)
			{
				totalSpawnEnemyBarrel = totalSpawnEnemyBarrelMax;
			}

			enemyBarrelDistToPlayerBeforeShooting += enemyBarrelDistToPlayerBeforeShootingIncreaseBy; 
			if(enemyBarrelDistToPlayerBeforeShooting > enemyBarrelDistToPlayerBeforeShootingMax)
			{
				enemyBarrelDistToPlayerBeforeShooting = enemyBarrelDistToPlayerBeforeShootingMax;
			}

			delayMissileSpawn -= delayMissileSpawnDecreaseBy;
			if(delayMissileSpawn < delayMissileSpawnMin)
			{
				delayMissileSpawn = delayMissileSpawnMin;
			}

			delayMissileShow -= delayMissileShowDecreaseBy;
			if(delayMissileShow < delayMissileShowMin)
			{
				delayMissileShow = delayMissileShowMin;
			}
		}

		UpdateCreatePapan();
		UpdateLewatinPapan();
	}

	void LateUpdate()
	{
		if(player != null)
		{
			prevPlayerPos = player.transform.position;
		}
	}

	void InitMenuBars()
	{
		mainMenuBar.Init();
		mainMenuBar.Show();
	}

	public void GivePlayerPowerUp()
	{
		Time.timeScale = savedTimeBeforePowerUp;
		TG_PlayerManager.instance.GivePowerUp();
	}

	public void ResumeTime()
	{
		Time.timeScale = savedTimeBeforePowerUp;
	}

	public void CreateNewHero()
	{
		if(TG_PlayerManager.instance.mainCharControl.planeOn)
		{
			TG_PlayerManager.instance.CreateHeroBehindOfLeader();
		}
		else
		{
			TG_PlayerManager.instance.CreateHeroInFrontOfLeader();
		}
	}

	public void ResumeGame()
	{
		Time.timeScale = 1.0f;
	}

	public GameObject PickRandomPunchParticleSystem()
	{
		int count = particlePow.Count;
		int index = UnityEngine.Random.Range(0, count);
		return particlePow[index];
	}

	public void PlayPunchParticleSystem(Vector3 pos)
	{
		GameObject prefab = PickRandomPunchParticleSystem();
		string prefabName = prefab.name;
		GameObject temp = TG_ObjectPooler.instance.GetGameObject(prefabName);
		if(temp == null) // no reussable object
		{
			temp = GameObject.Instantiate(prefab, pos, Quaternion.identity);
		}

		temp.name = prefabName;

		temp.transform.position = pos;
		temp.transform.SetParent(ObjectParent.transform, true);
		temp.GetComponent<ParticleSystem>().Play(true);
		temp.GetComponent<TG_DestroyAfterSecond>().StartSaving();
	}

	public void PlayPuffParticleSystem(Vector3 pos)
	{
		string prefabName = particlePuff.name;
		GameObject temp = TG_ObjectPooler.instance.GetGameObject(prefabName);
		if(temp == null) // no reussable object
		{
			temp = GameObject.Instantiate(particlePuff);
		}


		temp.transform.position = pos;
		temp.name = prefabName;
		temp.transform.SetParent(ObjectParent.transform, true);
		temp.GetComponent<ParticleSystem>().Play(true);
		temp.GetComponent<TG_DestroyAfterSecond>().StartSaving();
	}

	public void PlayCrashParticleSystem(Vector3 pos)
	{
		if(!isParticleCrashOn)
		{
			string prefabName = particleCrash.name;
			GameObject temp = TG_ObjectPooler.instance.GetGameObject(prefabName);
			if(temp == null) // no reussable object
			{
				temp = GameObject.Instantiate(particleCrash);
			}

			temp.name = prefabName;

			temp.transform.position = pos;
			temp.transform.SetParent(ObjectParent.transform, true);
			temp.GetComponent<ParticleSystem>().Play(true);
			temp.GetComponent<TG_DestroyAfterSecond>().StartSaving();
			isParticleCrashOn = true;
		}
	}

	public void PlayBoomParticleSystem(Vector3 pos)
	{
		string prefabName = particleBoom.name;
		GameObject temp = TG_ObjectPooler.instance.GetGameObject(prefabName);
		if(temp == null) // no reussable object
		{
			temp = GameObject.Instantiate(particleBoom);
		}

		temp.name = prefabName;

		temp.transform.position = pos;
		temp.transform.SetParent(ObjectParent.transform, true);
		temp.GetComponent<ParticleSystem>().Play(true);
		temp.GetComponent<TG_DestroyAfterSecond>().StartSaving();
	}

	[HideInInspector]
	public bool screenCaptured;
	public bool sharedPicture;
	public bool shareScreenOpened;
	public float shareScreenStartTime;

	[HideInInspector]
	public Sprite screenShotSprite;
	public Texture2D snapShot;
	private bool loadSnapShotDone;
	[HideInInspector]
	public Texture2D tex2d;

	public Image tutorialBlind;
	public Transform fingerTap;
	public Transform goTap;
	public bool zoomIn;
	public int tutorialStep;
	public bool tutorialPaused;
	public bool tutorialAbleToContinue;
	public Transform enemyTutorial, obsTutorial, coinTutorial;

	public bool canAddDistance;

	public void TakeScreenCaptureAfter(float second)
	{
		if(TG_PlayerManager.instance.mainCharControl == null)
		{
			return;
		}

		Invoke("CaptureScreenShot", second);
	}

	public void ScreenCapture()
	{
		if(TG_PlayerManager.instance.mainCharControl == null)
		{
			return;
		}
	}

	public void CaptureScreenShot()
	{
		if(TG_PlayerManager.instance == null || TG_PlayerManager.instance.mainCharControl == null)
		{
			return;
		}

		StartCoroutine(TakeSnapShot(Screen.width, Screen.height));
	}

	public void StartLoadingScreenShot()
	{
		LoadSnapShot();
	}

	public void LoadScreenShot()
	{
		bool snapShotExists = false;

		string path = Application.persistentDataPath + "/capturedss.png";
		FileInfo fileInfoLocal = new FileInfo(path);
		if(fileInfoLocal != null && fileInfoLocal.Exists)
		{
			snapShotExists = true;
		}
		else
		{
			path = "capturedss.png";
			FileInfo fileInfoPublic = new FileInfo(path);
			if(fileInfoPublic != null && fileInfoPublic.Exists)
			{
				snapShotExists = true;
			}
		}


		if(snapShotExists)
		{
			byte[] bytes = File.ReadAllBytes(path);

			Texture2D tex2dLoaded = new Texture2D(2, 2, TextureFormat.RGB24, false);
			tex2dLoaded.LoadImage(bytes);

			if(screenShotSprite != null)
			{
				Destroy(screenShotSprite);
			}
			screenShotSprite = Sprite.Create(tex2dLoaded, new Rect(0,0,tex2dLoaded.width,tex2dLoaded.height), new Vector2(0.5f, 0.5f), 1.0f);
		}

	}

	private IEnumerator TakeSnapShot(int width, int height)
	{
		yield return new WaitForEndOfFrame();

		tex2d = new Texture2D(width, height, TextureFormat.RGB24, false);

		yield return new WaitForEndOfFrame();
		tex2d.ReadPixels(new Rect(0,0, width, height), 0, 0);
	}

	public void LoadSnapShot()
	{
		if(tex2d != null && !loadSnapShotDone)
		{
			tex2d.Apply();

			if(snapShot != null)
			{
				Destroy(snapShot);
				snapShot = null;
			}
			snapShot = tex2d;

			if(screenShotSprite != null)
			{
				Destroy(screenShotSprite);
			}
			screenShotSprite = Sprite.Create(tex2d, new Rect(0,0,tex2d.width,tex2d.height), new Vector2(0.5f, 0.5f), 100.0f);
			loadSnapShotDone = true;
		}
	}
}
