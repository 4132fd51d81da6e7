/// <summary>
/// Which of the spider's two sides is active: top or bottom.
/// </summary>
[System.Serializable]
public enum SpiderActiveSide
{
	Top,
	Bottom
}
