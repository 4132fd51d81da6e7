/// <summary>
/// Serializable enum of seven states, Idle first and MoveToPoint last.
/// </summary>
[System.Serializable]
public enum SpiderState
{
	Idle,
	Fall,
	Climb,
	Hang,
	Sleep,
	ElectricShock,
	MoveToPoint
}
