/// <summary>
/// Where the spider faces: to or from the rope, down, or the fly.
/// </summary>
[System.Serializable]
public enum SpiderFaceOrientation
{
	ToRope,
	FromRope,
	Down,
	ToFly
}
