/*
 * Tests one kind of level object each: nail, fly, bubble, electrical panel, hairdryer, the common
 * object list, ropes and the animated sprite sheet. Most tests load a level holding the object,
 * find it with TestHost.Find and set the spider's position by hand, since the stub rigidbody never
 * moves. They then step frames and read the spider's state, the object's state or the saved
 * statistic. The last two tests build their scripts on a bare GameObject instead of a level.
 */
using UnityEngine;
using Xunit;

public class LevelObjectTests
{
	[Fact]
	public void TappedNailThrowsRopeAndSpiderClimbs()
	{
		GameHost host = TestHost.New();
		GameManagerScript gm = host.Play(1, 2);
		NailScript nail = TestHost.Find<NailScript>(gm);
		// Tapping the nail makes it the spider's nail and gives it a new rope to climb.
		host.TapAt(nail.thisTransform.position);
		Assert.Equal(SpiderState.Climb, gm.spider.state);
		Assert.Same(nail, gm.spider.nail);
		Assert.NotNull(gm.spider.rope);
	}

	[Fact]
	public void SpiderAtFlyEndsLevelWithScoreSaved()
	{
		GameHost host = TestHost.New();
		GameManagerScript gm = host.Play(1, 2);
		// The absent physics engine would carry the spider to the fly.
		gm.spider.SetWorldPosition2D(gm.fly.thisTransform.position);
		host.Frame();
		Assert.False(gm.fly.enable);
		// Up to 500 frames leave room for the catch clip before the result.
		for (int i = 0; i < 500 && gm.gameState != GameState.Result; i++) host.Frame();
		Assert.Equal(GameState.Result, gm.gameState);
		GameStatistic statistic = GameStatistic.GetInstance();
		int score = statistic.rooms[0].levels[1].score;
		Assert.True(score >= 1000);
		// The in-memory score is cleared before LoadStatistic, so the matching value can only come
		// from what was saved.
		statistic.rooms[0].levels[1].score = 0;
		statistic.LoadStatistic();
		Assert.Equal(score, statistic.rooms[0].levels[1].score);
	}

	[Fact]
	public void BubbleHoldsSpiderAndBurstsWhenTappedOrOutOfLevel()
	{
		GameHost host = TestHost.New();
		GameManagerScript gm = host.Play(1, 6);
		BubbleScript bubble = TestHost.Find<BubbleScript>(gm);
		Vector3 start = bubble.thisTransform.position;
		gm.spider.SetWorldPosition2D(start);
		host.Frame();
		Assert.True(gm.spider.inBubble);
		// It lifts the spider and keeps around it.
		gm.spider.SetWorldPosition2D(start + Vector3.up);
		host.Frame();
		Assert.True(gm.spider.thisRigidbody.velocity.y > 0);
		// The bubble follows the spider's new height to three decimals.
		Assert.Equal(start.y + 1, bubble.thisTransform.position.y, 3);
		host.TapAt(bubble.thisTransform.position);
		Assert.False(gm.spider.inBubble);
		host.Wait(0.5f);
		// Half a second after the tap the burst bubble is disabled.
		Assert.False(bubble.enable);

		gm.ResetCurrentLevel();
		host.WaitForPlay(gm);
		// Resetting the level brings the burst bubble back.
		Assert.True(bubble.enable);
		gm.spider.SetWorldPosition2D(start);
		host.Frame();
		Assert.True(gm.spider.inBubble);
		// Putting the spider 0.1 beyond the z component of worldLevelEdge frees it from the bubble
		// within two frames.
		gm.spider.SetWorldPosition2D(new Vector2(start.x, gm.worldLevelEdge.z + 0.1f));
		host.Frame();
		host.Frame();
		Assert.False(gm.spider.inBubble);
	}

