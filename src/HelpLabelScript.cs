using UnityEngine;

/// <summary>
/// Holder of a level's help hint, kept across level loads and driven by the scene-object events.
/// ClearHelp hides the hint before each level load.
/// </summary>
[System.Serializable]
public class HelpLabelScript : SceneObjectScript
{
	public virtual void ClearHelp()
	{
		SetVisible(false);
	}
}
