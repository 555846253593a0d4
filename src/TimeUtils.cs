using System;

/// <summary>
/// Unix timestamps in whole seconds since 1970-01-01 UTC. DateTimes are taken as UTC, like the
/// server time they are compared with.
/// </summary>
public static class TimeUtils
{
	private static readonly DateTime unixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	public static DateTime ConvertFromUnixTimestamp(long timestamp)
	{
		return TimeUtils.unixEpoch.AddSeconds(timestamp);
	}

	public static long ConvertToUnixTimestamp(DateTime date)
	{
		return (long)Math.Floor((date - TimeUtils.unixEpoch).TotalSeconds);
	}

	/// <summary>
	/// Hours, minutes and seconds, e.g. 1 day 2 h 3 min 4 s gives "26:03:04"; a time already
	/// passed gives "0:00:00".
	/// </summary>
	public static string FormatRemainingTime(TimeSpan time)
	{
		if (time < TimeSpan.Zero)
		{
			time = TimeSpan.Zero;
		}
		return string.Format("{0}:{1:D2}:{2:D2}", (int)time.TotalHours, time.Minutes, time.Seconds);
	}
}
