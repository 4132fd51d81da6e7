/*
 * Tests the main menu. The wall scrolls between sections through buttons, swipes and the back key.
 * The doors open only for enabled rooms, and the level panel mirrors GameStatistic. Reset game in
 * the options clears progress, and dragging is clamped at both ends of the wall. Each test opens
 * the menu with TestHost.Menu and waits after every move so that the wall's glide settles before
 * the section number (from GetNearSectionId) or the menu phase is read. Phase 4 is the level
 * panel.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	static DoorwayScript[] Doors()
	{
		// The tests take doors[0] as the first room, so they rely on the order FindObjectsOfType
		// returns.
		return Object.FindObjectsOfType(typeof(DoorwayScript)).Cast<DoorwayScript>().ToArray();
	}

	[Fact]
	public void WallMovesBetweenSectionsAndTheBackKeyQuitsOnTheTitle()
	{
		GameHost host = TestHost.New();
		MainMenuSceneManagerScript menu = TestHost.Menu(host);
		host.TapOn(TestHost.Button("play game"));
		host.Wait(1.5f);
		Assert.Equal(1, menu.GetNearSectionId());
		// Dragging from right to left moves the wall one section forward.
		host.Drag(280, 60, 40, 60);
		host.Wait(1.5f);
		Assert.Equal(2, menu.GetNearSectionId());
		LabelButtonScript back = TestHost.Field<LabelButtonScript>(menu, "backButton");
		// Its caption stands where it was set, right of the button's middle.
		Assert.Equal(Screen2D.ScreenToWorld(0.04f * Screen.width), back.caption.thisTransform.localPosition.x, 3);
		host.TapOn(back);
		host.Wait(1);
		Assert.Equal(0, menu.GetNearSectionId());
		host.Drag(280, 60, 40, 60);
		host.Wait(1.5f);
		Assert.Equal(1, menu.GetNearSectionId());
		// On a section the back key returns to the title (section 0); on the title a second back
		// sets Quit.
		host.Back();
		host.Wait(1);
		Assert.Equal(0, menu.GetNearSectionId());
		Assert.False(host.Quit);
		host.Back();
		Assert.True(host.Quit);
		Assert.Equal(new[] { BurstlyZoneId.BurstlyMainMenuBannerNoAnimation, BurstlyZoneId.BurstlyMainMenuBanner, BurstlyZoneId.BurstlyMainMenuBannerNoAnimation }, BurstlySDK.shownViews.Take(3));
	}

	[Fact]
	public void AnEnabledRoomOpensItsDoorOnceAndAClosedDoorWigglesItsHandle()
	{
		GameHost host = TestHost.New();
		MainMenuSceneManagerScript menu = TestHost.Menu(host);
		DoorwayScript[] doors = Doors();
		host.TapOn(TestHost.Button("play game"));
		host.Wait(0.6f);
		// On the first visit the handle is pulled at 0.6 s, the door is open by 1.6 s and the room
		// is recorded as opened.
		Assert.True(doors[0].pullHandle);
		host.Wait(1);
		Assert.True(doors[0].open);
		Assert.True(GameStatistic.GetInstance().rooms[0].opened);

		host.TapOn(TestHost.Field<LabelButtonScript>(menu, "backButton"));
		host.Wait(1);
		host.TapOn(TestHost.Button("play game"));
		host.Wait(0.6f);
		// On the second visit the handle stays still, so the door opens once.
		Assert.False(doors[0].pullHandle);

		host.TapOn(doors[1]);
		// The second room is still closed, so the tap only wiggles the handle and plays
		// door_closed, and the wiggle ends within a second.
		Assert.True(doors[1].pullHandle);
		Assert.False(doors[1].open);
		Assert.True(SoundManagerScript.GetInstance().Playing("door_closed"));
		host.Wait(1);
		Assert.False(doors[1].pullHandle);

		host.TapOn(doors[0]);
		host.Wait(0.5f);
		Assert.Equal(4, menu.phase);
		// The panel shows one lev_sel sprite for each of the 25 levels.
		Assert.Contains("sprite: lev_sel x25", host.Screen());
	}

	[Fact]
	public void LevelPanelFollowsTheStatisticAndLoadsOnlyUnlockedLevels()
	{
		GameHost host = TestHost.New();
		TestHost.Menu(host);
		GameStatistic statistic = GameStatistic.GetInstance();
		statistic.SetLevelAsPassed(0, 0, 2, 2, 0.5f, 4000);
		statistic.SetLevelEnable(0, 1);
		host.TapOn(TestHost.Button("play game"));
		host.Wait(2);
		host.TapOn(Doors()[0]);
		host.Wait(0.5f);
		string screen = host.Screen();
		Assert.Contains("sprite: open_star x2", screen);
		// Level 0 passed with two stars and level 1 enabled leave 25 − 2 = 23 locked levels and
		// two open stars.
		Assert.Contains("sprite: lev_sel_lock x23", screen);

		LevelPanelScript panel = TestHost.Find<LevelPanelScript>();
		// items[2] is the third level, which is still locked, so tapping it loads no game;
		// items[1] loads level 2, as lastLevelId counts from 1.
		host.TapOn(panel.items[2]);
		host.Frame();
		Assert.Null(TestHost.Find<GameManagerScript>());
		host.TapOn(panel.items[1]);
		host.Frame();
		Assert.NotNull(TestHost.Find<GameManagerScript>());
		Assert.Equal(1, Global.lastLevelsId);
		Assert.Equal(2, Global.lastLevelId);
		// The first five levels of the first room start without an interstitial.
		Assert.Contains(BurstlyZoneId.BurstlyLevelSelectionBanner, BurstlySDK.shownViews);
		Assert.DoesNotContain(BurstlyZoneId.BurstlyGameBeginIntersticial, BurstlySDK.shownViews);
	}

	[Fact]
	public void ResetGameClearsTheProgressThroughTheDialog()
	{
		GameHost host = TestHost.New();
		TestHost.Menu(host);
		GameStatistic.GetInstance().SetLevelAsPassed(0, 0, 3, 3, 0.5f, 5000);
		host.TapOn(TestHost.Button("options"));
		host.Wait(0.5f);
		host.TapOn(TestHost.Button("reset game"));
		host.Frame();
		Assert.Equal(0, GameStatistic.GetInstance().GetTotalStarCount());

		// A new host that keeps its saves still shows a zero score, so the reset was written to
		// storage.
		TestHost.Menu(TestHost.New(keepSaves: true));
		Assert.Equal(0, GameStatistic.GetInstance().rooms[0].levels[0].score);
	}

	[Fact]
	public void DraggingPastAnEndOfTheWallStopsAtThatEnd()
	{
		GameHost host = TestHost.New();
		MainMenuSceneManagerScript menu = TestHost.Menu(host);
		Transform wall = TestHost.Field<Transform>(menu, "wallTransform");
		host.TapOn(TestHost.Button("play game"));
		host.Wait(1.5f);
		// A second swipe while the wall still glides would carry it past the title.
		host.Drag(40, 60, 300, 60);
		host.Drag(40, 60, 300, 60);
		host.Wait(1.5f);
		// The wall's left end is the title at x = 0.
		Assert.Equal(0, wall.localPosition.x);
		// Three swipes reach the last section, and two quick ones after that try to carry the wall
		// past it.
		for (int i = 0; i < 3; i++)
		{
			host.Drag(300, 60, 20, 60);
			host.Wait(1.5f);
		}
		host.Drag(300, 60, 20, 60);
		host.Drag(300, 60, 20, 60);
		host.Wait(1.5f);
		// The right end is reached when the wall is shifted left by one screen width plus three
		// section widths.
		Assert.Equal(-TestHost.Field<float>(menu, "worldScreenWidth") - 3 * TestHost.Field<float>(menu, "worldSectionWidth"), wall.localPosition.x, 3);
	}
}
