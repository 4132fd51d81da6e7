/*
 * Tests the music and sound toggles on the options section and checks that a new run keeps the
 * choice. Audio is checked through live AudioSources: the helpers collect those playing a clip of
 * a given name and check whether all click sources are muted. The buttons are read from the menu's
 * fields by name.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SoundOptionsTests
{
	static AudioSource[] Playing(string clip)
	{
		// Only sources that are playing and whose clip carries the given name are returned.
		return Object.FindObjectsOfType(typeof(AudioSource)).Cast<AudioSource>().Where(s => s.isPlaying && s.clip.name == clip).ToArray();
	}

	static bool ClicksMuted()
	{
		AudioSource[] clicks = Playing("menu_item");
		// False when no click is playing at all, so a true result needs at least one click source.
		return clicks.Length > 0 && clicks.All(s => s.mute);
	}

	static LabelButtonScript Button(MainMenuSceneManagerScript menu, string name)
	{
		return TestHost.Field<LabelButtonScript>(menu, name);
	}

	[Fact]
	public void OptionsMuteMusicAndSoundAndANewRunKeepsTheChoice()
	{
		GameHost host = TestHost.New();
		MainMenuSceneManagerScript menu = TestHost.Menu(host);
		host.TapOn(Button(menu, "optionButton"));
		host.Wait(0.5f);
		Assert.False(Playing("menu_music").Single().mute);
		host.TapOn(Button(menu, "musicButton"));
		Assert.Empty(Playing("menu_music"));
		host.TapOn(Button(menu, "soundButton"));
		// The clicks played before the toggle are muted with it.
		Assert.True(ClicksMuted());
		Assert.Equal("sound off", Button(menu, "soundButton").caption.labelScript.text);

		// A new run reads setting.bin: no music plays, clicks start muted, and music on starts the track.
		host = TestHost.New(true);
		menu = TestHost.Menu(host);
		Assert.Equal("music off", Button(menu, "musicButton").caption.labelScript.text);
		Assert.Empty(Playing("menu_music"));
		host.TapOn(Button(menu, "optionButton"));
		// The options tap itself plays a click, and that click starts out muted.
		Assert.True(ClicksMuted());
		host.Wait(0.5f);
		host.TapOn(Button(menu, "musicButton"));
		Assert.False(Playing("menu_music").Single().mute);
		Assert.Equal("music on", Button(menu, "musicButton").caption.labelScript.text);
	}
}
