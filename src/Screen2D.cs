/// <summary>
/// Static converters between screen pixels and world units for a 2D orthographic camera. The origin
/// variants use a fixed reference screen size with originOrthographicSize, and the plain variants
/// use the live Screen size and aspect. FromCam variants add the world point of the screen's
/// lower-left corner, taken as the camera position minus the half extents in originCameraWorldZero.
/// The Vector2 conversions first refresh orthographicSize from the camera registered with
/// SetOrthographicCamera. The float overloads use the stored values as they are.
/// </summary>
[System.Serializable]
public class Screen2D : UnityEngine.MonoBehaviour
{	
	public static UnityEngine.Vector2 originScreenSize;
	/// <summary>
	/// Holds the view's half-width and half-height in world units, recomputed from the live
	/// orthographicSize and Screen aspect.
	/// </summary>
	public static UnityEngine.Vector2 originCameraWorldZero;
	/// <summary>
	/// This default of 5 is also restored by UpdateOrthographicSize whenever no camera is
	/// registered.
	/// </summary>
	public static float orthographicSize = 5;
	public static float originOrthographicSize = 5;
	private static UnityEngine.Camera orthographicCamera;
	private static UnityEngine.Transform orthographicCameraTransform;
	
	public static void SetOrthographicCamera(UnityEngine.Camera cam)
	{
		// A null or destroyed camera is ignored, and the previous registration is kept.
		if ((bool)cam)
		{
			Screen2D.orthographicCamera = cam;
			Screen2D.orthographicCameraTransform = cam.gameObject.transform;
		}
	}
	
	public static void UpdateOrthographicSize()
	{
		if ((bool)Screen2D.orthographicCamera)
		{
			Screen2D.orthographicSize = Screen2D.orthographicCamera.orthographicSize;
		}
		else
		{
			Screen2D.orthographicSize = 5;
		}
		Screen2D.UpdateCameraWorldZero();
	}
	
	private static UnityEngine.Vector2 GetCameraPosition()
	{
		return (!(bool)Screen2D.orthographicCamera) ? UnityEngine.Vector2.zero : (UnityEngine.Vector2)Screen2D.orthographicCameraTransform.position;
	}
	
	private static void UpdateCameraWorldZero()
	{
		// Example: orthographicSize 5 on a 1024x768 screen gives half extents (6.667, 5).
		Screen2D.originCameraWorldZero.x = Screen2D.orthographicSize * Screen2D.GetScreenRatio();
		Screen2D.originCameraWorldZero.y = Screen2D.orthographicSize;
	}
	
	private static UnityEngine.Vector2 GetWorldPointOfScreenZero()
	{
		// Camera centre minus the half extents gives the world coordinates of the screen's
		// lower-left corner. With no camera, the centre is the origin.
		return Screen2D.GetCameraPosition() - Screen2D.originCameraWorldZero;
	}
	
	public static UnityEngine.Vector2 GetCameraOffset()
	{
		Screen2D.UpdateOrthographicSize();
		return new UnityEngine.Vector2(Screen2D.orthographicSize * Screen2D.GetScreenRatio(), Screen2D.orthographicSize);
	}
	
	public static void SetOriginScreenSize(float screenWidth, float screenHeight)
	{
		Screen2D.originScreenSize = new UnityEngine.Vector2(screenWidth, screenHeight);
		Screen2D.UpdateCameraWorldZero();
	}
	
	public static void SetOriginOrthographicSize(float value)
	{
		Screen2D.originOrthographicSize = value;
		Screen2D.UpdateCameraWorldZero();
	}
	
	public static float GetOriginScreenRatio()
	{
		float width = Screen2D.originScreenSize.x;
		float height = Screen2D.originScreenSize.y;
		// Before SetOriginScreenSize runs, both components are zero and this yields NaN.
		return width / height;
	}
	
	public static float GetScreenRatio()
	{
		float width = UnityEngine.Screen.width;
		float height = UnityEngine.Screen.height;
		return width / height;
	}
	
	public static UnityEngine.Vector2 OriginScreenToWorld(UnityEngine.Vector2 screenPosition)
	{
		Screen2D.UpdateOrthographicSize();
		// Example: origin screen 960x640 with originOrthographicSize 5 gives halfWidth 7.5. Screen
		// point (480,320) maps to (480/960*15, 320/640*10) = (7.5, 5), relative to the lower-left
		// corner.
		float halfWidth = Screen2D.originOrthographicSize * Screen2D.GetOriginScreenRatio();
		float x = screenPosition.x / Screen2D.originScreenSize.x * halfWidth * 2f;
		float y = screenPosition.y / Screen2D.originScreenSize.y * Screen2D.originOrthographicSize * 2f;
		return new UnityEngine.Vector2(x, y);
	}
	
