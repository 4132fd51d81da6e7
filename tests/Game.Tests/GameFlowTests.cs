/*
 * Tests the play scene end to end. Each test starts a level with host.Play(room, level) and sets
 * the spider's position by hand where physics would move it. It then advances time with Frame or
 * Wait and checks the game state, the spider state, the saved GameStatistic and the ad zones
 * recorded in BurstlySDK.shownViews. The scoring test runs from level 24 through level 25 into the
 * main menu, and the pause test moves through several levels and back to the menu, so their steps
 * depend on each other in order.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameFlowTests
{
	/// <summary>
	/// Wraps Screen2D.OriginScreenToWorld so that offsets can be written as two screen coordinates,
	/// such as the 2000 drop below and the 70 beside the fly.
	/// </summary>
	static Vector2 OriginToWorld(float x, float y) { return Screen2D.OriginScreenToWorld(new Vector2(x, y)); }

	[Fact]
	public void LeavingTheDeadAreaRestartsTheLevelAfterOneSecond()
	{
		GameHost host = TestHost.New();
		GameManagerScript gm = host.Play(1, 2);
		Vector2 start = gm.spider.initPosition;
		// A shift this large puts the spider outside the dead area, so a single frame switches the
		// game to WaitForRestart.
		gm.spider.SetWorldPosition2D(start - OriginToWorld(0, 2000));
		host.Frame();
		Assert.Equal(GameState.WaitForRestart, gm.gameState);
		// Still waiting at 0.9 s but restarted by 1.1 s; the restart also puts the spider back on
		// its initPosition.
		host.Wait(0.9f);
		Assert.Equal(GameState.WaitForRestart, gm.gameState);
		host.Wait(0.2f);
		Assert.Equal(GameState.Zoom, gm.gameState);
		Assert.Equal(start, (Vector2)gm.spider.thisTransform.position);
	}

	[Fact]
	public void ASwipeAcrossTheRopeDropsTheSpider()
	{
		GameHost host = TestHost.New();
		GameManagerScript gm = host.Play(1, 2);
		RopeScript rope = gm.spider.rope;
		Vector3 ropeStart = rope.thisTransform.position;
		// Two points 0.1 above the rope's top and one world unit to either side are converted to
		// screen coordinates, so the drag crosses the rope.
		Vector2 left = Screen2D.WorldToScreenFromCam(ropeStart + new Vector3(-1, 0.1f, 0));
		Vector2 right = Screen2D.WorldToScreenFromCam(ropeStart + new Vector3(1, 0.1f, 0));
		host.Drag(left.x, left.y, right.x, right.y);
		Assert.Equal(SpiderState.Fall, gm.spider.state);
		Assert.Null(gm.spider.rope);
		Assert.True(rope.isCut);
	}

	[Fact]
	public void ATimedStarBurstsWhenItsTimeRunsOut()
	{
		GameHost host = TestHost.New();
		GameManagerScript gm = host.Play(1, 4);
		TimeStarScript star = TestHost.Find<TimeStarScript>(gm);
		star.SetLifeTime(1);
		// The level is reset after the life time is shortened, and the test times the one second
		// from the next Play.
		gm.ResetCurrentLevel();
		host.WaitForPlay(gm);
		host.Wait(0.9f);
		Assert.True(star.visible);
		host.Wait(0.2f);
		// The star hides once its second runs out and plays star_fall, and it is disabled a second
		// later.
		Assert.False(star.visible);
		Assert.True(SoundManagerScript.GetInstance().Playing("star_fall"));
		host.Wait(1);
		Assert.False(star.enable);
	}

	[Fact]
	public void ATeleportMovesTheSpiderToItsPair()
	{
		GameHost host = TestHost.New();
		GameManagerScript gm = host.Play(1, 10);
		TeleportScript entry = TestHost.Find<TeleportScript>(gm);
		Vector3 into = entry.thisTransform.position;
		// The absent physics engine carries the spider down through the entry between two steps.
		gm.spider.thisTransform.position = into + new Vector3(0, 0.3f, 0);
		host.Frame();
		gm.spider.thisTransform.position = into - new Vector3(0, 0.3f, 0);
		// The 0.2 s gives the teleport time to move the spider onto its mirror.
		host.Wait(0.2f);
		Assert.Equal((Vector2)entry.mirror.thisTransform.position, (Vector2)gm.spider.thisTransform.position);
	}

	[Fact]
	public void CatchingTheFlySavesTheScoreAndOpensTheNextLevelAndRoom()
	{
		GameHost host = TestHost.New();
		Global.showedLogo = true;
		GameManagerScript gm = host.Play(1, 24);
		GameStatistic statistic = GameStatistic.GetInstance();
		// Records levels 0 to 15 of the first room as passed before the catch, after which the
		// second room is expected to be enabled.
		for (int i = 0; i < 16; i++) statistic.SetLevelAsPassed(0, i, 3, 3, 0.5f, 1000);
		// Gathers the StarScript objects from the level's object list; the spider is moved onto
		// the first two, one frame each, which gives the 2 stars asserted below.
		StarScript[] stars = Enumerable.Range(0, gm.commonObjects.count).Select(i => gm.commonObjects.GetObject(i)).OfType<StarScript>().ToArray();
		foreach (StarScript star in stars.Take(2))
		{
			gm.spider.SetWorldPosition2D(star.thisTransform.position);
			host.Frame();
		}
		Assert.False(statistic.rooms[1].enable);
		gm.spider.SetWorldPosition2D(gm.fly.thisTransform.position);
		host.Frame();
		// Caught within the first second: 1000 for the level, 1000 a star and the whole time bonus.
		Assert.Equal(6000, statistic.rooms[0].levels[23].score);
		Assert.Equal(2, statistic.rooms[0].levels[23].star);
		Assert.Equal(-1, statistic.rooms[0].levels[24].state);
		Assert.True(statistic.rooms[1].enable);

		host.Wait(4);
		Assert.Equal(GameState.Result, gm.gameState);
		host.TapOn(TestHost.Button("next"));
		// Play(1, 24) stored its result in levels[23], so the level ids here count from 1 and the
		// arrays from 0; next moves from 24 to 25.
		Assert.Equal(25, Global.lastLevelId);
		host.WaitForPlay(gm);
		gm.spider.SetWorldPosition2D(gm.fly.thisTransform.position);
		host.Wait(4);
		// After level 25 the next button leaves for the main menu instead of another level.
		host.TapOn(TestHost.Button("next"));
		host.Frame();
		MainMenuSceneManagerScript menu = TestHost.Find<MainMenuSceneManagerScript>();
		Assert.NotNull(menu);
		// Load state 2 slides to the next room, whose door opens and leads into its level panel.
		host.Wait(3);
		Assert.True(statistic.rooms[1].opened);
		Assert.Equal(4, menu.phase);
		Assert.Equal(2, Global.lastLevelsId);
		// One button-event interstitial is shown for each of the two next taps.
		Assert.Equal(new[] { BurstlyZoneId.INTERSTITIAL_BUTTON_EVENT, BurstlyZoneId.INTERSTITIAL_BUTTON_EVENT }, BurstlySDK.shownViews.Take(2));
	}

	[Fact]
	public void PauseMenuAndRestartButtonAndBackKey()
	{
		GameHost host = TestHost.New();
		Global.showedLogo = true;
		GameManagerScript gm = host.Play(1, 5);
		host.TapOn(TestHost.Button("menu"));
		Assert.True(gm.isPause);
		host.TapOn(TestHost.Button("continue"));
		Assert.False(gm.isPause);
		// The back key toggles the pause just as the menu and continue buttons do.
		host.Back();
		Assert.True(gm.isPause);
		host.Back();
		Assert.False(gm.isPause);

		host.Wait(1);
		host.TapOn(TestHost.Field<TileLabelButtonScript>(gm, "sceneRestartButton"));
		Assert.Equal(GameState.Zoom, gm.gameState);
		host.WaitForPlay(gm);

		host.TapOn(TestHost.Button("menu"));
		// Skip level advances from level 5 to 6 and drops the pause.
		host.TapOn(TestHost.Button("skip level"));
		Assert.Equal(6, Global.lastLevelId);
		Assert.False(gm.isPause);
		host.WaitForPlay(gm);

		host.TapOn(TestHost.Button("menu"));
		host.TapOn(TestHost.Button("select level"));
		host.Frame();
		// Select level lands on menu phase 4, while main menu lands on phase 2 below.
		Assert.Equal(4, TestHost.Find<MainMenuSceneManagerScript>().phase);

		gm = host.Play(1, 6);
		host.TapOn(TestHost.Button("menu"));
		host.TapOn(TestHost.Button("main menu"));
		host.Frame();
		Assert.Equal(2, TestHost.Find<MainMenuSceneManagerScript>().phase);
		// Only interstitials are compared, so the banners shown in between do not affect the
		// order.
		Assert.Equal(new[] { BurstlyZoneId.INTERSTITIAL_BUTTON_EVENT, BurstlyZoneId.INTERSTITIAL_IN_PAUSE, BurstlyZoneId.INTERSTITIAL_IN_PAUSE }, BurstlySDK.shownViews.Where(v => v.ToString().StartsWith("INTERSTITIAL")));
	}

	[Fact]
	public void TheSpiderFallsAsleepAfterHangingAndLooksAtANearFly()
	{
		GameHost host = TestHost.New();
		GameManagerScript gm = host.Play(1, 2);
		// Still hanging at 89 s and asleep by 90.5 s, so the spider falls asleep in between.
		host.Wait(89);
		Assert.Equal(SpiderState.Hang, gm.spider.state);
		host.Wait(1.5f);
		Assert.Equal(SpiderState.Sleep, gm.spider.state);

		// Putting the spider 70 screen units from the fly wakes it facing the fly with its attack
		// face.
		gm.spider.SetWorldPosition2D((Vector2)gm.fly.thisTransform.position + OriginToWorld(70, 0));
		host.Frame();
		Assert.Equal(SpiderFaceOrientation.ToFly, gm.spider.faceOrientation);
		Assert.Equal(SpiderFaceAnimation.Attack, gm.spider.faceAnimation);
	}
}
