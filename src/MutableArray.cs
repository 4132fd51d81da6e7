/// <summary>
/// Growable list backed by a UnityScript Array, with count set equal to the array's length after
/// each change.
/// </summary>
[System.Serializable]
public class MutableArray : AbstractArray
{
    private UnityScript.Lang.Array objects;

    public MutableArray()
    {
        this.objects = new UnityScript.Lang.Array();
    }

    public override void Clear()
    {
        base.Clear();
        this.objects.Clear();
    }

    public override void SetCapacity(int value)
    {
        // Sets the array length and makes count match it, so count includes any slots the resize
        // adds; capacity is left untouched.
        this.count = (this.objects.length = value);
    }

    public override void AddObject(object @object)
    {
        this.objects.Add(@object);
        this.count = this.objects.length;
    }

    public override void InsertObject(int index, object @object)
    {
        if ((index >= 0) && (index <= this.count))
        {
            // Grows by one slot, then shifts elements right from the end; e.g. A,B,C with X
            // inserted at 1 gives A,X,B,C.
            this.objects.length = (this.count + 1);
            this.count = this.objects.length;
            for (int i = (this.count - 1); i > index; i--)
            {
                this.objects[i] = this.objects[(i - 1)];
            }
            this.objects[index] = @object;
        }
    }

    public override void RemoveObject(int index)
    {
        if ((index >= 0) && (index < this.count))
        {
            this.objects.RemoveAt(index);
        }
        this.count = this.objects.length;
    }

    public override object GetObject(int objectId)
    {
        return ((objectId < 0) || (objectId >= this.objects.length)) ? null : this.objects[objectId];
    }
}
