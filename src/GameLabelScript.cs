using System;

/// <summary>
/// Label subclass with no behavior of its own beyond LabelScript.
/// </summary>
[Serializable]
public class GameLabelScript : LabelScript
{
	public GameLabelScript()
	{
	}

	public override void Main()
	{
	}
}
