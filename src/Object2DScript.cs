/*
 * Base for 2D objects. Positions and sizes are kept in screen pixels and converted to world units
 * through Screen2D: GUI objects use the live screen and camera, other objects the fixed origin
 * screen and orthographic size. Because position2D and contentSize are kept, OnChangeScreenSize
 * can redo the conversion when the screen changes. The byte zOrder maps to the z coordinate.
 * Enable, visibility, group and layer spread down the hierarchy to each Object2DScript.
 * GetWorldRect combines world size, inherited scale and anchor for hit tests.
 */
using System;
using UnityEngine;

[Serializable]
public class Object2DScript : GameEntityScript
{
	
	[HideInInspector]
	public Vector2 position2D;
	
	[HideInInspector]
	public Vector2 localPosition2D;
	
	[HideInInspector]
	public float rotation2D;
	
	/// <summary>
	/// Set by SetObjectVisible; SetVisible changes it across the whole hierarchy.
	/// </summary>
	[HideInInspector]
	public bool visible;
	
	[HideInInspector]
	public Vector2 anchorPoint;
	
	[HideInInspector]
	public Vector2 contentSize;
	
	[HideInInspector]
	public Vector2 worldContentSize;
	
	[HideInInspector]
	public Vector2 contentScale;
	
	[HideInInspector]
	public byte zOrder;
	
	[HideInInspector]
	public int group;
	
	public bool isGUIObject;
	
	/// <summary>
	/// The visibility saved on disable, restored when the object is enabled again.
	/// </summary>
	public bool wasVisible;
	
	[HideInInspector]
	public TextureFactory textureFactory;

	public Object2DScript()
	{
	}

	public override void Awake()
	{
		base.Awake();
		visible = true;
		// Defaults to GUI; subclasses or AddObjectWithScript change it afterwards.
		isGUIObject = true;
		contentScale = Vector2.one;
		textureFactory = TextureFactory.GetInstance();
		return;
	}

	public virtual void SetEnable(bool value)
	{
		// Enable is set before SetVisible because SetVisible does nothing while disabled; for the
		// same reason, disabling hides the object first.
		if (value)
		{
			enable = value;
			if (wasVisible)
			{
				SetVisible(true);
			}
		}
		else
		{
			wasVisible = visible;
			SetVisible(false);
			enable = value;
		}
		return;
	}

	public virtual void SetVisible(bool value)
	{
		if (enable)
		{
			// The true argument reaches inactive children as well, and the list includes this
			// object.
			foreach (Object2DScript o in gameObject.GetComponentsInChildren(typeof(Object2DScript), true))
			{
				o.SetObjectVisible(value);
			}
		}
		return;
	}

	public virtual void SetObjectVisible(bool value)
	{
		visible = value;
		return;
	}

	public virtual void SetRotation2D(float newRotation2D)
	{
		rotation2D = newRotation2D;
		Vector3 localAngles = thisTransform.localEulerAngles;
		localAngles.z = newRotation2D;
		thisTransform.localEulerAngles = localAngles;
		return;
	}

	public virtual void OnChangeScreenSize()
	{
		SetPosition2D(position2D.x, position2D.y);
		SetContentSize2D(contentSize.x, contentSize.y);
		return;
	}

	public virtual void SetWorldPosition2D(float positionX, float positionY)
	{
		// Only x and y change; z keeps the depth set by SetZOrder.
		Vector3 positionWithX = thisTransform.position;
		positionWithX.x = positionX;
		thisTransform.position = positionWithX;
		Vector3 positionWithY = thisTransform.position;
		positionWithY.y = positionY;
		thisTransform.position = positionWithY;
		return;
	}

	public virtual void SetWorldPosition2D(Vector2 objectPosition)
	{
		SetWorldPosition2D(objectPosition.x, objectPosition.y);
		return;
	}

	public virtual void SetWorldLocalPosition2D(float positionX, float positionY)
	{
		Vector3 localPositionWithX = thisTransform.localPosition;
		localPositionWithX.x = positionX;
		thisTransform.localPosition = localPositionWithX;
		Vector3 localPositionWithY = thisTransform.localPosition;
		localPositionWithY.y = positionY;
		thisTransform.localPosition = localPositionWithY;
		return;
	}

	public virtual void SetWorldLocalPosition2D(Vector2 objectPosition)
	{
		SetWorldLocalPosition2D(objectPosition.x, objectPosition.y);
		return;
	}

