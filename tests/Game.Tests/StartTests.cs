/*
 * Checks start-up: the splash gives way to the main menu within five seconds, and a passed level's
 * score, its room's stars and the music setting come back after a restart.
 */
using System.IO;
using Xunit;

public class StartTests
{
	[Fact]
	public void MainMenuShowsAfterTheSplashLogos()
	{
		GameHost host = TestHost.New();
		host.Start();
		Assert.Contains("sprite: Zalrizo-splash", host.Screen());
		host.Wait(5);
		string screen = host.Screen();
		Assert.DoesNotContain("splash", screen);
		Assert.Contains("label: play game", screen);
		Assert.Contains("sprite: brick_back", screen);
	}

	[Fact]
	public void ProgressAndSettingsSurviveARestart()
	{
		TestHost.New().Start();
		GameStatistic.GetInstance().SetLevelAsPassed(0, 0, 2, 2, 0.5f, 4500);
		Global.musicGain = false;
		Global.SaveGameSetting();
		Assert.True(File.Exists(Global.GetDocumentsPath() + "statistic.bin"));

		// keepSaves leaves the data folder in place while static state is reset, so these values
		// must be read back from the save files.
		TestHost.New(keepSaves: true).Start();
		Assert.Equal(4500, GameStatistic.GetInstance().rooms[0].levels[0].score);
		Assert.Equal(2, GameStatistic.GetInstance().rooms[0].star);
		Assert.False(Global.musicGain);
	}
}
