/// <summary>
/// Selects a horizontal texture band by a 1-based id, each band texTileY tall, counting down from
/// the top.
/// </summary>
[System.Serializable]
public class VerticalTileButtonScript : LabelButtonScript
{
    private float texTileY;
    
    public virtual void SetTexTileY(float value)
    {
        this.texTileY = value;
    }

    public virtual void SetTileForButton(int buttonId)
    {
        // E.g. texTileY 0.25 and id 2 give the band from 0.5 to 0.75.
        if ((buttonId > 0) && ((buttonId * this.texTileY) <= 1))
        {
            this.SetTexCoord(0, 1 - (buttonId * this.texTileY), 1, 1 - ((buttonId - 1) * this.texTileY));
            this.SetRelativeWidthFromTexture();
        }
    }
}
