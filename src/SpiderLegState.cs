/// <summary>
/// Serializable enum with a single value, Default.
/// </summary>
[System.Serializable]
public enum SpiderLegState
{
	Default
}
