// The run's gameplay through the start's own scene: taps, pick-ups, hazards, letters,
// friends' signs and the tutorial. Hazards and pick-ups are copies of the scene's own prefabs set in the
// hero's way, as the creators set them; Play's careful player jumps the gaps and punches where a run must go far.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Each test builds its own Play in a using block, so the data folder is deleted and the log sink
/// restored when the test ends. Tests share the game's singletons, which is why Play's assembly
/// attribute turns off parallel test runs.
/// </summary>
public class GameplayTests
{
	/// <summary>
	/// These shorthands read the singleton instance on every access instead of caching it, so they
	/// follow whatever instance the latest boot or scene load made.
	/// </summary>
	static TG_StaticVars SV => TG_StaticVars.instance;
	static TG_PlayerManager PM => TG_PlayerManager.instance;
	static TG_Statistic ST => TG_Statistic.instance;
	/// <summary>
	/// Hero is whoever leads the team now; once a follower takes the lead, this returns the
	/// follower.
	/// </summary>
	static TG_CharacterController Hero => PM.mainCharControl;

	//	a game whose run has just started (tutorial off unless asked)
	static Play Run (bool tutorial = false, Action beforeStart = null)
	{
		var play = new Play ();
		// The two seconds let the start-up menus come in before anything is clicked.
		play.Do ("wait 2");
		// TutorialOff works through the settings menu, so it has to come before the first TapJump
		// starts the run.
		if (!tutorial)
			play.TutorialOff ();
		// beforeStart runs once the menu is ready but before the starting tap, so the settings it
		// changes are already in place when the run begins.
		beforeStart?.Invoke ();
		// The first TapJump starts the run, which is half a second old when Play is returned.
		play.Do ("click TapJump\nwait 0.5");
		return play;
	}

	//	a copy of a scene prefab dx ahead of the leader, as the creators place them
	static GameObject Ahead (GameObject prefab, float dx, float dy = 0f)
	{
		// Instantiate adds "(Clone)" to the copy's name, so the next line sets the prefab's plain
		// name back.
		GameObject g = Object.Instantiate (prefab);
		g.name = prefab.name;
		// worldPositionStays is true, and the tests later find pieces among ObjectParent's
		// children, as with the letters and coins.
		g.transform.SetParent (SV.ObjectParent.transform, true);
		// The offset is taken from the hero, so dx 3 places the copy three units ahead of the hero
		// at the same height.
		g.transform.position = Hero.transform.position + new Vector3 (dx, dy, 0f);
		return g;
	}

	static GameObject FoePrefab => TG_EnemyManager.instance.enemyPrefabs [0];
	static GameObject CratePrefab => TG_ThemeManager.instance.currentTheme.obstaclePrefabs [0];
	/// <summary>
	/// The barrel prefab comes from the TG_EnemyPushBarrel component on the pusher foe's prefab,
	/// not from a list of its own.
	/// </summary>
	static GameObject BarrelPrefab => TG_EnemyManager.instance.enemyBarrelPrefabs [0].GetComponent<TG_EnemyPushBarrel> ().barrelPrefab;

	// ---- the jobs

	[Fact]
	public void APunchKnocksTheFoeAheadAndFiveKillsBringANewHeroUntilTheTeamIsFull ()
	{
		using var play = Run ();
		string bar = "";
		for (int kill = 1; kill <= 5; kill++)
		{
			// Each kill gets a fresh foe three units ahead, within punch reach.
			TG_EnemyController foe = Ahead (FoePrefab, 3f).GetComponent<TG_EnemyController> ();
			play.Do ("click TapAttack\nwait 0.1");
			// After 0.1 s the foe must be dead and moving up, which shows it was knocked rather
			// than only removed.
			Assert.True (foe.dead && foe.GetComponent<Rigidbody> ().velocity.y > 0f);	//	knocked off, flying
			Assert.Equal (kill, ST.enemyKilledCurrent);
			bar = play.Do ("show");
			// Kills one to four show their k/5 progress in the bar. At the fifth kill the bar
			// output is checked for the new-hero panel instead.
			if (kill < 5)
				Assert.Contains ("\"" + kill + "/5\"", bar);
			play.Do ("wait 0.3");
		}
		Assert.Contains ("NewHeroJoins: \"A new hero joins the team!\" \"Welcome!\"", bar);
		// With the panel open the game stands nearly still, and no hero has joined before the
		// button is pressed.
		Assert.True (Time.timeScale < 0.01f);
		Assert.Single (PM.allPlayers);

		play.Do ("click NewHeroButton\nwait 0.5");
		Assert.Equal (2, PM.allPlayers.Count);
		Assert.Equal (1f, Time.timeScale);
		Assert.Contains ("\"Team full!\"", play.Do ("show"));	//	two costumes unlocked: the team is full
	}

