/// <summary>
/// Serializable enum with two values, Left and Right.
/// </summary>
[System.Serializable]
public enum SpiderLegSideType
{
	Left,
	Right
}
