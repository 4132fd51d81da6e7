/// <summary>
/// Serializable record holding a character, a four-component vector and a float ratio.
/// </summary>
[System.Serializable]
public class FontCharacter
{
	public char unichar;
	public UnityEngine.Vector4 lbrt;
	public float ratio;
	
	public virtual void Main()
	{
	}
}
