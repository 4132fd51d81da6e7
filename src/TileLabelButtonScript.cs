/*
 * A button whose texture is a vertical strip of tiles, each texTileY high. SetTileForButton shows
 * tile buttonId, counting from 1 at the top.
 */
using System;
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

	public virtual void SetTileForButton(int buttonId)
	{
		// With texTileY 0.2, buttonId 3 gives v 0.4 to 0.6. Ids out of range are ignored.
		if (buttonId > 0 && !(buttonId * texTileY > 1f))
		{
			SetTexCoord(0f, 1f - buttonId * texTileY, 1f, 1f - (buttonId - 1) * texTileY);
			SetRelativeWidthFromTexture();
		}
	}

	public override void Main()
	{
	}
}
