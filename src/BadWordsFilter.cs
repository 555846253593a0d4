/// <summary>
/// Rejects user names that contain a word of the list, in any letter case.
/// </summary>
public class BadWordsFilter
{
	private string[] words = new string[] { "admin", "moderator", "idiot", "stupid", "loser" };

	public bool IsBadWord(string text)
	{
		string lower = text.ToLowerInvariant();
		foreach (string word in this.words)
		{
			if (lower.Contains(word))
			{
				return true;
			}
		}
		return false;
	}
}
