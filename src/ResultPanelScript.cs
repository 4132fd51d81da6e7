/*
 * Plays the end-of-level result sequence on a star panel. ShowResults stores the stars and scores,
 * then calls SetAnimPhase(0). Each Update then runs a phase machine: it lights the stars one by
 * one under a moving glow, shows the rating label and divider lines, and counts each bonus and the
 * total up to the final value with a looping counter sound. It can end by stamping a high-score
 * badge. SetAnimPhase sets each phase's length, its optional start delay and what becomes visible,
 * and Update animates within the phase. Awake must create the child sprites and labels before
 * anything else touches them.
 */
using System;
using UnityEngine;
using SMEditorAttributes;

[Serializable]
public class ResultPanelScript : StarPanelScript
{
	public Label2DScript resulLabel;

	public Label2DScript winLabel;

	public Label2DScript winScoreLabel;

	public Label2DScript starsLabel;

	public Label2DScript starsScoreLabel;

	public Label2DScript timeLabel;

	public Label2DScript timeScoreLabel;

	public Label2DScript commonLabel;

	public Label2DScript commonScoreLabel;

	private Sprite2DScript line1;

	private Sprite2DScript line2;

	private Sprite2DScript glow;

	private Sprite2DScript highScore;

	/// <summary>
	/// Current step of the sequence, from 0 to 9. Reaching 9 clears showResult.
	/// </summary>
	private int animPhase;

	/// <summary>
	/// Length of the current phase in seconds. currentAnimTime / animTime drives the fades and the
	/// count-ups.
	/// </summary>
	private float animTime;

	private float currentAnimTime;

	/// <summary>
	/// Seconds to wait at the start of a phase before it animates. The phase clock keeps running
	/// during this wait.
	/// </summary>
	private float delayBeforePhase;

	/// <summary>
	/// Countdown that limits score text updates to one every 0.05 s.
	/// </summary>
	private float scoreUpdateTime;

	/// <summary>
	/// Stars lit so far in phase 0, rising to starCount.
	/// </summary>
	private int showStarCount;

	private int starCount;

	private int winScore;

	private int starScore;

	private int timeScore;

	private int commonScore;

	private bool showHighScore;

	private bool showResult;

	private SMAudioSource audioSource;

	public ResultPanelScript()
	{
	}

	public override void Awake()
	{
		base.Awake();
		line1 = AddObjectWithScript(typeof(Sprite2DScript), true) as Sprite2DScript;
		line1.SetZOrder(254);
		line1.SetTransparent(true);
		line2 = AddObjectWithScript(typeof(Sprite2DScript), true) as Sprite2DScript;
		line2.SetZOrder(254);
		line2.SetTransparent(true);
		glow = AddObjectWithScript(typeof(Sprite2DScript), true) as Sprite2DScript;
		glow.SetZOrder(253);
		glow.SetTransparent(true);
		highScore = AddObjectWithScript(typeof(Sprite2DScript), true) as Sprite2DScript;
		highScore.SetZOrder(252);
		highScore.SetTransparent(true);
		highScore.SetRotation2D(25f);
		resulLabel = AddLabel(40f, FontName.SymbolNormal, 0.5f, 0.5f);
		winLabel = AddLabel(30f, FontName.SymbolSmall, 0.5f, 0.5f);
		starsLabel = AddLabel(30f, FontName.SymbolSmall, 0.5f, 0.5f);
		timeLabel = AddLabel(30f, FontName.SymbolSmall, 0.5f, 0.5f);
		commonLabel = AddLabel(30f, FontName.SymbolSmall, 0.5f, 0.5f);
		// Score figures anchor at their right edge (x 1), so numbers of any length end at the same
		// column.
		winScoreLabel = AddLabel(20f, FontName.FigureSmall, 1f, 0.5f);
		starsScoreLabel = AddLabel(20f, FontName.FigureSmall, 1f, 0.5f);
		timeScoreLabel = AddLabel(20f, FontName.FigureSmall, 1f, 0.5f);
		commonScoreLabel = AddLabel(30f, FontName.FigureRed, 0.5f, 0.5f);
		starsBackScale = new Vector2(0.8f, 0.8f);
		base.SetStarsInfo(0.159f, 0.151f, 0.15f, 0.85f);
	}

