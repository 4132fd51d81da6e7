using UnityEngine;

/// <summary>
/// A spider leg drawn in a clip. Only the type of GameManagerScript's unused field sl; nothing
/// creates one.
/// </summary>
[System.Serializable]
public class ClipSpiderLegScript : Object2DScript
{
}