	public virtual void SetPosition2D(float positionX, float positionY)
	{
		position2D = new Vector2(positionX, positionY);
		Vector2 newPosition = new Vector2();
		if (isGUIObject)
		{
			newPosition = Screen2D.ScreenToWorldFromCam(position2D);
		}
		else
		{
			newPosition = Screen2D.OriginScreenToWorld(position2D);
		}
		SetWorldPosition2D(newPosition.x, newPosition.y);
		return;
	}

	public virtual void SetPosition2D(Vector2 objectPosition)
	{
		SetPosition2D(objectPosition.x, objectPosition.y);
		return;
	}

	public virtual void SetLocalPosition2D(float positionX, float positionY)
	{
		localPosition2D = new Vector2(positionX, positionY);
		Vector2 newPosition = new Vector2();
		if (isGUIObject)
		{
			// Local offsets go through ScreenToWorld, not the camera-relative form that
			// SetPosition2D uses.
			newPosition = Screen2D.ScreenToWorld(localPosition2D);
		}
		else
		{
			newPosition = Screen2D.OriginScreenToWorld(localPosition2D);
		}
		SetWorldLocalPosition2D(newPosition.x, newPosition.y);
		// Rebuilds position2D from the resulting world position, so OnChangeScreenSize, which
		// calls SetPosition2D, keeps the object where it is.
		if (isGUIObject)
		{
			position2D = Screen2D.WorldToScreenFromCam(new Vector2(thisTransform.position.x, thisTransform.position.y));
		}
		else
		{
			position2D = Screen2D.OriginWorldToScreen(new Vector2(thisTransform.position.x, thisTransform.position.y));
		}
		return;
	}

	public virtual void SetLocalPosition2D(Vector2 objectPosition)
	{
		SetLocalPosition2D(objectPosition.x, objectPosition.y);
		return;
	}

	public virtual void SetNormalizePosition2D(float positionX, float positionY)
	{
		if (isGUIObject)
		{
			// Example: 0.5 on a 1024-pixel-wide screen gives 512 pixels.
			SetPosition2D(Screen.width * positionX, Screen.height * positionY);
		}
		else
		{
			SetPosition2D(Screen2D.originScreenSize.x * positionX, Screen2D.originScreenSize.y * positionY);
		}
		return;
	}

	public virtual void SetNormalizeLocalPosition2D(float positionX, float positionY)
	{
		if (isGUIObject)
		{
			SetLocalPosition2D(Screen.width * positionX, Screen.height * positionY);
		}
		else
		{
			SetLocalPosition2D(Screen2D.originScreenSize.x * positionX, Screen2D.originScreenSize.y * positionY);
		}
		return;
	}

	public virtual void SetContentSize(float contentWidth, float contentHeight, Vector2 screenSize, float orthoSize, float screenRatio)
	{
		contentSize = new Vector2(contentWidth, contentHeight);
		// An orthographic camera spans 2 * orthoSize world units vertically. Example: a height of
		// 384 on a 768-pixel screen with orthoSize 5 gives 384 / 768 * 10 = 5 units. Width is
		// scaled the same way and then multiplied by screenRatio.
		worldContentSize.x = contentWidth / screenSize.x * (orthoSize * 2) * screenRatio;
		worldContentSize.y = contentHeight / screenSize.y * (orthoSize * 2);
		return;
	}

	public virtual void SetContentSize2D(float contentWidth, float contentHeight)
	{
		if (isGUIObject)
		{
			SetContentSize(contentWidth, contentHeight, new Vector2(Screen.width, Screen.height), Screen2D.orthographicSize, Screen2D.GetScreenRatio());
		}
		else
		{
			SetContentSize(contentWidth, contentHeight, Screen2D.originScreenSize, Screen2D.originOrthographicSize, Screen2D.GetOriginScreenRatio());
		}
		return;
	}

	public virtual void SetContentSize2D(Vector2 objectContentSize)
	{
		SetContentSize2D(objectContentSize.x, objectContentSize.y);
		return;
	}

	public virtual void SetNormalizeContentSize2D(float contentWidth, float contentHeight)
	{
		if (isGUIObject)
		{
			SetContentSize2D(Screen.width * contentWidth, Screen.height * contentHeight);
		}
		else
		{
			SetContentSize2D(Screen2D.originScreenSize.x * contentWidth, Screen2D.originScreenSize.y * contentHeight);
		}
		return;
	}

	public virtual void SetNormalizeRelativeContentSize2D(float contentWidth, float contentHeight)
	{
		if (isGUIObject)
		{
			SetNormalizeContentSize2D(contentWidth / Screen2D.GetScreenRatio(), contentHeight);
		}
		else
		{
			SetNormalizeContentSize2D(contentWidth / Screen2D.GetOriginScreenRatio(), contentHeight);
		}
		return;
	}

