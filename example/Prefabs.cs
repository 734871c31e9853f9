// The prefabs the scenes and scripts instantiate, built once (Engine.CreatePrefab roots survive scene
// loads) and rebuilt after an Engine.Reset. World units: the camera is orthographic, size 10.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	const int Ground = 8, PlayerLayer = 9, EnemyLayer = 10, BulletLayer = 11, Item = 12;

	static GameObject built;	//	the last prefab made: null after an Engine.Reset
	static List<TG_Costume> costumes;
	static List<TG_Hostage> hostages;
	static TG_Theme theme;
	static GameObject follower, bullet, foe, barrelPusher, barrel, flyingFoe, missile, missileSign;
	static GameObject puff, boom, crash, fxHit, coin, powerUp, letter, papan, leaderboardItem, letterText;
	static List<GameObject> pows, coinLayouts, bonuses;

	static void EnsurePrefabs ()
	{
		if (built != null)
			return;

		string[] costumeNames = { "Runner", "Ninja", "Cowboy", "Pirate", "Astronaut", "Robot" };
		costumes = new List<TG_Costume> ();
		for (int i = 0; i < costumeNames.Length; i++)
		{
			TG_Costume c = Prefab ("Costume_" + costumeNames [i]).AddComponent<TG_Costume> ();
			c.id = "" + i;
			c.name = costumeNames [i];
			c.languageID = "Costume_" + i;
			c.isLocked = i >= 2;
			c.costumeSelectionPrefab = Preview ("Preview_" + costumeNames [i]);
			costumes.Add (c);
		}

		var hostageData = new (string name, int costume, int coin)[] { ("Princess", 2, 100), ("Grandpa", -1, 200), ("Puppy", 3, 150), ("Scientist", -1, 300) };
		hostages = new List<TG_Hostage> ();
		for (int i = 0; i < hostageData.Length; i++)
		{
			TG_Hostage h = Prefab ("Hostage_" + hostageData [i].name).AddComponent<TG_Hostage> ();
			h.id = "" + i;
			h.name = hostageData [i].name;
			h.languageID = "Hostage_" + i;
			h.bonusCostume = hostageData [i].costume >= 0 ? costumes [hostageData [i].costume] : null;
			h.bonusCoin = hostageData [i].coin;
			h.hostageSelectionPrefab = Preview ("Preview_" + hostageData [i].name);
			hostages.Add (h);
		}

		//	particles: pooled by name after StartSaving, or destroyed after their second
		puff = Particle ("Puff");
		boom = Particle ("Boom");
		crash = Particle ("Crash");
		fxHit = Particle ("FxHit");
		pows = new List<GameObject> { Particle ("Pow0"), Particle ("Pow1"), Particle ("Pow2") };

		//	pick-ups
		coin = CoinObject (null);
		powerUp = Prefab ("PowerUp", "PowerUp", Item);
		Sr (powerUp, 1f, 1f);
		Box (powerUp, 1f, 1f, 1f, true);
		powerUp.AddComponent<TG_PowerUp> ();
		powerUp.AddComponent<Rotate> ();
		letter = Prefab ("Letter", "Letter", Item);
		letter.AddComponent<Canvas> ();
		Box (letter, 1f, 1f, 1f, true);
		letter.AddComponent<TG_Letter> ().text = Txt (letter.transform, "Text", "A");
		coinLayouts = new List<GameObject> { CoinLayout ("CoinLayout0", 9, 0f), CoinLayout ("CoinLayout1", 7, 1.5f) };

		//	a friend's sign on a world-space canvas
		papan = Prefab ("PapanFoto");
		papan.AddComponent<Canvas> ();
		TG_Papan p = papan.AddComponent<TG_Papan> ();
		p.playerName = Txt (papan.transform, "PlayerName", "");
		p.distance = Txt (papan.transform, "Distance", "0m");
		p.image = Img (papan.transform, "Photo");

		//	a follower of the team (TG_PlayerManager sets it on the leader's path)
		follower = Prefab ("Hero", "Player", PlayerLayer);
		Sr (follower, 1f, 1.6f);
		Box (follower, 1f, 1.6f, 8f, true);
		Body (follower, false, true);
		follower.AddComponent<Animator> ();
		HeroController (follower, false);

		bullet = Prefab ("Bullet", null, BulletLayer);
		Sr (bullet, 0.5f, 0.2f);
		Box (bullet, 0.5f, 1f, 8f);	//	taller than its sprite: from a barrel's top to a missile's underside
		Body (bullet, false, true);	//	a moving collider: not a wall for what it knocks
		bullet.AddComponent<TG_Bullet> ().range = 15f;

		BuildHazards ();
		BuildTheme ();

		//	UI prefabs
		leaderboardItem = Prefab ("LeaderboardItem", null, 5);
		leaderboardItem.AddComponent<RectTransform> ();
		leaderboardItem.AddComponent<Image> ().sprite = Spr ();
		TG_LeaderboardItem li = leaderboardItem.AddComponent<TG_LeaderboardItem> ();
		li.images = new List<Image> { leaderboardItem.GetComponent<Image> () };
		li.rankText = Txt (leaderboardItem.transform, "Rank", "?");
		li.nameText = Txt (leaderboardItem.transform, "Name", "?");
		li.scoreText = Txt (leaderboardItem.transform, "Score", "?");
		li.playerImage = Img (leaderboardItem.transform, "Photo");

		letterText = Prefab ("LetterText", null, 5);
		letterText.AddComponent<RectTransform> ();
		letterText.AddComponent<Text> ().fontSize = 32;

		//	the lucky spin's rewards, named as TG_LuckySpin.GetReward reads them
		bonuses = new List<GameObject> ();
		foreach (string n in new[] { "ExtraLife", "Shield", "RandomPowerUp", "BoostStart250m", "BoostStart500m", "CoinsDouble", "CoinsTriple", "Start2Heroes", "Start3Heroes", "BadLuck" })
		{
			GameObject b = Prefab (n, null, 5);
			b.AddComponent<RectTransform> ().sizeDelta = new Vector2 (200f, 200f);
			b.AddComponent<Image> ().sprite = Spr (2f, 2f);
			Txt (b.transform, "Label", n);
			bonuses.Add (b);
		}

		built = bonuses [bonuses.Count - 1];
	}

	//	a costume's or hostage's preview: character on a locked or an unlocked base
	static GameObject Preview (string name)
	{
		GameObject g = Prefab (name, null, 5);
		g.AddComponent<RectTransform> ();
		TG_HeroSelection s = g.AddComponent<TG_HeroSelection> ();
		s.character = Go ("Character", g.transform, 0f, 0.3f);
		Sr (s.character, 1f, 1.6f);
		s.character.AddComponent<Animator> ();
		s.baseLocked = Go ("BaseLocked", g.transform, 0f, -0.6f);
		Sr (s.baseLocked, 1.2f, 0.3f);
		s.baseUnlocked = Go ("BaseUnlocked", g.transform, 0f, -0.6f);
		Sr (s.baseUnlocked, 1.2f, 0.3f);
		return g;
	}

	static GameObject Particle (string name)
	{
		GameObject g = Prefab (name);
		g.AddComponent<ParticleSystem> ();
		g.AddComponent<TG_DestroyAfterSecond> ();
		return g;
	}

	//	the coin prefab (parent null) or a coin inside a layout, named "Coin" either way (pooled by name)
	static GameObject CoinObject (Transform parent, float x = 0f, float y = 0f)
	{
		GameObject g = parent == null ? Prefab ("Coin", "Coin", Item) : Go ("Coin", parent, x, y);
		g.tag = "Coin";
		g.layer = Item;
		Sr (g, 0.8f, 0.8f);
		Box (g, 0.8f, 0.8f, 1f, true);
		g.AddComponent<TG_Coin> ();
		return g;
	}

	//	a coin layout standing on a roof: its trigger box gives the width, child 0 holds the coins
	static GameObject CoinLayout (string name, int count, float arc)
	{
		GameObject g = Prefab (name, null, Item);
		Box (g, 10f, 4f, 1f, true);
		g.AddComponent<TG_CoinsController> ();
		Transform group = Go ("Coins", g.transform).transform;
		for (int i = 0; i < count; i++)
		{
			float t = count > 1 ? (float)i / (count - 1) : 0.5f;
			CoinObject (group, -4f + 8f * t, 1.5f + arc * 4f * t * (1f - t));
		}
		return g;
	}

	static TG_CharacterController HeroController (GameObject g, bool leader)
	{
		TG_CharacterController c = g.AddComponent<TG_CharacterController> ();
		c.hitMask = 1 << EnemyLayer;
		c.leader = leader;
		return c;
	}

	//	a ground foe's body: tag Enemy, layer Enemy, a solid box on a rigidbody, an animator
	static GameObject FoeBody (string name, System.Type controller)
	{
		GameObject g = Prefab (name, "Enemy", EnemyLayer);
		g.AddComponent<Animator> ();
		Sr (g, 1f, 1.6f);
		Body (g);
		Box (g, 1f, 1.6f, 1f);
		var e = (TG_EnemyController)g.AddComponent (controller);
		e.fxHitPrefab = fxHit;
		e.fxHitPos = Go ("FxHitPos", g.transform, 0.5f, 0.5f).transform;
		e.groundMask = 1 << Ground;
		return g;
	}

	static void BuildHazards ()
	{
		foe = FoeBody ("Foe", typeof (TG_EnemyController));

		//	a barrel: the root rolls its body at the hero once the pusher's animation event says so
		barrel = Prefab ("Barrel");
		TG_Barrel tb = barrel.AddComponent<TG_Barrel> ();
		GameObject bb = Go ("BarrelBody", barrel.transform);
		bb.tag = "Barrel";
		bb.layer = EnemyLayer;
		Sr (bb, 1f, 1f);
		Body (bb);
		Box (bb, 1f, 1f, 1f);
		bb.AddComponent<Animator> ();
		TG_BarrelRigidBody br = bb.AddComponent<TG_BarrelRigidBody> ();
		br.barrelScript = tb;
		br.fxHitPrefab = fxHit;
		br.fxHitPos = bb.transform;
		tb.body = br;

		barrelPusher = FoeBody ("BarrelPusher", typeof (TG_EnemyPushBarrel));
		TG_EnemyPushBarrel pb = barrelPusher.GetComponent<TG_EnemyPushBarrel> ();
		pb.barrelPrefab = barrel;
		pb.barrelPlaceholder = Go ("BarrelPlaceholder", barrelPusher.transform, -1f).transform;
		pb.animEvent = barrelPusher.AddComponent<TG_EnemyPushBarrelAnimationEvent> ();
		barrelPusher.GetComponent<Animator> ().AddEvent ("attack", "GiveSpeedToBarrel", 0.2f);

		//	a flying foe: its own animator first; the laser child stands in for the shot
		flyingFoe = Prefab ("FlyingFoe", "Enemy", EnemyLayer);
		Animator fa = flyingFoe.AddComponent<Animator> ();
		fa.AddEvent ("attack", "ShootBullet");
		Sr (flyingFoe, 1.5f, 1f);
		TG_EnemySkyController sky = flyingFoe.AddComponent<TG_EnemySkyController> ();
		GameObject laser = Go ("Laser", flyingFoe.transform);
		laser.layer = EnemyLayer;
		Box (laser, 1f, 0.3f, 1f, true);
		Sr (laser, 1f, 0.3f).enabled = false;
		Animator la = laser.AddComponent<Animator> ();
		la.AddEvent ("attack", "CheckTargetOn");
		la.AddEvent ("attack", "CheckTargetOff", 0.5f);
		laser.AddComponent<TG_LaserAnimationEvent> ();
		sky.animator = fa;
		sky.bulletTransform = laser.transform;
		sky.bulletAnimator = la;
		flyingFoe.AddComponent<TG_EnemySkyAnimationEvent> ().bulletAnimator = la;

		missile = Prefab ("Missile", "Missile", EnemyLayer);
		Sr (missile, 1.5f, 0.5f);
		Body (missile, false);
		//	the hero's pivot is its middle: the box hangs under the missile, at the height it aims at (1.3 over the hero)
		Box (missile, 1.5f, 0.5f, 1f).center = new Vector3 (0f, -0.9f, 0f);
		TG_Missile m = missile.AddComponent<TG_Missile> ();
		m.fxHitPrefab = fxHit;
		m.fxHitPos = missile.transform;

		missileSign = Prefab ("MissileSign");
		Sr (missileSign, 1f, 1f);
		missileSign.AddComponent<Animator> ();
		missileSign.AddComponent<TG_MissileSign> ();
	}

	static GameObject Obstacle (string name, float w, float h)
	{
		GameObject g = Prefab (name, "Obstacle", EnemyLayer);
		Sr (g, w, h);
		g.AddComponent<Animator> ();
		Body (g);
		Box (g, w, h, 1f);
		TG_ObstacleController o = g.AddComponent<TG_ObstacleController> ();
		o.fxHitPrefab = fxHit;
		o.fxHitPos = Go ("FxHitPos", g.transform, 0f, h * 0.5f).transform;
		o.groundMask = 1 << Ground;
		return g;
	}

	//	a building part: a stretched box on the Ground layer, deep enough for a friend's sign (z 0.9) to find its roof
	static GameObject Part (string name, float h)
	{
		GameObject g = Prefab (name, null, Ground);
		g.AddComponent<MeshRenderer> ().size = new Vector3 (1f, h, 2f);
		Box (g, 1f, h, 2f);
		return g;
	}

	static List<GameObject> Sprites (string name, int count, float w, float h, float y = 0f)
	{
		var list = new List<GameObject> ();
		for (int i = 0; i < count; i++)
		{
			GameObject g = Prefab (name + i);
			g.transform.localPosition = new Vector3 (0f, y, 0f);
			Sr (g, w, h);
			list.Add (g);
		}
		return list;
	}

	static void BuildTheme ()
	{
		GameObject t = Prefab ("Theme_City");
		theme = t.AddComponent<TG_Theme> ();
		theme.id = "0";
		theme.name = "City";

		GameObject bg = Prefab ("Background");
		Sr (bg, 16f, 9f);
		bg.AddComponent<TG_BackgroundResizer> ();
		theme.backgroundPrefab = bg;

		theme.groundPrefabs = new List<TG_BuildingParts> ();
		for (int i = 0; i < 2; i++)
		{
			TG_BuildingParts parts = Prefab ("Parts" + i).AddComponent<TG_BuildingParts> ();
			parts.roof = Part ("Roof" + i, 1f);
			parts.roof.AddComponent<TG_WayPoint> ().isStartWayPoint = true;
			parts.body = Part ("Wall" + i, 30f);
			AutoTileTexture tile = parts.body.AddComponent<AutoTileTexture> ();
			tile.scaleX = tile.scaleY = 1f;
			parts.ceiling = Part ("Ceiling" + i, 1f);
			theme.groundPrefabs.Add (parts);
		}

		theme.building0ParallaxPrefab = Sprites ("Building0_", 2, 8f, 8f);
		theme.building1ParallaxPrefab = Sprites ("Building1_", 2, 8f, 10f);
		theme.building2ParallaxPrefab = Sprites ("Building2_", 2, 8f, 12f);
		theme.foregroundPrefabs = Sprites ("Foreground", 2, 6f, 2f);
		theme.cloudPrefabs = Sprites ("Cloud", 2, 4f, 2f);
		foreach (GameObject c in theme.cloudPrefabs)
			c.AddComponent<TG_Cloud> ();
		theme.birdPrefabs = Sprites ("Bird", 1, 0.6f, 0.4f);
		theme.birdPrefabs [0].AddComponent<Animator> ();
		theme.birdPrefabs [0].AddComponent<TG_Bird> ();
		theme.fencePrefabs = new List<GameObject> ();
		theme.bgObjectPrefabs = Sprites ("Bat", 1, 0.6f, 0.4f);
		TG_Bat bat = theme.bgObjectPrefabs [0].AddComponent<TG_Bat> ();
		bat.speed = 3f;
		bat.lifetime = 5f;
		bat.direction = new Vector3 (-1f, 0.2f, 0f);
		theme.obstaclePrefabs = new List<GameObject> { Obstacle ("Crate", 1.2f, 1.2f), Obstacle ("Antenna", 0.6f, 2f) };
	}
}