	[Fact]
	public void CoinsOnRoofsAndInArcsBetweenBuildingsAddUpDoubledByTheReward ()
	{
		// The test builds Play by hand rather than through Run, because the reward flag has to be
		// set before the in-game scene loads.
		using var play = new Play ();
		play.Do ("wait 2");
		play.TutorialOff ();
		TG_GameManager.instance.rewardCoinsDouble = true;	//	the lucky spin's flag, read when the run's scene loads
		SceneManager.LoadScene (TG_GameManager.instance.inGameScene);
		play.Do ("wait 1\nclick TapJump");
		// The flag is cleared once used, so the doubling lasts for one run only.
		Assert.False (TG_GameManager.instance.rewardCoinsDouble);

		int fromRoofs = 0, fromArcs = 0;
		// The loop runs at most 20 s at 60 frames a second, and stops early on death or once both
		// kinds of coin have been taken.
		for (int f = 0; f < 60 * 20 && !Hero.dead && (fromRoofs == 0 || fromArcs == 0); f++)
		{
			//	the coins by the hero, and whether they hang in an arc or stand on a roof's layout
			Vector3 at = Hero.transform.position;
			// Only coins within three units are sampled before each frame. A coin whose parent is
			// named "coinParent" counts as an arc coin; any other counts as a roof coin.
			var near = SV.ObjectParent.GetComponentsInChildren<TG_Coin> ().Where (c => Vector3.Distance (c.transform.position, at) < 3f)
				.Select (c => (c, arc: c.transform.parent.name == "coinParent")).ToList ();
			int before = ST.coinCurrent;
			play.Step ();
			// A coin counts as taken if it went inactive during this frame.
			var taken = near.Where (x => !x.c.gameObject.activeInHierarchy).ToList ();
			fromArcs += taken.Count (x => x.arc);
			fromRoofs += taken.Count (x => !x.arc);
			// Each coin adds 2 while the reward is on; for example, two coins taken in one frame
			// raise coinCurrent by 4.
			Assert.Equal (before + 2 * taken.Count, ST.coinCurrent);
		}
		Assert.True (fromRoofs > 0 && fromArcs > 0, "roofs " + fromRoofs + ", arcs " + fromArcs);
	}

	[Fact]
	public void APowerUpBoxOpensItsPanelWhoseButtonGivesThePowerUp ()
	{
		using var play = Run ();
		// The box is placed two units ahead, so the hero reaches it within the half-second wait.
		Ahead (SV.powerupPrefab, 2f);
		play.Do ("wait 0.5");
		// Panels is indexed by the picked power-up; for example, powerUpPicked 4 gives
		// "ShootDronePowerUp".
		string panel = Play.Panels [PM.powerUpPicked];
		Assert.True (play.Logged ("[screen] " + panel + " shown"));
		Assert.True (Time.timeScale < 0.01f);
		// Picking up the box only opens the panel. The power-up itself waits for the button.
		Assert.False (PM.powerUpOn);

		play.Do ("click " + panel + "Button\nwait 0.5");
		Assert.True (PM.powerUpOn);
		Assert.Equal (1f, Time.timeScale);
		Assert.True (play.Logged ("[screen] " + panel + " hidden"));
		// The fuel slider comes in together with the power-up.
		Assert.True (SV.inGameMenuBar.sliderFuelObject.activeSelf);
	}

	[Fact]
	public void AnObstacleCostsALoneLeaderTheRunAndTheResultScreenFollows ()
	{
		using var play = Run ();
		TG_ObstacleController crate = Ahead (CratePrefab, 3f).GetComponent<TG_ObstacleController> ();
		play.Do ("wait 0.6");
		Assert.True (Hero.dead);
		// The crate kills a lone leader and stays standing itself.
		Assert.False (crate.dead);
		play.Do ("wait 1.5");
		Assert.True (play.Logged ("[screen] ResultScreen shown"));
	}

