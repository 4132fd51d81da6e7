/*
 * Plays a frame animation from a sprite sheet: a texture split into a grid of equal frames, read
 * left to right and top to bottom. SetAnimInfo and SetTexture each feed UpdateTextureInfo, which
 * builds the grid only once both the frame size and the texture size are known, then calls
 * UpdateTexCoord to point the UVs at the current cell. Update advances currentFrame on a timer and
 * uses playbackMethod to choose between turning around and ending. At the end of a turn it waits
 * animDelay, then restarts or stops. Frame ids passed in are 1-based, while currentFrame and
 * currentFrameWithStep hold 0-based cell indices.
 */
using System;
using UnityEngine;

[Serializable]
public class AnimSpriteScript : Sprite2DScript
{
	
	[HideInInspector]
	public float frameWidth;
	
	[HideInInspector]
	public float frameHeight;
	
	[HideInInspector]
	public int startFrame;
	
	public int frameCount;
	
	public float animSpeed;
	
	public float animDelay;
	
	public bool playOnce;
	
	[HideInInspector]
	public int frameStep;
	
	[HideInInspector]
	public PlaybackMethod playbackMethod;
	
	private float texWidth;
	
	private float texHeight;
	
	public int currentFrame;
	
	/// <summary>
	/// The 0-based cell actually shown: currentFrame spread out by frameStep, counted from the
	/// first frame.
	/// </summary>
	private int currentFrameWithStep;
	
	private int framesInRow;
	
	private int framesInCol;
	
	private float texCoordWidth;
	
	private float texCoordHeight;
	
	public float currentTime;
	
	public float currentDelayTime;
	
	public bool playing;
	
	public bool isPause;
	
	public bool playingForward;

	public AnimSpriteScript()
	{
	}

	public override void Awake()
	{
		base.Awake();
		// Replaces any serialized values when the component wakes; SetAnimInfo can set the speed
		// again afterwards.
		animSpeed = 0.1f;
		frameStep = 1;
		return;
	}

	public virtual void SetAnimInfo(float fw, float fh, int fs, int fc, float speed, float delay)
	{
		frameWidth = fw;
		frameHeight = fh;
		startFrame = fs;
		frameCount = fc;
		animSpeed = speed;
		animDelay = delay;
		// fs is 1-based, so startFrame 1 becomes cell 0.
		currentFrame = (startFrame - 1);
		currentFrameWithStep = currentFrame;
		UpdateTextureInfo();
		return;
	}

	public virtual void SetFrame(int frameId)
	{
		// Only ids from startFrame to startFrame + frameCount - 1 are taken; others are ignored.
		// frameStep is not applied here.
		if ((frameId >= startFrame) && (frameId < (startFrame + frameCount)))
		{
			currentFrame = (frameId - 1);
			currentFrameWithStep = currentFrame;
			UpdateTexCoord();
		}
		return;
	}

	public virtual void SetNormalizeContentSizeFromTexture(float screenNormalizeValue)
	{
		if (thisMeshRenderer.material && thisMeshRenderer.material.mainTexture)
		{
			// Example: a 64 by 32 frame gives 2, so the width starts at twice the height before
			// the screen-ratio division.
			float aspectRatio = frameWidth / frameHeight;
			if (isGUIObject)
			{
				SetNormalizeContentSize2D(aspectRatio / Screen2D.GetScreenRatio() * screenNormalizeValue, screenNormalizeValue);
			}
			else
			{
				SetNormalizeContentSize2D(aspectRatio / Screen2D.GetOriginScreenRatio() * screenNormalizeValue, screenNormalizeValue);
			}

		}
		return;
	}

	public override void SetTexture(Texture2D tex)
	{
		base.SetTexture(tex);
		if (tex)
		{
			texWidth = tex.width;
			texHeight = tex.height;
			UpdateTextureInfo();
		}
		return;
	}

	public virtual void UpdateTextureInfo()
	{
		// Needs both SetAnimInfo and a texture, so whichever of the two arrives second builds the
		// grid.
		if ((((frameWidth > 0) && (frameHeight > 0)) && (texWidth > 0)) && (texHeight > 0))
		{
			texCoordWidth = frameWidth / texWidth;
			texCoordHeight = frameHeight / texHeight;
			// Floor drops partial cells: a 200-wide texture with 64-wide frames gives 3 per row.
			framesInRow = Mathf.FloorToInt(texWidth / frameWidth);
			framesInCol = Mathf.FloorToInt(texHeight / frameHeight);
			UpdateTexCoord();
		}
		return;
	}

