/*
 * An Object2DScript subclass that adds no behaviour of its own.
 */
using System;
using UnityEngine;

[Serializable]
public class GUIObjectScript : Object2DScript
{

	public GUIObjectScript()
	{
	}

	public override void Main()
	{
	}

}