	public static UnityEngine.Vector2 OriginScreenToWorldFromCam(UnityEngine.Vector2 screenPosition)
	{
		// Example: with the camera at the origin and half extents (7.5,5), screen zero lies at
		// (-7.5,-5), so the origin screen centre maps to world (0,0).
		return Screen2D.OriginScreenToWorld(screenPosition) + Screen2D.GetWorldPointOfScreenZero();
	}
	
	public static UnityEngine.Vector2 ScreenToWorld(UnityEngine.Vector2 screenPosition)
	{
		Screen2D.UpdateOrthographicSize();
		float halfWidth = Screen2D.orthographicSize * Screen2D.GetScreenRatio();
		// This uses the live pixel size and aspect instead of the origin reference values.
		float x = screenPosition.x / UnityEngine.Screen.width * halfWidth * 2f;
		float y = screenPosition.y / UnityEngine.Screen.height * Screen2D.orthographicSize * 2f;
		return new UnityEngine.Vector2(x, y);
	}
	
	public static UnityEngine.Vector2 ScreenToWorldFromCam(UnityEngine.Vector2 screenPosition)
	{
		return Screen2D.ScreenToWorld(screenPosition) + Screen2D.GetWorldPointOfScreenZero();
	}
	
	public static UnityEngine.Vector2 WorldToScreen(UnityEngine.Vector2 worldPosition, UnityEngine.Vector2 screenSize, UnityEngine.Vector2 offset, float screenRatio)
	{
		Screen2D.UpdateOrthographicSize();
		// The full visible size uses the supplied ratio but always the live orthographicSize.
		// Example: size 5 and ratio 1.5 give 15x10, so world (7.5,5) on a 960x640 screen maps to
		// (480,320).
		UnityEngine.Vector2 worldSize = new UnityEngine.Vector2(Screen2D.orthographicSize * screenRatio * 2f, Screen2D.orthographicSize * 2f);
		UnityEngine.Vector2 delta = worldPosition - offset;
		float x = delta.x / worldSize.x * screenSize.x;
		float y = delta.y / worldSize.y * screenSize.y;
		return new UnityEngine.Vector2(x, y);
	}
	
	public static UnityEngine.Vector2 OriginWorldToScreen(UnityEngine.Vector2 worldPosition)
	{
		// The origin screen size and ratio are used here, but the orthographic size is still the
		// live one.
		return Screen2D.WorldToScreen(worldPosition, Screen2D.originScreenSize, UnityEngine.Vector2.zero, Screen2D.GetOriginScreenRatio());
	}
	
	public static UnityEngine.Vector2 OriginWorldToScreenFromCam(UnityEngine.Vector2 worldPosition)
	{
		return Screen2D.WorldToScreen(worldPosition, Screen2D.originScreenSize, Screen2D.GetWorldPointOfScreenZero(), Screen2D.GetOriginScreenRatio());
	}
	
	public static UnityEngine.Vector2 WorldToScreen(UnityEngine.Vector2 worldPosition)
	{
		return Screen2D.WorldToScreen(worldPosition, new UnityEngine.Vector2(UnityEngine.Screen.width, UnityEngine.Screen.height), UnityEngine.Vector2.zero, Screen2D.GetScreenRatio());
	}
	
	public static UnityEngine.Vector2 WorldToScreenFromCam(UnityEngine.Vector2 worldPosition)
	{
		return Screen2D.WorldToScreen(worldPosition, new UnityEngine.Vector2(UnityEngine.Screen.width, UnityEngine.Screen.height), Screen2D.GetWorldPointOfScreenZero(), Screen2D.GetScreenRatio());
	}
	
	public static float OriginWorldToScreen(float worldSize)
	{
		// Scalar sizes are scaled by height only. Example: 1 world unit with origin height 640 and
		// originOrthographicSize 5 gives 64 pixels.
		return Screen2D.originScreenSize.y * (worldSize / (Screen2D.originOrthographicSize * 2));
	}
	
	public static float OriginScreenToWorld(float screenSize)
	{
		return screenSize * (Screen2D.originOrthographicSize * 2 / Screen2D.originScreenSize.y);
	}
	
	public static float WorldToScreen(float worldSize)
	{
		// This uses orthographicSize as last refreshed. None of the float overloads refresh it.
		return UnityEngine.Screen.height * (worldSize / (Screen2D.orthographicSize * 2));
	}
	
	public static float ScreenToWorld(float screenSize)
	{
		return screenSize * (Screen2D.orthographicSize * 2 / UnityEngine.Screen.height);
	}
	
	public virtual void Main()
	{
	}
}
