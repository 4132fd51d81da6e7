/// <summary>
/// A scene object's stage; the items act only while in Update.
/// </summary>
[System.Serializable]
public enum SceneObjectState
{
	Init,
	Update,
	End
}
