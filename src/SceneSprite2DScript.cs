/*
 * A scene object showing one untextured sprite, to which it forwards content size and color.
 * SetContentSize resizes the sprite only after Awake has created it, while SetColor expects it to
 * exist.
 */
using UnityEngine;

[System.Serializable]
public class SceneSprite2DScript : SceneObjectScript
{
	public Sprite2DScript sprite;

	public override void Awake()
	{
		base.Awake();

		sprite = AddSprite(typeof(Sprite2DScript), null, 0, 0, 255) as Sprite2DScript;
	}

	public override void SetContentSize( float contentWidth, float contentHeight, Vector2 screenSize, float orthoSize, float screenRatio )
	{
		base.SetContentSize( contentWidth, contentHeight, screenSize, orthoSize, screenRatio );

		if(sprite)
			sprite.SetContentSize( contentWidth, contentHeight, screenSize, orthoSize, screenRatio );
	}

	public virtual void SetColor( Color spriteColor )
	{
		sprite.SetColor(spriteColor);
	}

}
