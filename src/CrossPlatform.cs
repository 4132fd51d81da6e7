/// <summary>
/// Static helpers that turn touch input on Android and iOS players, or left-mouse input in the
/// macOS editor, into one pressed flag and one screen position. Other platforms report no press and
/// a zero position.
/// </summary>
[System.Serializable]
public class CrossPlatform : UnityEngine.MonoBehaviour
{
    public static bool GetInput()
    {
        bool result = CrossPlatform.RunOnDevice();
        if (result)
        {
            result = (UnityEngine.Input.touchCount > 0);
        }
        if (result)
        {
            // Only the first touch counts; Began, Moved and Stationary mean held, so Ended and
            // Canceled read as released.
            result = (UnityEngine.Input.touches[0].phase == UnityEngine.TouchPhase.Began);
            if (!result)
            {
                result = (UnityEngine.Input.touches[0].phase == UnityEngine.TouchPhase.Moved);
            }
            if (!result)
            {
                result = (UnityEngine.Input.touches[0].phase == UnityEngine.TouchPhase.Stationary);
            }
        }
        // Also reached on devices with no held touch, but the editor check then fails, so the
        // mouse is read only in the macOS editor.
        if (!result)
        {
            result = (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.OSXEditor);
            if (result)
            {
                result = UnityEngine.Input.GetKey(UnityEngine.KeyCode.Mouse0);
            }
        }
        return result;
    }

    public static bool RunOnDevice()
    {
        bool result = (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android);
        if (!result)
        {
            result = (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer);
        }
        return result;
    }

    public static UnityEngine.Vector2 GetFirstTouchPosition()
    {
        UnityEngine.Vector2 result = UnityEngine.Vector2.zero;
        if (CrossPlatform.RunOnDevice() && (UnityEngine.Input.touchCount > 0))
        {
            result = UnityEngine.Input.touches[0].position;
        }
        // Checked independently of the touch branch; the two platform tests cannot both hold, so
        // at most one source sets the result.
        if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.OSXEditor)
        {
            result = ((UnityEngine.Vector2)(UnityEngine.Input.mousePosition));
        }
        return result;
    }
}
