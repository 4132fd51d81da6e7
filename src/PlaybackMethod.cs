/// <summary>
/// Animation playback: first to last only, or first to last and back.
/// </summary>
[System.Serializable]
public enum PlaybackMethod
{
	FirstToLast,
	FirstToLastAndBack
}
