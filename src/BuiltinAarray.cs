/// <summary>
/// Stores elements in a fixed-size object array whose length is set by SetCapacity. Adds beyond
/// capacity are dropped, and count marks how many leading slots are live.
/// </summary>
[System.Serializable]
public class BuiltinAarray : AbstractArray
{
    private object[] objects;

    public BuiltinAarray()
    {
        this.objects = new object[0];
    }

    public override void Clear()
    {
        for (int i = 0; i < this.count; i++)
        {
            this.objects[i] = null;
        }
        base.Clear();
        this.count = 0;
    }

    public override void SetCapacity(int value)
    {
        // Resizing discards every element, because a fresh array replaces the old one and count
        // returns to zero.
        this.Clear();
        base.SetCapacity(value);
        this.count = 0;
        this.objects = new object[this.capacity];
    }

    public override void AddObject(object @object)
    {
        if (this.count < this.capacity)
        {
            this.objects[this.count] = @object;
            this.count++;
        }
    }

    public override void InsertObject(int index, object @object)
    {
        if ((index >= 0) && (index <= this.count) && (index < this.capacity))
        {
            if (this.count < this.capacity)
            {
                this.count++;
            }
            // Shifts the whole capacity range right by one. When the array is already full, count
            // stays the same and the element in the last slot is pushed out; e.g. capacity 3
            // holding A,B,C with X inserted at 1 gives A,X,B.
            for (int i = (this.capacity - 1); i > index; i--)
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
            for (int i = index; i < (this.count - 1); i++)
            {
                this.objects[i] = this.objects[(i + 1)];
            }
            this.count--;
        }
    }

    public override object GetObject(int objectId)
    {
        return ((objectId < 0) || (objectId >= this.count)) ? null : this.objects[objectId];
    }
}