	[Fact]
	public void TakenLettersLightUpInTheBarAndTheFinishedWordStartsANewOne ()
	{
		// An interval of 0 and a chance of 100 make a letter appear straight away; both are set
		// before the run starts.
		using var play = Run (beforeStart: () => { SV.createTextEvery = 0f; SV.textChanceAppears = 100f; });
		string word = SV.textCurrent;
		//	the game sets the word's next letter over a roof ahead
		play.Drive (6f, () => SV.ObjectParent.GetComponentsInChildren<TG_Letter> ().Length > 0);
		TG_Letter made = SV.ObjectParent.GetComponentsInChildren<TG_Letter> ().First ();
		Assert.Equal (word.Substring (0, 1), made.text.text);
		// The game's letter must sit five units above the middle of one of the buildings.
		Assert.Contains (SV.GroundParent.GetComponentsInChildren<TG_Building> (), b => Vector3.Distance (b.posMid + Vector3.up * 5f, made.transform.position) < 0.01f);

		for (int i = 0; i < word.Length; i++)
		{
			// Each copy carries the word's next character and is placed 1.5 units ahead, so the
			// letters are taken in order, one every 0.2 s.
			Ahead (SV.textPrefab, 1.5f).GetComponent<TG_Letter> ().text.text = word.Substring (i, 1);
			play.Drive (0.2f);
			Assert.Equal (i + 1, SV.textIndex);
			var bar = SV.letterScreen.textParent.GetComponentsInChildren<UnityEngine.UI.Text> (true);
			// A lit letter is white, so after i + 1 pickups exactly i + 1 letters in the bar are
			// white.
			Assert.Equal (i + 1, bar.Count (t => t.color == Color.white));	//	lit
			Assert.True (play.Logged ("[screen] LetterBar shown"));
		}
		play.Drive (2.5f);
		Assert.False (Hero.dead);
		// Finishing the word resets the index. The next word is taken from textsCollect and shown
		// unlit, letter by letter.
		Assert.Equal (0, SV.textIndex);
		Assert.Contains (SV.textCurrent, SV.textsCollect);
		var fresh = SV.letterScreen.textParent.GetComponentsInChildren<UnityEngine.UI.Text> (true);
		Assert.Equal (SV.textCurrent, string.Concat (fresh.Select (t => t.text)));
		Assert.DoesNotContain (fresh, t => t.color == Color.white);
	}

	[Fact]
	public void WithFacebookLoggedInFriendsSignsStandAtTheirBestDistancesAndPassingShowsTheText ()
	{
		using var play = new Play ();
		// Logging in to Facebook through the menus is what puts the friends' signs in the run.
		play.Do ("wait 2\nclick FacebookButton\nwait 1\nclick FacebookLoginButton\nwait 2\nclick FacebookCloseButton");
		play.TutorialOff ();
		// Sky foes and missiles start only after 1000 m, so neither can end the drive to the first
		// sign.
		SV.startSpawningEnemySkyAfterDist = SV.startSpawningMissileAfterDist = 1000f;
		play.Do ("click TapJump");
		// Single also checks that each friend has exactly one sign.
		TG_Papan ana = SV.papans.Single (p => p.playerName.text == "Ana");
		Assert.Equal ("150m", ana.distance.text);
		Assert.Equal ("320m", SV.papans.Single (p => p.playerName.text == "Budi").distance.text);

		play.Drive (20f, () => ana.passed);
		Assert.True (ana.placedPos && ana.gameObject.activeSelf);
		Assert.InRange (ana.transform.position.x, 139.5f, 140.5f);	//	the run starts at x -10: 150 m is x 140
		// A line two units straight down from the sign hits the ground layer, so the sign stands
		// on a roof.
		Assert.True (Physics.Linecast (ana.transform.position, ana.transform.position + Vector3.down * 2.01f, SV.layerMaskGround));
		Assert.True (ana.passed);
		Assert.Contains ("TextPassed: \"You passed Ana\"", play.Do ("show"));
	}

