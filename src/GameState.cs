/// <summary>
/// Stages of a game, listed from Init through Result to WaitForRestart.
/// </summary>
[System.Serializable]
public enum GameState
{
	Init,
	Zoom,
	Play,
	Anim,
	Result,
	WaitForRestart
}