	public override void SetVisible(bool value)
	{
		base.SetVisible(value);
		if (value)
		{
			UpdateStarsTex();
		}
	}

	public virtual void ShowResults(int resultStarCount, int resultWinScore, int resultStarScore, int resultTimeScore, bool highScore)
	{
		starCount = resultStarCount;
		winScore = resultWinScore;
		starScore = resultStarScore;
		timeScore = resultTimeScore;
		showHighScore = highScore;
		// The checked sum throws OverflowException if the three scores overflow an int, rather
		// than wrapping.
		commonScore = checked(winScore + starScore + timeScore);
		// The rating text is localized by star count, for example key g_stars3 for 3 stars.
		resulLabel.SetLocalizationText("g_stars" + resultStarCount);
		winLabel.SetLocalizationText("level done:");
		starsLabel.SetLocalizationText("stars bonus:");
		timeLabel.SetLocalizationText("time bonus:");
		commonLabel.SetLocalizationText("total score:");
		winScoreLabel.SetText("0");
		starsScoreLabel.SetText("0");
		timeScoreLabel.SetText("0");
		commonScoreLabel.SetText("0");
		// Any source left from an earlier showing is returned before a new one is taken, so
		// repeated calls hold at most one.
		FreeAudioSource();
		audioSource = soundManager.GetFreeSource(true);
		showResult = true;
		SetAnimPhase(0);
	}

	public override void OnDestruction()
	{
		base.OnDestruction();
		FreeAudioSource();
	}

	public virtual void FreeAudioSource()
	{
		// The bool test skips FreeSource once the sound manager is destroyed. The reference is
		// cleared either way, so a second call does nothing.
		if (audioSource != null && (bool)soundManager)
		{
			soundManager.FreeSource(audioSource);
		}
		audioSource = null;
	}

	public virtual void ResetPanel()
	{
		// Phase 0 hides every label and unlights the stars before showResult stops the animation.
		SetAnimPhase(0);
		showResult = false;
		FreeAudioSource();
	}

	public virtual Label2DScript AddLabel(float fontSize, FontName fontName, float apx, float apy)
	{
		Label2DScript label2DScript = AddObjectWithScript(typeof(Label2DScript), true) as Label2DScript;
		label2DScript.SetAnchorPoint(apx, apy);
		label2DScript.SetZOrder(254);
		label2DScript.SetFontSizeFactor(fontSize);
		label2DScript.labelScript.SetFont(fontName);
		return label2DScript;
	}

	public virtual void SetPanelTex(string lineTexName, string glowTexName, string highScoreTex, string resourcePath)
	{
		Texture2D texture2D = textureFactory.FindOrCreateTexture(lineTexName, resourcePath);
		highScore.SetTexture(textureFactory.FindOrCreateTexture(highScoreTex, resourcePath));
		glow.SetTexture(textureFactory.FindOrCreateTexture(glowTexName, resourcePath));
		line1.SetTexture(texture2D);
		line2.SetTexture(texture2D);
		UpdateObjects();
	}