	[Fact]
	public void TheTutorialStopsAtEachStepWithTheBalloonAndTapsCarryItOn ()
	{
		using var play = Run (tutorial: true);
		string[] texts = { "Foes ahead!", "Grab the coins", "Watch out for obstacles!", "Tap to jump", "Tap again in the air", "You are ready." };
		for (int step = 0; step < texts.Length; step++)
		{
			// The condition is checked before each frame, so the drive stops as soon as the
			// tutorial pauses.
			play.Drive (15f, () => SV.tutorialPaused);
			Assert.Equal (step, SV.tutorialStep);
			Assert.Equal (0f, Time.timeScale);
			// The show output is read after a wait of one second while paused. Its BalloonChat
			// line, indented by two spaces, must begin with the step's text.
			Assert.StartsWith ("BalloonChat: \"" + texts [step], play.Do ("wait 1\nshow").Split ('\n').Single (l => l.StartsWith ("  BalloonChat")).Trim ());
			// A tap on TapAttack resumes the game and moves the tutorial to its next step.
			play.Do ("click TapAttack");
			Assert.False (SV.tutorialPaused);
			Assert.Equal (step + 1, SV.tutorialStep);
		}
		Assert.False (SV.tutorialOn || TG_GameManager.instance.tutorialOn);
		Assert.Equal (1f, Time.timeScale);
		Assert.True (ST.enemyKilledCurrent >= 1);	//	the tutorial foe, punched at the end of step 0
	}

	// ---- the rules the jobs rest on

	//	a foe punched in reach, its kill counted
	static void Punch (Play play, float dx = 3f)
	{
		Ahead (FoePrefab, dx);
		// The 0.4 s wait lets the punch land and the kill be counted before the caller checks.
		play.Do ("click TapAttack\nwait 0.4");
	}

	[Fact]
	public void ANewHeroNeedsFiveKillsPerHeroAndTheTeamStopsAtTheSmallerOfMaxHeroesAndUnlockedCostumes ()
	{
		using var play = Run ();
		Assert.Equal (5, ST.enemyNeededToBeKilledToGetNewHero);
		PM.PickRandomCostume ();
		PM.CreateHeroBehindOfLeader ();
		// A second hero is made by hand here, and recounting gives 10 needed kills, five for each
		// hero.
		PM.CalculateEnemyNeededToBeKilledToGetNewHero (0);
		Assert.Equal (10, ST.enemyNeededToBeKilledToGetNewHero);

		//	a third costume unlocked: the kills needed bring the panel, and its hero joins in front
		TG_CostumeManager.instance.allCostumes [2].isLocked = false;
		// With 9 of the 10 kills done, one punch reaches the target, and the need rises to 15 for
		// three heroes.
		ST.enemyKilledCountToGetNewHero = 9;
		Punch (play);
		Assert.True (SV.newHeroJoinsUI.gameObject.activeSelf);
		Assert.Equal (15, ST.enemyNeededToBeKilledToGetNewHero);
		play.Do ("click NewHeroButton\nwait 0.2");
		Assert.Equal (3, PM.allPlayers.Count);
		// The new hero takes the third costume and becomes the leader, so it joins in front.
		Assert.Equal (TG_CostumeManager.instance.allCostumes [2], Hero.costume);

		//	the team at its cap stops joining
		PM.maxHeroes = 3;
		// maxHeroes now equals the team's size, so even reaching 15 kills leaves the panel closed.
		ST.enemyKilledCountToGetNewHero = 14;
		Punch (play);
		Assert.False (SV.newHeroJoinsUI.gameObject.activeSelf);
	}

