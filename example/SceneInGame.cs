// The "InGame" scene: camera and parallax layers, the hero, the world's managers, TG_StaticVars, the UI
// canvas (SceneUI.cs), TG_Initializer and the ground creator. Built inactive, then woken in an order that
// meets each Awake and Start.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void BuildInGame ()
	{
		EnsurePrefabs ();
		// screens is a static list that outlives a rebuild of this scene, and BuildHero and
		// BuildCanvas append to it below; clearing it first keeps entries from an earlier build
		// out of the list.
		screens.Clear ();
		// Gravity and the layer pairs below are global physics settings rather than scene objects,
		// so they stay in force after this scene is left; -30 is about three times Unity's default
		// of -9.81.
		Physics.gravity = new Vector3 (0f, -30f, 0f);
		// Each pair stops collisions between its two layers: player-layer bodies with each other,
		// bullets with players and with items, enemies with each other, and items with enemies.
		foreach (var (a, b) in new[] { (PlayerLayer, PlayerLayer), (BulletLayer, PlayerLayer), (BulletLayer, Item), (EnemyLayer, EnemyLayer), (Item, EnemyLayer) })
			Physics.IgnoreLayerCollision (a, b, true);

		//	camera; the parallax layers are its children and wake after TG_StaticVars (their Starts read the theme)
		GameObject cam = Root ("Main Camera");
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3 (0f, 0f, -10f);
		cam.AddComponent<Camera> ().orthographicSize = 10f;
		cam.AddComponent<TG_CameraFollowTarget> ();
		// Depth grows away from the camera at z = -10: background parent 70, clouds 60, then 50,
		// 40 and 30. The speed handed to each layer rises from 0.05 to 0.3 as its z comes nearer.
		GameObject backgroundParent = Go ("CanvasBackgroundParent", cam.transform, 0f, 0f, 70f);
		var layers = new List<GameObject> ();
		// Builds one inactive parallax child of the camera and sets minCount and speed before
		// anything wakes it, so the component's Awake and Start already see these values; the
		// object is queued in layers for activation at the end.
		GameObject Layer<T> (string name, float x, float y, float z, int minCount, float speed) where T : TG_CreateAnotherOnTheEnd
		{
			GameObject g = Go (name, cam.transform, x, y, z, false);
			T c = g.AddComponent<T> ();
			c.minCount = minCount;
			c.speed = speed;
			layers.Add (g);
			return g;
		}
		GameObject clouds = Layer<TG_CreateClouds> ("CloudParent", 0f, 0f, 60f, 6, 0.05f);
		GameObject bg2 = Layer<TG_CreateBackground2> ("Background2Parent", -18f, -5f, 50f, 6, 0.1f);
		GameObject bg1 = Layer<TG_CreateBackground1> ("Background1Parent", -18f, -6f, 40f, 6, 0.2f);
		GameObject bg0 = Layer<TG_CreateBackground0> ("Background0Parent", -18f, -7f, 30f, 6, 0.3f);

		GameObject hero = BuildHero ();

		GameObject detector = Root ("GroundDetector");
		detector.tag = "GroundDetector";
		GameObject tags = Root ("Tags");
		tags.AddComponent<TG_Tags> ();
		GameObject updater = Root ("Updater");
		updater.AddComponent<TG_Updater> ();
		GameObject objectParent = Root ("ObjectParent");
		objectParent.AddComponent<TG_ObjectParentUpdater> ();
		GameObject pool = Root ("Pooler");
		GameObject foregroundParent = Root ("ForegroundParent");
		// At z = -2 the foreground sits between the camera and the gameplay plane at z = 0; its
		// child gets the same speed, 0.3, as the nearest background layer.
		foregroundParent.transform.position = new Vector3 (-18f, -9f, -2f);
		GameObject foreground = Go ("Foreground", foregroundParent.transform, 0f, 0f, 0f, false);
		TG_CreateForeground fg = foreground.AddComponent<TG_CreateForeground> ();
		fg.minCount = 7;
		fg.speed = 0.3f;
		layers.Add (foreground);

		GameObject managers = Root ("WorldManagers");
		Transform m = managers.transform;
		TG_ObjectPooler pooler = Go ("ObjectPooler", m).AddComponent<TG_ObjectPooler> ();
		pooler.poolerParent = pool;
		Go ("ThemeManager", m).AddComponent<TG_ThemeManager> ().allThemePrefabs = new List<TG_Theme> { theme };
		TG_EnemyManager em = Go ("EnemyManager", m).AddComponent<TG_EnemyManager> ();
		em.maxEnemy = 3;
		em.enemyPrefabs = new List<GameObject> { foe };
		em.enemySkiesPrefabs = new List<GameObject> { flyingFoe };
		em.enemyBarrelPrefabs = new List<GameObject> { barrelPusher };
		TG_ObstacleManager om = Go ("ObstacleManager", m).AddComponent<TG_ObstacleManager> ();
		om.maxTotal = 2;
		// A new list copies the theme's obstacle references, so adding to or removing from
		// om.prefabs leaves the theme's own list as it was.
		om.prefabs = new List<GameObject> (theme.obstaclePrefabs);
		om.prefabsAir = new List<GameObject> ();
		TG_MissileManager mm = Go ("MissileManager", m).AddComponent<TG_MissileManager> ();
		mm.prefabMissile = missile;
		mm.prefabSign = missileSign;
		TG_PlayerManager pm = Go ("PlayerManager", m).AddComponent<TG_PlayerManager> ();
		pm.heroPrefab = follower;
		Transform h = hero.transform;
		// The four rides are looked up by the names BuildHero gives them. Transform.Find also
		// finds inactive children, but it returns null for a missing name, and .gameObject on null
		// throws.
		pm.bikeObject = h.Find ("Bike").gameObject;
		pm.planeObject = h.Find ("Plane").gameObject;
		pm.horseyObject = h.Find ("Horsey").gameObject;
		pm.ufoObject = h.Find ("Ufo").gameObject;
		// Passing true includes inactive children, which is needed because the drone and the
		// shooting drone are built inactive.
		pm.drone = h.GetComponentInChildren<TG_Drone> (true);
		pm.shootDrone = h.GetComponentInChildren<TG_ShootDrone> (true);
		pm.particlePlane = h.GetComponentInChildren<TG_ParticlePlane> (true);

		GameObject statics = Root ("StaticVars");
		TG_StaticVars sv = statics.AddComponent<TG_StaticVars> ();
		// The canvas builder receives sv before its scene fields are set and fills in the UI
		// references itself; the player, the parents and the tuning values follow here.
		GameObject canvas = BuildCanvas (sv);

		sv.player = hero;
		sv.CanvasBackgroundParent = backgroundParent;
		sv.CloudParent = clouds;
		sv.Background0Parent = bg0;
		sv.Background1Parent = bg1;
		sv.Background2Parent = bg2;
		sv.ObjectParent = objectParent;
		sv.ForegroundParent = foregroundParent;
		sv.prefabPapanFoto = papan;
		sv.papans = new List<TG_Papan> ();
		sv.textPrefab = letter;
		sv.textsCollect = new List<string> { "RUN", "HERO", "JUMP", "COINS", "ROOFS" };
		sv.createTextEvery = 60f;
		sv.coinPrefab = coin;
		sv.powerupPrefab = powerUp;
		sv.coinLayoutPrefabs = new List<GameObject> (coinLayouts);
		sv.markerPrefabs = new List<GameObject> ();
		sv.particlePuff = puff;
		sv.particleBoom = boom;
		sv.particleCrash = crash;
		sv.particlePow = new List<GameObject> (pows);
		// Layer 5 is Unity's built-in UI layer, the one BuildCanvas puts the canvas on. The ground
		// mask and layerFloor get the same one-bit mask built from the Ground layer index.
		sv.layerMaskUI = 1 << 5;
		sv.layerMaskGround = sv.layerFloor = 1 << Ground;
		//	the roofs, in world units
		sv.groundInitYViewPort = 0.3f;
		sv.groundDistanceMin = 25f; sv.groundDistanceMax = 45f; sv.diffGroundDistDecreaseBy = 0.5f; sv.diffGroundDistMin = 15f; sv.diffGroundDistRangeMax = 15f;
		sv.groundGapRangeMin = 2f; sv.groundGapRangeMax = 5f; sv.diffGroundGapIncreaseBy = 0.1f; sv.diffGroundGapMax = 7f; sv.diffGroundGapRangeMax = 3f;
		sv.groundHeightDiffMax = 2f; sv.diffHeightDiffIncreaseBy = 0.05f; sv.diffHeightDiffMax = 2.5f; sv.diffHeightDiffRangeMax = 2f;
		sv.diffInsideBuildingAppearsDecreaseBy = 0.5f;
		sv.diffInsideBuildingAppearsMin = 10f; sv.diffInsideBuildingAppearsRangeMax = 5f;
		sv.cloudSpeedMin = 0.5f; sv.cloudSpeedMax = 2f; sv.cloudYMin = 4f; sv.cloudYMax = 9f;
		//	hazards come later in the run
		sv.startSpawningEnemyBarrelAfterDist = 100f;
		sv.startSpawningMissileAfterDist = 150f;
		sv.startSpawningEnemySkyAfterDist = 200f;

		GameObject initializer = Root ("Initializer");
		initializer.AddComponent<TG_Initializer> ();

		GameObject grounds = Root ("Grounds");
		TG_CreateGrounds cg = grounds.AddComponent<TG_CreateGrounds> ();
		cg.player = hero;
		grounds.AddComponent<TG_BuildingCreator> ();
		grounds.AddComponent<TG_EnemyCreator> ();
		grounds.AddComponent<TG_ObstacleCreator> ();
		sv.GroundParent = grounds;

		// Unity runs an object's Awake inside the SetActive call that first activates it, so this
		// array's order is the Awake order: managers before the canvas, StaticVars, the
		// initializer and the grounds. Every Start runs later, before the first Update. The
		// camera's parallax children stay asleep here because each was itself built inactive.
		foreach (GameObject g in new[] { cam, hero, detector, tags, updater, objectParent, pool, foregroundParent, managers, canvas, statics, initializer, grounds })
			g.SetActive (true);
		foreach (GameObject g in layers)
			g.SetActive (true);
	}

	//	the leader: TG_StaticVars.player, with its power-up rides, drones and speech balloon
	static GameObject BuildHero ()
	{
		GameObject hero = Root ("Player");
		hero.tag = "Player";
		hero.layer = PlayerLayer;
		// The hero starts 10 units left of the camera's centre, which is at x = 0.
		hero.transform.position = new Vector3 (-10f, 0f, 0f);
		Sr (hero, 1f, 1.6f);
		Box (hero, 1f, 1.6f, 8f);
		Body (hero);
		hero.AddComponent<Animator> ();
		TG_CharacterController c = HeroController (hero, true);
		c.theme = theme;
		Transform h = hero.transform;

		// The speech balloon hangs 2.5 units above the hero, starts inactive and carries a Canvas
		// of its own for its text.
		GameObject balloon = Go ("BalloonChat", h, 0f, 2.5f, 0f, false);
		balloon.AddComponent<Canvas> ();
		c.balloonChatGameObject = balloon;
		c.balloonChatText = Txt (balloon.transform, "Text", "");

		GameObject drone = Go ("Drone", h, 0f, 0f, 0f, false);
		Sr (drone, 1f, 0.5f);
		drone.AddComponent<TG_Drone> ();

		GameObject shoot = Go ("ShootDrone", h, 0f, 0f, 0f, false);
		Sr (shoot, 0.8f, 0.5f);
		TG_ShootDrone sd = shoot.AddComponent<TG_ShootDrone> ();
		sd.prefabBullet = bullet;
		// Bullets leave from this child, which is offset one unit right and one unit up from the
		// shooting drone.
		sd.bulletOut = Go ("BulletOut", shoot.transform, 1f, 1f).transform;
		// The field named drone receives the shooting drone's Animator, not a GameObject.
		sd.drone = shoot.AddComponent<Animator> ();
		sd.charControl = c;

		GameObject plane = Go ("PlanePower", h);
		TG_ParticlePlane pp = plane.AddComponent<TG_ParticlePlane> ();
		pp.fire = Ps (plane.transform, "Fire");
		pp.smoke = Ps (plane.transform, "Smoke");

		// The rides sit 0.4 units below the hero's centre and start inactive. Their names must
		// match the Find calls here and in BuildInGame, or those lookups throw.
		foreach (string ride in new[] { "Bike", "Plane", "Horsey", "Ufo" })
			Sr (Go (ride, h, 0f, -0.4f, 0f, false), 1.6f, 1f);
		//	listed with the screens, so `show` and the log tell the speech balloon and the power-ups
		screens.AddRange (new[] { balloon, drone, shoot, h.Find ("Bike").gameObject, h.Find ("Plane").gameObject, h.Find ("Horsey").gameObject, h.Find ("Ufo").gameObject });
		return hero;
	}
}
