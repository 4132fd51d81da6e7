using UnityEngine;

/// <summary>
/// A spider leg drawn in a clip; nothing creates one yet (GameManagerScript only declares a field
/// of this type).
/// </summary>
[System.Serializable]
public class ClipSpiderLegScript : Object2DScript
{
}
