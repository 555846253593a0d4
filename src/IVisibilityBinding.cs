/// <summary>
/// Reports object, component and overall visibility, and can invalidate its parent.
/// </summary>
public interface IVisibilityBinding {
	bool Visible { get; }
	bool ObjectVisible { get; }
	bool ComponentVisible { get; }
	void InvalidateParent ();
}