	[Fact]
	public void EachPowerUpChangesHowTheLeaderMovesOrFightsUntilItEnds ()
	{
		using var play = Run ();
		// A duration of one second lets each power-up end within the drives below.
		PM.powerUpDuration = 1f;
		play.Drive (2f);	//	full speed
		// rides follows the order of Panels; a null entry means that power-up shows no ride screen
		// to check.
		string[] rides = { "Bike", null, "Plane", "Horsey", null, "Ufo" };
		for (int k = 0; k < rides.Length; k++)
		{
			PM.powerUpPicked = k;
			PM.GivePowerUp ();	//	as the panel's button gives it
			float top = -100f, rise = 0f;
			// The condition always returns false, so it runs every frame for 0.7 s and only
			// records the highest position and fastest rise.
			play.Drive (0.7f, () => { top = Mathf.Max (top, Hero.transform.position.y); rise = Mathf.Max (rise, Hero.GetComponent<Rigidbody> ().velocity.y); return false; });
			Assert.True (PM.powerUpOn);
			// After 0.7 of the one-second duration, the fuel slider is below half.
			Assert.True (SV.inGameMenuBar.sliderFuel.value < 0.5f && SV.inGameMenuBar.sliderFuelObject.activeSelf, "power-up " + k);
			if (rides [k] != null)
				Assert.True (play.Logged ("[screen] " + rides [k] + " shown"));
			if (k == 0 || k == 2)
				Assert.True (Hero.hSpeed > Hero.hSpeedMax);	//	faster
			if (k == 1 || k == 2 || k == 5)
				Assert.True (top > 1.5f && !Hero.GetComponent<Rigidbody> ().useGravity);	//	flying over the roofs (their tops are under 0)
			if (k == 1)
				Assert.True (PM.drone.gameObject.activeSelf);
			if (k == 3)
				Assert.True (rise > Hero.vSpeed * 1.2f);	//	the horsey bounces higher than a jump
			if (k == 4)
				Assert.Contains (Object.FindObjectsOfType<TG_Bullet> (), b => b.gameObject.activeInHierarchy && b.moving);

			// The drive waits up to one second for the power-up to end on its own.
			play.Drive (1f, () => !PM.powerUpOn);
			Assert.False (PM.powerUpOn || Hero.bikeOn || Hero.flyOn || Hero.planeOn || Hero.horseyOn || Hero.ufoOn || PM.shootDrone.gameObject.activeSelf);
			if (rides [k] != null)
				Assert.True (play.Logged ("[screen] " + rides [k] + " hidden"));
			Assert.True (Hero.invincible && !SV.inGameMenuBar.sliderFuelObject.activeSelf);
			// One second of plain running separates one power-up from the next.
			play.Drive (1f);
		}
		Assert.False (Hero.dead);
	}

	[Fact]
	public void AFlyingLeaderGoesUnderTheCeilingOfAnInsideBuilding ()
	{
		using var play = Run ();
		// The inside building is made to come after half a second instead of its usual wait.
		SV.GroundParent.GetComponent<TG_CreateGrounds> ().delayBeforeCreateInsideBuilding = 0.5f;
		PM.powerUpDuration = 30f;
		// Index 5 is the ufo, and its 30 s duration keeps it on for the whole test.
		PM.powerUpPicked = 5;
		PM.GivePowerUp ();
		TG_Building inside = null;
		// The assignment inside the condition keeps the first inside building found, so the next
		// drive can run until the hero is past its end.
		play.Drive (5f, () => (inside = SV.GroundParent.GetComponentsInChildren<TG_Building> ().FirstOrDefault (b => b.insideBuilding)) != null);
		play.Drive (10f, () => Hero.transform.position.x > inside.posEnd.x);
		Assert.True (Hero.transform.position.x > inside.posEnd.x && Hero.ufoOn);
	}

	[Fact]
	public void TheShootingDronesBulletsKnockFoesObstaclesBarrelsAndMissiles ()
	{
		using var play = Run ();
		PM.powerUpPicked = 4;
		PM.GivePowerUp ();
		// The foe, crate and barrel stand 6, 9 and 12 units ahead, and a missile is added. The
		// bullets alone have to stop all four within one second.
		TG_EnemyController foe = Ahead (FoePrefab, 6f).GetComponent<TG_EnemyController> ();
		TG_ObstacleController crate = Ahead (CratePrefab, 9f).GetComponent<TG_ObstacleController> ();
		TG_BarrelRigidBody barrel = Ahead (BarrelPrefab, 12f).GetComponent<TG_Barrel> ().body;
		TG_MissileManager.instance.CreateMissile ();
		TG_Missile missile = Object.FindObjectsOfType<TG_Missile> ().Single (m => m.gameObject.activeInHierarchy);
		play.Do ("wait 1");
		Assert.True (foe.dead && crate.dead && barrel.dead && !missile.canHit);
		// Only the foe counts as a kill.
		Assert.Equal (1, ST.enemyKilledCurrent);
		Assert.False (Hero.dead || Hero.invincible);
	}

