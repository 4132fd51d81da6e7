/*
 * Pairs a trail point p with its remaining lifetime l. TapLineScript counts l down and drops the
 * dot at zero.
 */
using System;
using UnityEngine;
using SMEditorAttributes;

[Serializable]
public class TapLineDot
{
	public Vector2 p;

	public float l;

	public TapLineDot()
	{
	}

	public TapLineDot(Vector2 dotPoint, float dotLifeTime)
	{
		p = dotPoint;
		l = dotLifeTime;
	}

	public virtual void Main()
	{
	}
}
