using UnityEngine;

// One star of the star rain; StarRainScript moves and fades it.
[System.Serializable]
public class FallingStarScript : AnimSpriteScript
{
	public float lifeTime;
	public float vel;
	public float angVel;
	public float transparency;
	public float hideTime;
}
