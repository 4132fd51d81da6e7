using System;
using Boo.Lang.Runtime;
using UnityEngine;
using SMEditorAttributes;

[Serializable]
public class TileLabelButtonScript : LabelButtonScript
{
	private float texTileY;

	public TileLabelButtonScript()
	{
	}

	public virtual void SetTexTileY(float value)
	{
		texTileY = value;
	}

	/// <summary>
	/// Same tile selection as the star panel; ids out of range leave the texture coordinates
	/// unchanged.
	/// </summary>
	public virtual void SetTileForButton(int buttonId)
	{
		if (buttonId > 0 && !(buttonId * texTileY > (float)1))
		{
			SetTexCoord((float)0, (float)1 - (float)buttonId * texTileY, (float)1, (float)1 - (float)checked(buttonId - 1) * texTileY);
			SetRelativeWidthFromTexture();
		}
	}

	public override void Main()
	{
	}
}
