/*
 * Spawns a BubbleScript at this object's 2D position each time genDelay seconds of unpaused,
 * active play add up. Awake and ResetObject stop generation and clear the timer, and OnGameStart
 * starts it.
 */
using System;
using UnityEngine;
using SMEditorAttributes;

[Serializable]
public class BubbleGenScript : SceneObjectScript
{
	[HideInInspector]
	public float genDelay;

	private float currentGenTime;

	public BubbleGenScript()
	{
	}

	public override void Awake()
	{
		base.Awake();
		ResetObject();
	}

	public override void ResetObject()
	{
		base.ResetObject();
		isActive = false;
		currentGenTime = 0;
	}

	public override void OnGameStart()
	{
		base.OnGameStart();
		isActive = true;
	}

	public virtual void Update()
	{
		if (isPause)
		{
			return;
		}
		if (enable && isActive && sceneObjectState == SceneObjectState.Update)
		{
			currentGenTime += Time.deltaTime;
			// Subtracting genDelay keeps any overshoot, and at most one bubble spawns per frame.
			// With genDelay 1, a 2.5 s frame spawns one bubble and leaves 1.5, so the next frame
			// spawns another.
			if (!(currentGenTime <= genDelay))
			{
				currentGenTime -= genDelay;
				BubbleScript bubbleScript = (gameManager.AddSceneObject(typeof(BubbleScript), position2D.x, position2D.y, 60f, 60f, 0.5f, 0.5f, 0f, 248f) as BubbleScript);
				bubbleScript.OnGameStart();
				bubbleScript.MakeFree();
			}
		}
	}

	public override void Main()
	{
	}
}