	[Fact]
	public void PanelShocksSpiderOnlyWhileOn()
	{
		GameHost host = TestHost.New();
		GameManagerScript gm = host.Play(1, 7);
		ElectricalPanelScript panel = TestHost.Find<ElectricalPanelScript>(gm);
		// With 0.5 s on and 100 s off, the panel is off from 0.5 s until 100.5 s, so touching it
		// at 0.6 s gives no shock for the next half second, while touching it right after the
		// reset does.
		panel.onTime = 0.5f;
		panel.offTime = 100;
		gm.ResetCurrentLevel();
		host.WaitForPlay(gm);
		host.Wait(0.6f);
		gm.spider.SetWorldPosition2D(panel.thisTransform.position);
		host.Wait(0.5f);
		Assert.NotEqual(SpiderState.ElectricShock, gm.spider.state);

		gm.ResetCurrentLevel();
		host.WaitForPlay(gm);
		gm.spider.SetWorldPosition2D(panel.thisTransform.position);
		host.Frame();
		Assert.Equal(SpiderState.ElectricShock, gm.spider.state);
	}

	[Fact]
	public void HairdryerPushesSpiderOnlyWhileOn()
	{
		GameHost host = TestHost.New();
		GameManagerScript gm = host.Play(1, 5);
		HairdryerScript hairdryer = TestHost.Find<HairdryerScript>(gm);
		Assert.True(hairdryer.isOn);
		// along is the unit direction of the hairdryer; the spider is placed 0.2 beyond half the
		// hairdryer's width along it.
		Vector2 along = GFunc.AngleToVector2(hairdryer.rotation2D);
		gm.spider.SetWorldPosition2D((Vector2)hairdryer.thisTransform.position + along * (hairdryer.worldContentSize.x * 0.5f + 0.2f));
		gm.spider.thisRigidbody.velocity = Vector3.zero;
		host.Frame();
		Assert.True(Vector2.Dot(gm.spider.thisRigidbody.velocity, along) > 0);

		hairdryer.isOn = false;
		gm.spider.thisRigidbody.velocity = Vector3.zero;
		host.Frame();
		// The stub rigidbody applies no gravity, so with the hairdryer off the velocity stays
		// exactly zero.
		Assert.Equal(Vector3.zero, gm.spider.thisRigidbody.velocity);
	}

	[Fact]
	public void TheFullObjectListDropsAnObjectInsertedAtItsEnd()
	{
		GameManagerScript gm = TestHost.New().Play(1, 2);
		int count = gm.commonObjects.count;
		object last = gm.commonObjects.GetObject(count - 1);
		// Index count is one past the last slot of a full list, so nothing shifts and the insert
		// is lost.
		gm.commonObjects.InsertObject(count, gm.spider);
		Assert.Equal(count, gm.commonObjects.count);
		Assert.Same(last, gm.commonObjects.GetObject(count - 1));
	}

	[Fact]
	public void RopesKeepOneChainForEachSegment()
	{
		GameHost host = TestHost.New();
		GameManagerScript gm = host.Play(1, 2);
		RopeScript rope = gm.spider.rope;
		Vector2 start = rope.thisTransform.position;
		rope.SetChainLength(10);
		rope.LocateRope(start, start - Screen2D.OriginScreenToWorld(new Vector2(0, 305)));
		Assert.Equal(30, rope.chainCount);
		SimpleRopeScript simple = (SimpleRopeScript)new GameObject().AddComponent(typeof(SimpleRopeScript));
		simple.LocateRope(start, start + new Vector2(1, 0));
		// Locating the same rope twice must not leave extra ChainScript children; the count is
		// taken after a frame.
		simple.LocateRope(start, start + new Vector2(1, 0));
		host.Frame();
		Assert.Equal(simple.chainCount, simple.GetComponentsInChildren(typeof(ChainScript)).Length);
	}

	[Fact]
	public void AnimationFramesAreCutFromAPaddedSheet()
	{
		// Starts the host without loading a scene, since the sprite needs no level.
		TestHost.New().Start();
		AnimSpriteScript sprite = (AnimSpriteScript)new GameObject().AddComponent(typeof(AnimSpriteScript));
		sprite.SetTexture(new Texture2D(256, 128));
		sprite.SetAnimInfo(57, 58, 1, 8, 0.1f, 0);
		// The sixth frame is the second cell of the second row of four.
		sprite.SetFrame(6);
		// For 57 × 58 cells on a 256 × 128 sheet, uv[0] = (1 × 57/256 ≈ 0.223, 1 − 2 × 58/128 ≈
		// 0.094); four cells use 228 of the 256 pixels, and the other 28 are padding.
		Assert.Equal(new Vector2(57 / 256f, 1 - 2 * 58 / 128f), sprite.thisMeshFilter.mesh.uv[0]);
	}
}