	public override void UpdateObjects()
	{
		base.UpdateObjects();
		// line1 is null until Awake creates the children, so a layout call before that is skipped.
		if (!line1)
		{
			return;
		}
		// Gives the panel's local bottom-left corner from its anchor, and each child is placed at
		// fractions of contentSize from that corner. With contentSize 400 by 300 and anchor 0.5,
		// 0.5, the corner is (-200, -150) and line1 lands at (0, 36).
		Vector2 bottomLeft = new Vector2(contentSize.x * (0f - anchorPoint.x), contentSize.y * (0f - anchorPoint.y));
		line1.SetContentSize2D(contentSize.x * 0.8f, contentSize.y * 0.02f);
		line2.SetContentSize2D(contentSize.x * 0.8f, contentSize.y * 0.02f);
		highScore.SetContentSize2D(contentSize.x * 0.3f, contentSize.y * 0.15f);
		line1.SetLocalPosition2D(bottomLeft.x + contentSize.x * 0.5f, bottomLeft.y + contentSize.y * 0.62f);
		line2.SetLocalPosition2D(bottomLeft.x + contentSize.x * 0.5f, bottomLeft.y + contentSize.y * 0.27f);
		resulLabel.SetLocalPosition2D(bottomLeft.x + contentSize.x * 0.5f, bottomLeft.y + contentSize.y * 0.7f);
		winLabel.SetLocalPosition2D(bottomLeft.x + contentSize.x * 0.35f, bottomLeft.y + contentSize.y * 0.52f);
		starsLabel.SetLocalPosition2D(bottomLeft.x + contentSize.x * 0.35f, bottomLeft.y + contentSize.y * 0.44f);
		timeLabel.SetLocalPosition2D(bottomLeft.x + contentSize.x * 0.35f, bottomLeft.y + contentSize.y * 0.36f);
		winScoreLabel.SetLocalPosition2D(bottomLeft.x + contentSize.x * 0.9f, bottomLeft.y + contentSize.y * 0.52f);
		starsScoreLabel.SetLocalPosition2D(bottomLeft.x + contentSize.x * 0.9f, bottomLeft.y + contentSize.y * 0.44f);
		timeScoreLabel.SetLocalPosition2D(bottomLeft.x + contentSize.x * 0.9f, bottomLeft.y + contentSize.y * 0.36f);
		commonLabel.SetLocalPosition2D(bottomLeft.x + contentSize.x * 0.5f, bottomLeft.y + contentSize.y * 0.2f);
		commonScoreLabel.SetLocalPosition2D(bottomLeft.x + contentSize.x * 0.5f, bottomLeft.y + contentSize.y * 0.1f);
		highScore.SetLocalPosition2D(bottomLeft.x + contentSize.x * 0.8f, bottomLeft.y + contentSize.y * 0.15f);
		// The glow is 1.2 times starSize, scaled by the panel size.
		glow.SetContentSize2D(contentSize.x * starSize.x * 1.2f, contentSize.y * starSize.y * 1.2f);
	}

