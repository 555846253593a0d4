/// <summary>
/// Empty base class whose OnDestroy and RebuildView hooks subclasses can override.
/// </summary>
public class BaseNDataModel
{
    public virtual void OnDestroy()
    {
    }

    public virtual void RebuildView()
    {
    }
}
