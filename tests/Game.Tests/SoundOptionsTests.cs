using System.Linq;
using UnityEngine;
using Xunit;

public class SoundOptionsTests
{
	static MainMenuSceneManagerScript Menu(GameHost host)
	{
		host.Start();
		host.Wait(5);
		return TestHost.Find<MainMenuSceneManagerScript>();
	}

	static AudioSource Playing(string clip)
	{
		return Object.FindObjectsOfType(typeof(AudioSource)).Cast<AudioSource>().Single(s => s.isPlaying && s.clip.name == clip);
	}

	static LabelButtonScript Button(MainMenuSceneManagerScript menu, string name)
	{
		return TestHost.Field<LabelButtonScript>(menu, name);
	}

	[Fact]
	public void OptionsMuteMusicAndSoundAndANewRunKeepsTheChoice()
	{
		GameHost host = TestHost.New();
		MainMenuSceneManagerScript menu = Menu(host);
		host.TapOn(Button(menu, "optionButton"));
		Assert.False(Playing("menu_music").mute);
		host.TapOn(Button(menu, "musicButton"));
		Assert.True(Playing("menu_music").mute);
		host.TapOn(Button(menu, "soundButton"));
		// The click played before the toggle is muted with it.
		Assert.True(Playing("menu_item").mute);
		Assert.Equal("sound off", Button(menu, "soundButton").caption.labelScript.text);

		// A new run reads setting.bin: new music and clicks start muted, and music on unmutes the track.
		host = TestHost.New(true);
		menu = Menu(host);
		Assert.Equal("music off", Button(menu, "musicButton").caption.labelScript.text);
		Assert.True(Playing("menu_music").mute);
		host.TapOn(Button(menu, "optionButton"));
		Assert.True(Playing("menu_item").mute);
		host.TapOn(Button(menu, "musicButton"));
		Assert.False(Playing("menu_music").mute);
		Assert.Equal("music on", Button(menu, "musicButton").caption.labelScript.text);
	}
}
