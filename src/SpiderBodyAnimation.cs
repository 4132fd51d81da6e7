/// <summary>
/// Body animations of the spider: idle, burning, or electric shock.
/// </summary>
[System.Serializable]
public enum SpiderBodyAnimation
{
	Idle,
	Burn,
	ElectricShock
}