	[Fact]
	public void AFoeTheDroneShootsFliesOffPastTheNextBulletsAndTheCrateBehindItIsShot ()
	{
		using var play = Run ();
		// Starting at full speed fixes how quickly the hero reaches the foe and the crate 17 units
		// ahead.
		Hero.hSpeed = Hero.hSpeedMax;
		PM.powerUpPicked = 4;
		PM.GivePowerUp ();
		TG_EnemyController foe = Ahead (FoePrefab, 5f).GetComponent<TG_EnemyController> ();
		TG_ObstacleController crate = Ahead (CratePrefab, 17f).GetComponent<TG_ObstacleController> ();
		play.Do ("wait 0.03\nclick TapJump");	//	the next bullets rise with the hero into the foe's way up
		float start = foe.transform.position.y, top = start;
		// Host.Step advances one frame without the careful player, so nothing else jumps or
		// punches while the foe's height is tracked for 60 frames.
		for (int f = 0; f < 60; f++, top = Mathf.Max (top, foe.transform.position.y))
			Host.Step ();
		Assert.True (top > start + 5f, "the foe rose " + (top - start));
		play.Do ("wait 1");
		Assert.True (crate.dead);
		Assert.False (Hero.dead || Hero.invincible);
	}

	[Fact]
	public void AHitLeaderIsSavedByTheShieldThenTheExtraLifeThenAFollowerLeadsOnAndARideIsLostInstead ()
	{
		using var play = new Play ();
		play.Do ("wait 2");
		play.TutorialOff ();
		TG_GameManager gm = TG_GameManager.instance;
		// The three rewards are set before the scene loads, in the same way as the coin reward.
		gm.rewardShield = gm.rewardExtraLife = gm.rewardStart2Hero = true;
		SceneManager.LoadScene (gm.inGameScene);
		play.Do ("wait 0.5\nclick TapJump\nwait 0.5");
		Assert.True (PM.shieldOn && PM.extraLifeOn);
		Assert.Equal (2, PM.allPlayers.Count);

		// A crate 2.5 units ahead is hit within 0.4 s. The three hits use up the shield, then the
		// extra life, then the leader.
		Ahead (CratePrefab, 2.5f);
		play.Do ("wait 0.4");
		Assert.False (PM.shieldOn);	//	the shield took it
		Assert.True (Hero.invincible && PM.extraLifeOn);
		Assert.Equal (2, PM.allPlayers.Count);
		play.Drive (2.1f);

		Ahead (CratePrefab, 2.5f);
		play.Do ("wait 0.4");
		Assert.False (PM.extraLifeOn);	//	the extra life took it: time stands still on its panel
		Assert.True (Time.timeScale < 0.01f && play.Logged ("[screen] ExtraLife shown"));
		play.Do ("click ExtraLifeButton\nwait 0.5");
		Assert.Equal (1f, Time.timeScale);
		Assert.True (play.Logged ("[screen] ExtraLife hidden"));
		Assert.Equal (2, PM.allPlayers.Count);
		play.Drive (2.1f);

		// The follower's costume is recorded before the third hit, so the test can check that this
		// follower leads afterwards.
		TG_Costume follower = PM.allPlayers [1].costume;
		Ahead (CratePrefab, 2.5f);
		play.Do ("wait 0.4");
		Assert.Single (PM.allPlayers);	//	the follower leads on, briefly invincible
		Assert.Equal (follower, Hero.costume);
		Assert.True (Hero.invincible && !Hero.dead);
		// A crate met during that brief invincibility doesn't kill.
		Ahead (CratePrefab, 2.5f);
		play.Do ("wait 0.4");
		Assert.False (Hero.dead);
		play.Drive (2.1f);

		// Index 2 is the plane. The missile's hit costs the plane instead of the hero.
		PM.powerUpPicked = 2;	//	the plane is lost instead of the hero
		PM.GivePowerUp ();
		play.Do ("wait 1");	//	up at the plane's height
		TG_MissileManager.instance.CreateMissile ();
		TG_Missile missile = Object.FindObjectsOfType<TG_Missile> ().Single (m => m.gameObject.activeInHierarchy);
		play.Do ("wait 1");
		Assert.False (PM.powerUpOn || Hero.dead || missile.canHit);
	}

