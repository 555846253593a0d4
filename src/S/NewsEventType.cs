/*
 * Enumerates the kinds of news event, and windSeasonEvent, value 0, is the only one.
 */
namespace S
{
	public enum NewsEventType
	{
		windSeasonEvent = 0
	}
}