	public virtual void UpdateTexCoord()
	{
		if ((framesInRow > 0) && (framesInCol > 0))
		{
			// Example: a 256 by 128 texture with 64 by 64 frames gives 4 per row and a UV cell of
			// 0.25 by 0.5; index 5 is column 1, row 1, so x is 0.25 and y is 1 - 0.5 - 0.5 = 0.
			float x = (Single)(currentFrameWithStep % framesInRow);
			float y = (Single)(currentFrameWithStep / framesInRow);
			x = x * texCoordWidth;
			y = (1 - (y * texCoordHeight)) - texCoordHeight;
			SetTexCoord(x, y, x + texCoordWidth, y + texCoordHeight);
		}
		return;
	}

	public virtual void ResetAnim()
	{
		// startFrame 0 means no animation has been set, so reset and play do nothing.
		if (startFrame > 0)
		{
			playing = false;
			currentFrame = (startFrame - 1);
			currentFrameWithStep = currentFrame;
			currentTime = 0;
			currentDelayTime = 0;
			UpdateTexCoord();
		}
		return;
	}

	public virtual void PlayAnim()
	{
		if (startFrame > 0)
		{
			ResetAnim();
			playing = true;
			isPause = false;
			playingForward = true;
		}
		return;
	}

	public virtual void PauseAnim()
	{
		isPause = true;
		return;
	}

	public virtual void ResumeAnim()
	{
		isPause = false;
		return;
	}

	public virtual void StopAnim()
	{
		// Goes back to the first frame through PlayAnim, then leaves the animation stopped there.
		PlayAnim();
		playing = false;
		return;
	}

	public virtual int GetNextFrameId(int currentId, bool isForward)
	{
		int nextId = currentId;
		if (isForward)
		{
			// The last 0-based cell is startFrame + frameCount - 2. At that cell, or at startFrame
			// - 1 going back, the id is returned unchanged.
			if (currentId < (startFrame + frameCount - 2))
			{
				nextId = nextId + 1;
			}
		}
		else
		{
			if (currentId > (startFrame - 1))
			{
				nextId = nextId - 1;
			}
		}
		return nextId;
	}

	public override void Update()
	{
		base.Update();
		// base.Update still runs while paused; only the animation clock stops.
		if (isPause)
		{
			return;
		}
		if (enable && (visible && playing))
		{
			if (currentTime < animSpeed)
			{
				currentTime = currentTime + Time.deltaTime;
			}
			else
			{
				int limitFrameId;
				bool endTurn = false;
				if (playingForward)
				{
					limitFrameId = (startFrame + frameCount - 2);
				}
				else
				{
					limitFrameId = (startFrame - 1);
				}
				// For any playbackMethod not handled below, endTurn stays false and GetNextFrameId
				// returns the limit, so the frame holds there.
				if (currentFrame == limitFrameId)
				{
					switch (playbackMethod)
					{
					case PlaybackMethod.FirstToLast:
						endTurn = true;
						break;
					case PlaybackMethod.FirstToLastAndBack:
						if (playingForward)
						{
							playingForward = false;
						}
						else
						{
							endTurn = true;
						}
						break;
					}
				}
				// Once a delay has started, later ticks stay in the delay branch until it ends,
				// because currentTime is not reset while waiting.
				if ((!endTurn && currentDelayTime == 0))
				{
					currentFrame = GetNextFrameId(currentFrame, playingForward);
					// Example: startFrame 1, frameStep 2 and currentFrame 2 give cell 0 + 2 * 2 =
					// 4.
					currentFrameWithStep = (startFrame - 1 + ((currentFrame - (startFrame - 1)) * frameStep));
					currentTime = 0;
					UpdateTexCoord();
				}
				else
				{
					if (currentDelayTime < animDelay)
					{
						currentDelayTime = currentDelayTime + Time.deltaTime;
					}
					else
					{
						currentTime = 0;
						currentDelayTime = 0;
						currentFrame = (startFrame - 1);
						currentFrameWithStep = currentFrame;
						if (((playbackMethod == PlaybackMethod.FirstToLastAndBack) && !playOnce))
						{
							// Ping-pong restarts on the second cell, since the first cell was the
							// last one shown on the way back.
							currentFrame = GetNextFrameId(startFrame - 1, true);
							currentFrameWithStep = (startFrame - 1 + ((currentFrame - (startFrame - 1)) * frameStep));
						}
						playingForward = true;
						// With playOnce the UVs are not refreshed, so the last shown cell stays on
						// screen after playing turns false.
						if (playOnce)
						{
							playing = false;
						}
						else
						{
							UpdateTexCoord();
						}
					}
				}
			}
		}
		return;
	}

	public override void Main()
	{
	}

}