	/// <summary>
	/// Phase machine: phaseDone marks the phase time elapsed, canAdvance allows advancing to the next phase,
	/// delayJustEnded is true only on the frame a pre-phase delay runs out.
	/// </summary>
	public override void Update()
	{
		base.Update();
		if (!showResult)
		{
			return;
		}
		bool phaseDone = false;
		bool canAdvance = true;
		bool delayJustEnded = false;
		// The phase clock advances during the start delay too. So with animTime 1 and a 0.1 s
		// delay, a count-up starts near 10 percent: a winScore of 500 first shows about 50.
		currentAnimTime += Time.deltaTime;
		if (!(currentAnimTime < animTime))
		{
			phaseDone = true;
		}
		// delayJustEnded is set only on the frame the delay reaches zero, and that frame goes on
		// to animate.
		if (!(delayBeforePhase <= 0f))
		{
			delayBeforePhase -= Time.deltaTime;
			if (!(delayBeforePhase > 0f))
			{
				delayJustEnded = true;
			}
		}
		if (!(delayBeforePhase <= 0f))
		{
			return;
		}
		if (animPhase == 0)
		{
			// canAdvance is cleared because phase 0 moves to phase 1 itself once every star is
			// lit, not after a single timer.
			if (phaseDone)
			{
				canAdvance = false;
				// Each 0.3 s tick lights one more star and plays its numbered sound. With
				// starCount 3, stars light at 0.3, 0.6 and 0.9 s, and the third tick starts phase
				// 1. With starCount 0, the first tick goes straight to phase 1.
				if (showStarCount < starCount)
				{
					showStarCount = showStarCount + 1;
					SetActiveStarsCount(showStarCount);
					if (audioSource != null)
					{
						soundManager.PlaySound("Sound/star_" + showStarCount, audioSource, AudioSourceType.Sound, false);
					}
				}
				if (showStarCount >= starCount)
				{
					SetAnimPhase(1);
					glow.SetVisible(false);
					return;
				}
				currentAnimTime = 0;
				// The glow moves to the next unlit star's backing and fades in again from alpha 0.
				glow.SetWorldLocalPosition2D(starsBack[showStarCount].thisTransform.localPosition);
			}
			glow.SetAlpha(currentAnimTime / animTime);
		}
		else if (animPhase == 1)
		{
			if (phaseDone)
			{
				resulLabel.SetVisible(true);
			}
		}
		else if (animPhase == 2)
		{
			line1.SetAlpha(currentAnimTime / animTime);
		}
		else if (animPhase == 3)
		{
			// A score of zero or below skips the counting: the phase ends as soon as its 0.1 s
			// delay runs out, with no counter sound, and shows the final value.
			if (winScore > 0)
			{
				if (delayJustEnded)
				{
					soundManager.PlaySound("Sound/counter", audioSource, AudioSourceType.Sound, true);
				}
				// SetAnimPhase resets scoreUpdateTime to 0, so the first frame after the delay
				// updates the label at once.
				scoreUpdateTime -= Time.deltaTime;
				if (!(scoreUpdateTime > 0f))
				{
					scoreUpdateTime = 0.05f;
					winScoreLabel.SetText(Mathf.Round(currentAnimTime / animTime * winScore).ToString());
				}
			}
			else
			{
				phaseDone = true;
			}
			// The last frame writes the exact score, since the throttled text can lag behind it,
			// and it stops the looping counter sound.
			if (phaseDone)
			{
				winScoreLabel.SetText(Mathf.Round(winScore).ToString());
				soundManager.StopSource(audioSource);
			}
		}
		else if (animPhase == 4)
		{
			// Same count-up as phase 3, for the star bonus.
			if (starScore > 0)
			{
				if (delayJustEnded)
				{
					soundManager.PlaySound("Sound/counter", audioSource, AudioSourceType.Sound, true);
				}
				scoreUpdateTime -= Time.deltaTime;
				if (!(scoreUpdateTime > 0f))
				{
					scoreUpdateTime = 0.05f;
					starsScoreLabel.SetText(Mathf.Round(currentAnimTime / animTime * starScore).ToString());
				}
			}
			else
			{
				phaseDone = true;
			}
			if (phaseDone)
			{
				starsScoreLabel.SetText(Mathf.Round(starScore).ToString());
				soundManager.StopSource(audioSource);
			}
		}
		else if (animPhase == 5)
		{
			// Same count-up, for the time bonus.
			if (timeScore > 0)
			{
				if (delayJustEnded)
				{
					soundManager.PlaySound("Sound/counter", audioSource, AudioSourceType.Sound, true);
				}
				scoreUpdateTime -= Time.deltaTime;
				if (!(scoreUpdateTime > 0f))
				{
					scoreUpdateTime = 0.05f;
					timeScoreLabel.SetText(Mathf.Round(currentAnimTime / animTime * timeScore).ToString());
				}
			}
			else
			{
				phaseDone = true;
			}
			if (phaseDone)
			{
				timeScoreLabel.SetText(Mathf.Round(timeScore).ToString());
				soundManager.StopSource(audioSource);
			}
		}
		else if (animPhase == 6)
		{
			line2.SetAlpha(currentAnimTime / animTime);
		}
		else if (animPhase == 7)
		{
			// The total has no zero shortcut: it always counts for the full second.
			if (delayJustEnded)
			{
				soundManager.PlaySound("Sound/counter", audioSource, AudioSourceType.Sound, true);
			}
			scoreUpdateTime -= Time.deltaTime;
			if (!(scoreUpdateTime > 0f))
			{
				scoreUpdateTime = 0.05f;
				commonScoreLabel.SetText(Mathf.Round(currentAnimTime / animTime * commonScore).ToString());
			}
			if (phaseDone)
			{
				commonScoreLabel.SetText(Mathf.Round(commonScore).ToString());
				soundManager.StopSource(audioSource);
			}
		}
		else if (animPhase == 8)
		{
			// delayJustEnded can only be true here when showHighScore set a 0.2 s delay, so the
			// stamp sound plays only for a high score.
			if (delayJustEnded)
			{
				soundManager.PlaySound("Sound/hiscore_stamp", audioSource, AudioSourceType.Sound, false);
			}
			if (phaseDone && showHighScore)
			{
				highScore.SetVisible(true);
			}
		}
		// Going from 8 to 9 clears showResult inside SetAnimPhase, so Update returns early from
		// the next frame on.
		if (canAdvance && phaseDone)
		{
			SetAnimPhase(animPhase + 1);
		}
	}

