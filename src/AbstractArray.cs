/// <summary>
/// Base for list containers that keep an element count, a capacity and a read cursor. Subclasses
/// override the storage methods. GetFirst and then GetNext walk the elements through GetObject,
/// which returns null past the end here and in BuiltinAarray and MutableArray.
/// </summary>
[System.Serializable]
public class AbstractArray
{
    public int count;

    public int capacity;

    private int currentId;

    public virtual void Clear()
    {
        this.count = 0;
        this.currentId = 0;
    }

    public virtual void SetCapacity(int value)
    {
        this.capacity = value;
    }

    public virtual void AddObject(object @object)
    {
    }

    public virtual void InsertObject(int index, object @object)
    {
    }

    public virtual void RemoveObject(int index)
    {
    }
    
    public virtual object GetObject(int objectId)
    {
        return null;
    }

    public virtual object GetFirst()
    {
        this.currentId = 0;
        return this.GetObject(this.currentId);
    }

    public virtual object GetNext()
    {
        this.currentId++;
        return this.GetObject(this.currentId);
    }
}
