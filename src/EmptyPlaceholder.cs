/// <summary>
/// A class with no fields or methods; its constructor does nothing.
/// </summary>
class EmptyPlaceholder
{
	public EmptyPlaceholder()
	{
	}
}
