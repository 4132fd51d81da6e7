/// <summary>
/// Six doorway sprite kinds, each given a fixed value from 0 to 5.
/// </summary>
[System.Serializable]
public enum DoorwaySprite
{
	Door = 0,
	Plate = 1,
	Star = 2,
	HookUp = 3,
	HookDown = 4,
	Handle = 5
}
