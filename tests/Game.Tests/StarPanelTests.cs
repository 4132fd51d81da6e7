/*
 * Checks the in-game star bar and the result panel by counting sprites in the text dump of the
 * screen, one texture at a time. Stars are caught by moving the spider onto each one and running a
 * frame. The tests cover the lit count after a catch and after pause and resume, how the bar
 * treats out-of-range counts, the result panel lighting earned stars one at a time while its
 * scores count up, and a result with no stars.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class StarPanelTests
{
	// How many visible sprites the screen shows with this texture.
	static int Shown(GameHost host, string texture)
	{
		// Multiline makes ^ and $ match each line, and \r? allows CRLF endings. "sprite:
		// bonus_star_im x3" gives 3, a bare "sprite: bonus_star_im" gives 1, and no line gives 0.
		// A "bonus_star_im_fd" line does not count for "bonus_star_im", because only " xN" or the
		// line end may follow the name.
		Match m = Regex.Match(host.Screen(), "^sprite: " + texture + "( x(\\d+))?\r?$", RegexOptions.Multiline);
		return !m.Success ? 0 : m.Groups[2].Success ? int.Parse(m.Groups[2].Value) : 1;
	}

	static void CatchStars(GameHost host, GameManagerScript gm)
	{
		foreach (StarScript star in Object.FindObjectsOfType(typeof(StarScript)))
		{
			// The absent physics engine would carry the spider to the star.
			gm.spider.SetWorldPosition2D(star.thisTransform.position);
			host.Frame();
		}
	}

	[Fact]
	public void CaughtStarLightsOneMoreStarOfTheBar()
	{
		GameHost host = TestHost.New();
		GameManagerScript gm = host.Play(1, 2);
		Assert.Equal(3, Shown(host, "bonus_star_im_fd"));
		Assert.Equal(0, Shown(host, "bonus_star_im"));
		StarScript star = (StarScript)Object.FindObjectOfType(typeof(StarScript));
		gm.spider.SetWorldPosition2D(star.thisTransform.position);
		host.Frame();
		Assert.Equal(1, Shown(host, "bonus_star_im"));
		// Pause and resume show the whole bar again: only the earned star stays lit.
		host.Back();
		Assert.Equal(0, Shown(host, "bonus_star_im_fd"));
		host.Back();
		Assert.Equal(3, Shown(host, "bonus_star_im_fd"));
		Assert.Equal(1, Shown(host, "bonus_star_im"));
		GameStarPanelScript bar = TestHost.Field<GameStarPanelScript>(gm, "starsPanel");
		// Out-of-range counts are clamped: 9 lights all three stars and -1 lights none.
		bar.SetActiveStarsCount(9);
		Assert.Equal(3, Shown(host, "bonus_star_im"));
		bar.SetActiveStarsCount(-1);
		Assert.Equal(0, Shown(host, "bonus_star_im"));
	}

	[Fact]
	public void ResultPanelShowsEarnedStarsOneByOneAndCountsScores()
	{
		GameHost host = TestHost.New();
		GameManagerScript gm = host.Play(1, 2);
		CatchStars(host, gm);
		host.Wait(5);
		gm.spider.SetWorldPosition2D(gm.fly.thisTransform.position);
		for (int i = 0; i < 500 && gm.gameState != GameState.Result; i++) host.Frame();
		ResultPanelScript panel = TestHost.Field<ResultPanelScript>(gm, "resultPanel");
		FallingStarScript rainStar = (FallingStarScript)Object.FindObjectOfType(typeof(FallingStarScript));
		float rainY = rainStar.thisTransform.position.y;
		string stars = "";
		int total = -1;
		bool counting = false;
		// Runs until the panel clears its showResult flag, capped at 500 frames.
		for (int i = 0; i < 500 && TestHost.Field<bool>(panel, "showResult"); i++)
		{
			host.Frame();
			int shown = Shown(host, "star_stay");
			// Each new star count is recorded once, so "0123" means the stars appeared one at a
			// time with none skipped.
			if (!stars.EndsWith(shown.ToString())) stars += shown;
			int t = int.Parse(panel.commonScoreLabel.labelScript.text);
			// Becomes true only if a positive total changes to another positive value between
			// frames, which shows the total counting up rather than jumping.
			counting |= t > 0 && t != total && total > 0;
			total = t;
		}
		Assert.Equal("0123", stars);
		Assert.True(counting);
		Assert.NotEqual(rainY, rainStar.thisTransform.position.y);
		// The manager keeps its scores as floats, so they are truncated before being compared with
		// the label texts.
		int level = (int)TestHost.Field<float>(gm, "levelScore"), star = (int)TestHost.Field<float>(gm, "starScore"), time = (int)TestHost.Field<float>(gm, "timeScore");
		Assert.Equal(new[] { 1000, 3000, time, level + star + time },
			new[] { panel.winScoreLabel, panel.starsScoreLabel, panel.timeScoreLabel, panel.commonScoreLabel }.Select(l => int.Parse(l.labelScript.text)));
		Assert.InRange(time, 1, 2999);
		Assert.Equal(1, Shown(host, "mt_hiscore"));
	}

	[Fact]
	public void AResultWithoutStarsShowsNone()
	{
		GameHost host = TestHost.New();
		GameManagerScript gm = host.Play(1, 2);
		gm.spider.SetWorldPosition2D(gm.fly.thisTransform.position);
		// No stars are caught, so the panel has none to show.
		host.Wait(10);
		Assert.Equal(GameState.Result, gm.gameState);
		Assert.Equal(0, Shown(host, "star_stay"));
	}
}