	[Fact]
	public void AMissileFliesAfterItsSignAPushersAttackEventRollsItsBarrelAndTheLaserHurtsOnlyWhileOn ()
	{
		// Missiles may come from distance 0, each after 0.3 s, with its sign shown one second
		// before it.
		using var play = Run (beforeStart: () => { SV.startSpawningMissileAfterDist = 0f; SV.delayMissileSpawn = 0.3f; SV.delayMissileShow = 1f; });
		TG_MissileSign sign = null;
		// punch is false, so the careful player won't punch what stands ahead.
		play.Drive (1f, () => (sign = Object.FindObjectOfType<TG_MissileSign> ()) != null, false);
		Assert.Null (Object.FindObjectOfType<TG_Missile> ());
		// With the shield on, the missile's hit shows up as a lost shield instead of the end of
		// the run.
		PM.shieldOn = true;
		play.Drive (1.5f, () => Object.FindObjectOfType<TG_Missile> () != null, false);
		Assert.False (sign.gameObject.activeSelf);	//	the sign gives way to its missile
		play.Drive (1f, () => !PM.shieldOn, false);
		Assert.False (PM.shieldOn);	//	the missile got the leader, standing on its roof
		// Stops any more missiles, so none takes the shields set later.
		SV.startSpawningMissileAfterDist = 1000f;
		TG_MissileManager.instance.startMissileCountDown = false;

		SV.delayEnemySkyBeforeShoot = 0.2f;
		TG_EnemyPushBarrel pusher = Ahead (TG_EnemyManager.instance.enemyBarrelPrefabs [0], 18f).GetComponent<TG_EnemyPushBarrel> ();
		pusher.CreateBarrel ();
		TG_Barrel barrel = pusher.barrel.GetComponent<TG_Barrel> ();
		// barrelScript is set once the attack animation starts. The barrel starts to roll only at
		// the animation's event, about 0.25 s later.
		play.Drive (2f, () => pusher.animEvent.barrelScript != null);	//	the hero in range: the attack animation starts
		Assert.False (barrel.startRolling);
		play.Do ("wait 0.25");
		// A negative x velocity rolls the barrel back toward the hero, who runs toward rising x.
		Assert.True (barrel.startRolling && barrel.body.GetComponent<Rigidbody> ().velocity.x < 0f);

		PM.shieldOn = true;
		TG_EnemyManager.instance.CreateEnemyInTheSky ();
		TG_LaserAnimationEvent laser = Object.FindObjectsOfType<TG_LaserAnimationEvent> ().First (l => l.gameObject.activeInHierarchy);
		// The laser must stay on for about half a second, checked to one decimal place.
		play.Drive (3f, () => laser.checkTargetOn);
		float on = Time.time;
		play.Drive (1f, () => !laser.checkTargetOn);
		Assert.Equal (0.5f, Time.time - on, 1);
		Assert.False (PM.shieldOn);	//	the laser got the leader while on

		PM.shieldOn = true;
		// Invincibility from the laser's hit is cleared, so only the laser being off can explain
		// why the shield stays on.
		Hero.invincible = false;
		play.Do ("wait 0.5");
		Assert.True (PM.shieldOn);	//	off, it goes through
		Assert.True (laser.transform.lossyScale.x > 1000f);
	}

	[Fact]
	public void KnockedBarrelsGoBackToThePoolAndComeBackNew ()
	{
		using var play = Run ();
		// The barrel 25 units behind is pooled at once, by the first 0.1 s wait.
		TG_Barrel behind = Ahead (BarrelPrefab, -25f).GetComponent<TG_Barrel> ();	//	left behind, off the screen
		TG_Barrel barrel = Ahead (BarrelPrefab, 3f).GetComponent<TG_Barrel> ();
		play.Do ("click TapAttack\nwait 0.1");
		Assert.False (behind.gameObject.activeSelf);
		Assert.True (barrel.body.dead && !barrel.body.canHit);
		play.Do ("wait 2");
		// Two seconds after the punch the barrel is pooled, and it comes back able to hit and not
		// dead.
		Assert.False (barrel.gameObject.activeSelf);	//	pooled after its knock-out time, made new
		Assert.True (barrel.body.canHit && !barrel.body.dead);
	}

}
