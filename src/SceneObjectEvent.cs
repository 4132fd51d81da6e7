/// <summary>
/// Events sent to scene objects; GamePause sets isPause, which halts their updates.
/// </summary>
[System.Serializable]
public enum SceneObjectEvent
{
	LevelLoaded,
	GameStart,
	GameReset,
	GamePause,
	GameResume,
	CatchFly,
	GameEnd
}
