/*
 * Turns touches into clicks. A press is hit-tested against the object's world rect. On release,
 * inputHandler.OnClick is called only if the press began inside, the last touch point is still
 * inside and it moved less than 10 screen units from where it started. OnTouchBegan and
 * OnTouchEnded are empty hooks for subclasses.
 */
using System;
using UnityEngine;

[Serializable]
public class Button2DScript : Sprite2DScript
{
	
	[HideInInspector]
	public int index;
	
	[HideInInspector]
	public bool pressedInRect;
	
	[HideInInspector]
	public InputHandlerScript inputHandler;
	
	private Vector3 lastScreenTouchPosition;
	
	private Vector2 pressedPoint;
	
	private bool pressed;
	
	private bool pressedOnInactive;

	public Button2DScript()
	{
	}

	public virtual void OnTouchBegan()
	{
		return;
	}

	public virtual void OnTouchEnded()
	{
		return;
	}

	public override void Update()
	{
		if ((!enable || !visible))
		{
			// A touch that starts while the button is hidden or disabled is flagged, so it cannot
			// count as a press once the button shows; the flag clears on release.
			if ((!pressedOnInactive && CrossPlatform.GetInput()))
			{
				pressedOnInactive = true;
			}
			return;
		}
		base.Update();
		Vector2 touchWorldPoint = new Vector2();
		if (CrossPlatform.GetInput())
		{
			if (!pressedOnInactive)
			{
				// Updated on every held frame, so the release test uses where the touch last was.
				lastScreenTouchPosition = (Vector3)CrossPlatform.GetFirstTouchPosition();
				if (!pressed)
				{
					pressed = true;
					touchWorldPoint = Screen2D.ScreenToWorldFromCam(new Vector2(lastScreenTouchPosition.x, lastScreenTouchPosition.y));
					if (GetWorldRect().Contains(touchWorldPoint))
					{
						pressedInRect = true;
						pressedPoint = (Vector2)lastScreenTouchPosition;
						OnTouchBegan();
					}
				}
			}
		}
		else
		{
			if (pressed)
			{
				if ((inputHandler && pressedInRect))
				{
					touchWorldPoint = Screen2D.ScreenToWorldFromCam(new Vector2(lastScreenTouchPosition.x, lastScreenTouchPosition.y));
					if ((GetWorldRect().Contains(touchWorldPoint) && (Vector2.Distance(pressedPoint, (Vector2)lastScreenTouchPosition) < 10)))
					{
						inputHandler.OnClick(this);
					}
				}
				// Runs on every release that follows a press, even one outside the rect.
				OnTouchEnded();
				pressed = false;
				pressedInRect = false;
			}
			pressedOnInactive = false;
		}
		return;
	}

	public override void Main()
	{
	}

}
