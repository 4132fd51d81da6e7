/*
 * A star panel whose texture is a vertical strip of tiles, each texTileY high. SetTexTileY must
 * set that height before SetTexTile picks a tile.
 */
using System;
using UnityEngine;
using SMEditorAttributes;

[Serializable]
public class GameStarPanelScript : StarPanelScript
{
	private float texTileY;

	public GameStarPanelScript()
	{
	}

	public override void Awake()
	{
		base.Awake();
		base.SetStarsInfo(0.144f, 0.6f, 0.1f, 0.5f);
	}

	public virtual void SetTexTileY(float value)
	{
		texTileY = value;
	}

	public virtual void SetTexTile(int id)
	{
		// Tile 1 is the top one: with texTileY 0.25, id 2 maps to v 0.5 to 0.75.
		if (id > 0 && !(id * texTileY > 1f))
		{
			SetTexCoord(0f, 1f - id * texTileY, 1f, 1f - (id - 1) * texTileY);
			SetRelativeWidthFromTexture();
		}
	}

	public override void Main()
	{
	}
}