	public virtual void SetAnimPhase(int value)
	{
		animPhase = value;
		// Each phase restarts its clock and its score throttle. animTime is 1 unless the phase
		// sets another value.
		animTime = 1f;
		currentAnimTime = 0;
		scoreUpdateTime = 0f;
		if (animPhase == 0)
		{
			resulLabel.SetVisible(false);
			winLabel.SetVisible(false);
			winScoreLabel.SetVisible(false);
			starsLabel.SetVisible(false);
			starsScoreLabel.SetVisible(false);
			timeLabel.SetVisible(false);
			timeScoreLabel.SetVisible(false);
			commonLabel.SetVisible(false);
			commonScoreLabel.SetVisible(false);
			highScore.SetVisible(false);
			line1.SetVisible(false);
			line2.SetVisible(false);
			// Each star gets 0.3 s for the glow to fade in before it lights.
			animTime = 0.3f;
			SetActiveStarsCount(0);
			showStarCount = 0;
			glow.SetVisible(true);
			// The glow is placed on the first star backing only if one exists.
			if ((bool)starsBack[0])
			{
				glow.SetWorldLocalPosition2D(starsBack[0].thisTransform.localPosition);
			}
		}
		else if (animPhase == 1)
		{
			animTime = 0.1f;
		}
		else if (animPhase == 2)
		{
			animTime = 0.1f;
			line1.SetVisible(true);
		}
		else if (animPhase == 3)
		{
			animTime = 1f;
			// The 0.1 s delay counts inside animTime, so the count-up itself takes about 0.9 s.
			delayBeforePhase = 0.1f;
			winLabel.SetVisible(true);
			winScoreLabel.SetVisible(true);
		}
		else if (animPhase == 4)
		{
			animTime = 1f;
			delayBeforePhase = 0.1f;
			starsLabel.SetVisible(true);
			starsScoreLabel.SetVisible(true);
		}
		else if (animPhase == 5)
		{
			animTime = 1f;
			delayBeforePhase = 0.1f;
			timeLabel.SetVisible(true);
			timeScoreLabel.SetVisible(true);
		}
		else if (animPhase == 6)
		{
			animTime = 0.1f;
			line2.SetVisible(true);
		}
		else if (animPhase == 7)
		{
			animTime = 1f;
			delayBeforePhase = 0.1f;
			commonLabel.SetVisible(true);
			commonScoreLabel.SetVisible(true);
		}
		else if (animPhase == 8)
		{
			animTime = 0.1f;
			if (showHighScore)
			{
				// Only a high score gets the 0.2 s delay, and with it the stamp sound. Otherwise
				// phase 8 lasts 0.1 s and shows nothing.
				delayBeforePhase = 0.2f;
			}
		}
		else if (animPhase == 9)
		{
			// Ends the sequence, and the labels keep their final values and stay visible.
			showResult = false;
		}
	}

	public override void Main()
	{
	}
}
