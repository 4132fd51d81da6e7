/// <summary>
/// Kind of a pooled source; Music fades and obeys musicGain, others sfxGain.
/// </summary>
[System.Serializable]
public enum AudioSourceType
{
	None,
	Sound,
	Music
}
