// The run, jumping and the run's end from the start, and the rules they rest on.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class RunTests
{
	static TG_StaticVars Sv => TG_StaticVars.instance;
	static TG_Statistic St => TG_Statistic.instance;
	static TG_CharacterController Hero => TG_PlayerManager.instance.mainCharControl;

	static float ViewX (Vector3 p) => Camera.main.WorldToViewportPoint (p).x;

	[Fact]
	public void ATapStartsTheRunTheWorldKeepsComingAndTheDistanceCounts ()
	{
		using var play = new Play ();
		play.Do ("wait 2");
		play.TutorialOff ();
		string menu = play.Do ("wait 1\nshow");
		Assert.Contains ("screens: MainMenuBar, InGameMenuBar", menu);
		Assert.DoesNotContain ("PauseButton", menu);	//	the bar comes in at the first tap
		Assert.Equal (0f, St.distanceCurrent);

		//	a piece comes in when a row gets a child or one of its children jumps ahead (pooled and reused)
		var rows = new Dictionary<string, Transform> {
			{ "roofs", Sv.GroundParent.transform }, { "bg0", Sv.Background0Parent.transform }, { "bg1", Sv.Background1Parent.transform },
			{ "bg2", Sv.Background2Parent.transform }, { "clouds", Sv.CloudParent.transform },
			{ "fg", Sv.ForegroundParent.GetComponentInChildren<TG_CreateForeground> ().transform }, { "birds", Sv.ObjectParent.transform } };
		var seen = new Dictionary<Transform, float> ();
		var came = rows.Keys.ToDictionary (k => k, k => 0);
		void Track (bool count)
		{
			foreach (var row in rows)
				for (int i = 0; i < row.Value.childCount; i++)
				{
					Transform c = row.Value.GetChild (i);
					if (row.Key == "birds" && c.GetComponent<TG_Bird> () == null)
						continue;
					float x = ViewX (c.position);
					if (count && (!seen.TryGetValue (c, out float was) || x > was + 0.2f))
						came [row.Key]++;
					seen [c] = x;
				}
		}
		Track (false);

		play.Do ("click TapJump\nwait 1");
		string running = play.Do ("show");
		Assert.DoesNotContain ("MainMenuBar", running.Split ('\n') [1]);
		Assert.Contains ("InGameMenuBar: \"" + (int)St.distanceCurrent + " m\"", running);
		Assert.Contains ("PauseButton", running);
		float early = St.distanceCurrent;
		Assert.True (early > 1f, "distance " + early);

		play.Drive (12f, () => { Track (true); return false; });
		Assert.False (Hero.dead);
		Assert.True (St.distanceCurrent > early + 100f, "distance " + St.distanceCurrent);
		Assert.True (Sv.difficulty >= 2);
		foreach (var row in rows)
		{
			Assert.True (came [row.Key] >= 2, row.Key + ": " + came [row.Key] + " came");
			if (row.Key != "clouds" && row.Key != "birds" && row.Key != "fg")
				Assert.True (row.Value.GetComponentsInChildren<Renderer> (true).Max (r => ViewX (r.bounds.max)) > 1f, row.Key + " ends on screen");
		}
		//	the foreground's pieces stand end to end, the hidden ones too (a hidden piece's renderer has empty bounds)
		Transform fg = rows ["fg"];
		float w = fg.GetChild (0).GetComponent<SpriteRenderer> ().sprite.bounds.size.x * fg.lossyScale.x;
		for (int i = 1; i < fg.childCount; i++)
			Assert.Equal (w, fg.GetChild (i).position.x - fg.GetChild (i - 1).position.x, 2);
		Assert.True (ViewX (fg.GetChild (fg.childCount - 1).position + new Vector3 (w * 0.5f, 0f, 0f)) > 1f, "fg ends on screen");
	}

	[Fact]
	public void TheDifficultyRisesEveryHundredMetresWithinItsLimits ()
	{
		using var play = new Play ();
		play.Do ("wait 2");
		Sv.canAddDistance = false;	//	the distance is set here
		St.distanceCurrent = 101f;
		play.Do ("wait 0.1");
		Assert.Equal (2, Sv.difficulty);
		Assert.Equal ((2.1f, 5.1f), (Sv.groundGapRangeMin, Sv.groundGapRangeMax));
		Assert.Equal ((0.05f, 2.05f), (Sv.groundHeightDiffMin, Sv.groundHeightDiffMax));
		Assert.Equal ((24.5f, 44.5f), (Sv.groundDistanceMin, Sv.groundDistanceMax));
		Assert.Equal ((19.5f, 29.5f), (Sv.insideBuildingAppearsEveryMin, Sv.insideBuildingAppearsEveryMax));

		//	one level a frame up to 400: every range at its limit, kept as wide as its least
		St.distanceCurrent = 40000f;
		play.Do ("wait 7");
		Assert.Equal (400, Sv.difficulty);
		Assert.Equal (4f, Sv.groundGapRangeMin, 3);
		Assert.Equal (7f, Sv.groundGapRangeMax);
		Assert.Equal (0.5f, Sv.groundHeightDiffMin, 3);
		Assert.Equal (2.5f, Sv.groundHeightDiffMax);
		Assert.Equal ((15f, 30f), (Sv.groundDistanceMin, Sv.groundDistanceMax));
		Assert.Equal ((10f, 15f), (Sv.insideBuildingAppearsEveryMin, Sv.insideBuildingAppearsEveryMax));
		Assert.Equal ((3f, 1f, 5f, 50f, 3f, 1f), (Sv.delayEnemySkySpawn, Sv.delayEnemySkyBeforeShoot, Sv.totalSpawnEnemyBarrel,
			Sv.enemyBarrelDistToPlayerBeforeShooting, Sv.delayMissileSpawn, Sv.delayMissileShow));
	}

	[Fact]
	public void EachRoofFollowsTheLastWithinTheGapHeightAndLengthRanges ()
	{
		using var play = new Play ();
		play.Do ("wait 2");
		play.TutorialOff ();
		TG_BuildingCreator creator = Sv.GroundParent.GetComponent<TG_BuildingCreator> ();
		float h = Sv.worldHeightAccordingToPlayer - Sv.worldMinYAccordingToPlayer;
		TG_Building last = creator.CreateBuilding (-1, true, true, true).GetComponent<TG_Building> ();
		for (int i = 0; i < 60; i++)
		{
			TG_Building b = creator.CreateBuilding (-1, true, true, true).GetComponent<TG_Building> ();
			float gap = b.posStart.x - last.posEnd.x, length = b.posEnd.x - b.posStart.x, step = Mathf.Abs (b.posStart.y - last.posEnd.y);
			Assert.InRange (gap, Sv.groundGapRangeMin - 0.001f, Sv.groundGapRangeMax + 0.001f);
			Assert.InRange (length, Sv.groundDistanceMin - 0.001f, Sv.groundDistanceMax + 0.001f);
			Assert.InRange (step, 0f, Sv.groundHeightDiffMax + 0.001f);
			Assert.InRange (b.posStart.y, Sv.worldMinYAccordingToPlayer + h * 0.1f - 0.001f, Sv.worldMinYAccordingToPlayer + h * 0.5f + 0.001f);
			Bounds roof = b.GetComponent<TG_BuildingOrganizer> ().roof.GetComponent<MeshRenderer> ().bounds;
			Assert.Equal (b.posStart.y, roof.max.y, 2);
			Assert.Equal (length, roof.size.x, 2);
			last = b;
		}

		//	an inside building goes on without gap or step, under its ceiling
		TG_Building inside = creator.CreateInsideBuilding (-1).GetComponent<TG_Building> ();
		Assert.True (inside.insideBuilding);
		Assert.Equal (last.posEnd, inside.posStart);
		Assert.Equal (inside.posStart.y + creator.insideHeight, inside.GetComponentsInChildren<MeshRenderer> ().Max (r => r.bounds.min.y), 3);

		//	the tutorial's first steps: flat, no gaps
		Sv.tutorialOn = true;
		TG_Building flat = creator.CreateBuilding (-1, true, true, true).GetComponent<TG_Building> ();
		Assert.Equal (inside.posEnd, flat.posStart);
	}

	[Fact]
	public void ATapJumpsASecondDoubleJumpsTheHeroLandsOnARoofAndAFallEndsTheRun ()
	{
		using var play = new Play ();
		play.Do ("wait 2");
		play.TutorialOff ();
		play.Do ("click TapJump\nwait 1");
		float roofY = Hero.transform.position.y;
		Assert.Equal (-4f + 0.8f, roofY, 2);	//	on the first roof

		play.Do ("click TapJump\nwait 0.3");
		float y1 = Hero.transform.position.y;
		Assert.True (y1 > roofY + 2f, "jumped to " + y1);
		play.Do ("click TapJump\nclick TapJump");	//	the third tap is one too many
		Assert.Equal (2, Hero.jumpCounter);
		Assert.Equal (2, St.jumpTimesCurrent);
		float top = y1;
		for (int f = 0; f < 40; f++, play.Do ("wait 0.0167"))
			top = Mathf.Max (top, Hero.transform.position.y);
		Assert.True (top > roofY + 5f, "double jump reached " + top);

		play.Do ("wait 1.5");
		Vector3 p = Hero.transform.position;
		Assert.True (Physics.Linecast (p, p + Vector3.down * 0.9f, out RaycastHit hit, Sv.layerMaskGround), "landed at " + p);
		Assert.Equal (hit.collider.bounds.max.y + 0.8f, p.y, 2);
		Assert.Equal (0, Hero.jumpCounter);
		Assert.False (play.Logged ("[screen] ResultScreen shown"));

		//	in the gap after this roof the hero falls below the screen, and the run ends
		TG_Building roof = hit.transform.parent.GetComponent<TG_Building> ();
		Hero.transform.position = roof.posEnd + new Vector3 (1f, -1.5f - Sv.groundHeightDiffMax, 0f);
		play.Do ("wait 1");
		Assert.True (Hero.dead && Hero.GetComponent<BoxCollider> ().enabled, "fell, not knocked out");
		Assert.True (Camera.main.WorldToViewportPoint (Hero.transform.position).y < -0.1f);
		play.Do ("wait 1");
		Assert.True (play.Logged ("[screen] ResultScreen shown"));
	}

	//	one run from the menu: started with a tap, given coins, ended by the leader dropped below the
	//	screen after dropAfter seconds, and the result screen counted up (its buttons taking no click before)
	static (int distance, int coins) Run (Play play, float dropAfter, int coins = 0)
	{
		play.Do ("click TapJump\nwait " + dropAfter);
		St.coinCurrent += coins;
		Hero.transform.position = new Vector3 (Hero.transform.position.x, -40f, 0f);
		int results = play.Log.Count (l => l == "[screen] ResultScreen shown");
		for (int f = 0; f < 300 && play.Log.Count (l => l == "[screen] ResultScreen shown") == results; f++)
			Host.Step ();
		Assert.Contains ("not clickable", play.Do ("click ResultNextButton"));	//	the buttons come in once the count-up ends
		play.Do ("wait 5");
		Assert.True (Hero.dead);
		return ((int)St.distanceCurrent, St.coinCurrent);
	}

	[Fact]
	public void TheRunsEndShowsTheResultPaysTheWalletSubmitsTheScoreShowsAnAdAfterEnoughRunsAndSaves ()
	{
		using var play = new Play ();
		long onBoard = 0;
		UM_GameServiceManager.ActionScoreSubmitted += r => onBoard = r.Leaderboard.GetCurrentPlayerScore (UM_TimeSpan.ALL_TIME, UM_CollectionType.GLOBAL).LongScore;
		int Ads () => play.Log.Count (l => l == "Advertisement: showing video");
		play.Do ("wait 2");
		play.TutorialOff ();

		//	the first run's distance is a new best
		var (d1, c1) = Run (play, 2f);
		Assert.True (d1 > 5, "first run " + d1);
		Assert.Contains ($"\"{d1} m\" \"{d1} m\" \"{c1}\" \"New best!\" \"{c1}\"", play.Do ("show"));
		Assert.Equal (d1, onBoard);
		Assert.Equal (0, Ads ());

		//	a shorter one keeps the best; its coins go to the wallet
		play.Do ("click ResultNextButton\nwait 1.5");
		Assert.Equal (0f, St.distanceCurrent);
		var (d2, c2) = Run (play, 1f, 7);
		Assert.True (d2 < d1);
		string second = play.Do ("show");
		Assert.Contains ($"\"{d2} m\" \"{d1} m\" \"{c2}\" \"{c1 + c2}\"", second);
		Assert.DoesNotContain ("New best!", second);
		Assert.Equal (0, Ads ());

		//	the third one beats the best and brings the interstitial (deadDelay 3)
		play.Do ("click ResultNextButton\nwait 1.5");
		var (d3, c3) = Run (play, 3.5f);
		Assert.True (d3 > d1, "third run " + d3);
		Assert.Contains ($"\"{d3} m\" \"{d3} m\" \"{c3}\" \"New best!\" \"{c1 + c2 + c3}\"", play.Do ("show"));
		Assert.Equal (1, Ads ());
		Assert.Equal (0, TG_AdsManager.instance.deadDelayCounter);
		Assert.Equal ((c1 + c2 + c3, c1 + c2 + c3), (St.coinWallet, St.coinTotal));

		//	saved at the run's end: the next start has the best and the wallet
		Assert.True (File.Exists (Path.Combine (play.Data, "data.tg")));
		play.Boot ();
		play.Do ("wait 1");
		Assert.Equal ((d3, c1 + c2 + c3), ((int)St.distanceBest, St.coinWallet));
	}

	[Fact]
	public void TheInterstitialWaitsForDeadDelayRunsAndAReadyAdAndCountsAgainAfterAShownOne ()
	{
		using var play = new Play ();
		play.Do ("wait 2");
		TG_AdsManager ads = TG_AdsManager.instance;
		int Shown () => play.Log.Count (l => l == "Advertisement: showing video");
		ads.deadDelayCounter = ads.deadDelay - 1;
		ads.ShowAds ();
		Assert.Equal (0, Shown ());

		ads.deadDelayCounter = ads.deadDelay;
		Advertisement.Ready = false;
		ads.ShowAds ();
		Assert.Equal (0, Shown ());

		//	a failed one is tried again at the next run's end; a skipped one counts again from 0
		Advertisement.Ready = true;
		Advertisement.Outcome = ShowResult.Failed;
		ads.ShowAds ();
		play.Do ("wait 0.1");
		Assert.Equal ((1, ads.deadDelay), (Shown (), ads.deadDelayCounter));
		Advertisement.Outcome = ShowResult.Skipped;
		ads.ShowAds ();
		play.Do ("wait 0.1");
		Assert.Equal ((2, 0), (Shown (), ads.deadDelayCounter));
	}
}
