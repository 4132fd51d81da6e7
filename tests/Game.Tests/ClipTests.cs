/*
 * Tests the level intro and the fly-catching clip by stepping simulated time on a GameHost. Each
 * test checks three things: whether the clip script still exists, what host.Screen() lists, and
 * the GameManagerScript's gameState. The intro must either end by itself or give way to a tap,
 * leading to Zoom and then Play. The catch clip must hold the game in Anim until it stops, and
 * only then does the result follow.
 */
using UnityEngine;
using Xunit;

public class ClipTests
{
	[Fact]
	public void IntroPlaysThenEndsByItself()
	{
		GameHost host = TestHost.New();
		GameManagerScript gm = host.LoadLevel(1, 1);
		Assert.True(TestHost.Find<FirstLevelClipScript>().isPlaying);
		Assert.Contains("intro_bell_back", host.Screen());
		Assert.Equal(GameState.Init, gm.gameState);
		// The intro still exists after three seconds and is gone after five, so it ends by itself
		// between the two.
		host.Wait(3);
		Assert.NotNull(TestHost.Find<FirstLevelClipScript>());
		host.Wait(2);
		Assert.Null(TestHost.Find<FirstLevelClipScript>());
		Assert.DoesNotContain("intro_", host.Screen());
		Assert.Equal(GameState.Zoom, gm.gameState);
	}

	[Fact]
	public void TapSkipsIntro()
	{
		GameHost host = TestHost.New();
		GameManagerScript gm = host.LoadLevel(1, 1);
		host.Wait(1);
		host.Tap(160, 240);
		Assert.Null(TestHost.Find<FirstLevelClipScript>());
		Assert.Equal(GameState.Zoom, gm.gameState);
		host.Wait(2.5f);
		Assert.Equal(GameState.Play, gm.gameState);
	}

	[Fact]
	public void ResultWaitsForCatchClip()
	{
		GameHost host = TestHost.New();
		GameManagerScript gm = host.Play(1, 2);
		CatchFlyClipScript clip = TestHost.Find<CatchFlyClipScript>();
		// The absent physics engine would carry the spider to the fly.
		gm.spider.SetWorldPosition2D(gm.fly.thisTransform.position);
		// Frames run until the clip starts, capped at 100 so that a clip that never starts fails
		// the assert below instead of looping on.
		for (int i = 0; i < 100 && !clip.playing; i++) host.Frame();
		Assert.True(clip.playing);
		Assert.Contains("intro_fly_smoke", host.Screen());
		int frames = 0;
		for (; frames < 200 && clip.playing; frames++)
		{
			Assert.Equal(GameState.Anim, gm.gameState);
			host.Frame();
		}
		// The clip (two loops of 0.75 s) ran its whole length before the result.
		Assert.True(frames * GameHost.Step >= 1.4f);
		// One more frame after the clip stops is enough to reach Result.
		host.Frame();
		Assert.Equal(GameState.Result, gm.gameState);
		Assert.DoesNotContain("intro_fly_smoke", host.Screen());
	}
}
