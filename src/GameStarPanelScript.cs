using System;
using Boo.Lang.Runtime;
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
		base.SetStarsInfo((float)0.144f, (float)0.6f, (float)0.1f, (float)0.5f);
	}

	public virtual void SetTexTileY(float value)
	{
		texTileY = value;
	}

	/// <summary>
	/// Selects tile id counting down from the top of the texture; id 0, negative ids, or ids whose
	/// band would pass below v=0 are ignored. With texTileY 0.25, id 2 maps to v from 0.5 to 0.75.
	/// </summary>
	public virtual void SetTexTile(int id)
	{
		if (id > 0 && !(id * texTileY > (float)1))
		{
			SetTexCoord((float)0, (float)1 - (float)id * texTileY, (float)1, (float)1 - (float)checked(id - 1) * texTileY);
			SetRelativeWidthFromTexture();
		}
	}

	public override void Main()
	{
	}
}
