public static class PaintIconMaker
{
	/// <summary>
	/// The icon name of a paint: its lowercased part type, the same name its grid button uses.
	/// </summary>
	public static string ConvertElementToString(PaintTuningElement element)
	{
		return element.GetPartType().ToString().ToLower();
	}
}