	public virtual void SetRelativeWidthFromTexture()
	{
		return;
	}

	public virtual void SetScale(float value)
	{
		// Only the transform scale and contentScale change; worldContentSize stays as it is, and
		// GetWorldRect applies the scale through GetGlobalScale.
		contentScale = new Vector2(value, value);
		Vector3 scaleWithX = thisTransform.localScale;
		scaleWithX.x = value;
		thisTransform.localScale = scaleWithX;
		Vector3 scaleWithY = thisTransform.localScale;
		scaleWithY.y = value;
		thisTransform.localScale = scaleWithY;
		return;
	}

	public virtual void SetScaleX(float value)
	{
		contentScale.x = value;
		Vector3 scale = thisTransform.localScale;
		scale.x = value;
		thisTransform.localScale = scale;
		return;
	}

	public virtual void SetScaleY(float value)
	{
		contentScale.y = value;
		Vector3 scale = thisTransform.localScale;
		scale.y = value;
		thisTransform.localScale = scale;
		return;
	}

	public virtual float GetZFromByte(byte b)
	{
		// Maps 0..255 to 0..1; for example, 254 gives about 0.996.
		return GFunc.toFloat(b) / 255;
	}

	public virtual float GetZFromByteForChild(byte b)
	{
		// Children sit one unit lower, so 254 gives about -0.004.
		return GetZFromByte(b) - 1;
	}

	public virtual void SetZOrder(byte value)
	{
		zOrder = value;
		// Parented objects use the child range; in both cases the z is written to the local
		// position.
		if (thisTransform.parent)
		{
			float z = GetZFromByteForChild(value);
			Vector3 localPosition = thisTransform.localPosition;
			localPosition.z = z;
			thisTransform.localPosition = localPosition;
		}
		else
		{
			float z = GetZFromByte(value);
			Vector3 localPosition = thisTransform.localPosition;
			localPosition.z = z;
			thisTransform.localPosition = localPosition;
		}
		return;
	}

	public virtual byte GetZOrder()
	{
		return zOrder;
	}

	public virtual void SetGroup(int value)
	{
		// Without includeInactive, only active children are reached; this object is included.
		foreach (Object2DScript o in gameObject.GetComponentsInChildren(typeof(Object2DScript)))
		{
			o.group = value;
		}
		return;
	}

	public virtual void SetLayer(int value)
	{
		foreach (Object2DScript o in gameObject.GetComponentsInChildren(typeof(Object2DScript)))
		{
			o.gameObject.layer = value;
		}
		return;
	}

	public virtual void SetAnchorPoint(float pointX, float pointY)
	{
		anchorPoint = new Vector2(pointX, pointY);
		return;
	}

	public virtual Vector2 GetGlobalScale()
	{
		Vector2 globalScale = (Vector2)thisTransform.localScale;
		// Multiplies the local scales up the parent chain; rotation is not taken into account.
		for (Transform curParent = thisTransform.parent; curParent; curParent = curParent.parent)
		{
			globalScale.x = globalScale.x * curParent.localScale.x;
			globalScale.y = globalScale.y * curParent.localScale.y;
		}
		return globalScale;
	}

	public virtual Rect GetWorldRect()
	{
		Rect worldRect = new Rect();
		Vector2 globalScale = GetGlobalScale();
		worldRect.width = worldContentSize.x * globalScale.x;
		worldRect.height = worldContentSize.y * globalScale.y;
		// Example: position x 10, width 4 and anchor x 0.5 give a rect starting at x 8.
		worldRect.x = thisTransform.position.x - worldRect.width * anchorPoint.x;
		worldRect.y = thisTransform.position.y - worldRect.height * anchorPoint.y;
		return worldRect;
	}

	public virtual Component AddObjectWithComponent(Type componentType)
	{
		GameObject go = new GameObject();
		go.layer = gameObject.layer;
		// Parented to this object, so it moves with it.
		go.transform.parent = thisTransform;
		return (go.AddComponent(componentType)) as Component;
	}

	public virtual Object2DScript AddObjectWithScript(Type scriptType, bool isGUI)
	{
		Object2DScript o = AddObjectWithComponent(scriptType) as Object2DScript;
		o.group = group;
		// Set after AddComponent, whose Awake has already run and set the defaults, so these
		// values stick.
		o.isGUIObject = isGUI;
		// As a child, 254 puts the object at about local z -0.004.
		o.SetZOrder(254);
		return o;
	}

	public virtual void Main()
	{
	}

}
