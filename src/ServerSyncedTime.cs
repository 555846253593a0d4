using System;
using UnityEngine;

/// <summary>
/// Server time for the online server: the device's UTC clock corrected by the offset to the server
/// clock that every response header brings.
/// </summary>
public class ServerSyncedTime : MonoBehaviour
{
	public Action<string> OnTimeDesync;

	/// <summary>
	/// How far the offset may move between two responses (network delay, clock drift); a larger
	/// move means the device clock was set while the game ran.
	/// </summary>
	public float maxDesyncSeconds = 60f;

	private TimeSpan offset = TimeSpan.Zero;

	private bool isSynced;

	public DateTime TimeNow
	{
		get
		{
			return DateTime.UtcNow + this.offset;
		}
	}

	/// <summary>
	/// Takes the offset from the header's server clock. A device clock moved since the last
	/// response is reported as a desync; the new offset is kept either way.
	/// </summary>
	public void SyncTime(S.ResponseHeader header)
	{
		TimeSpan newOffset = TimeUtils.ConvertFromUnixTimestamp(header.serverTime) - DateTime.UtcNow;
		if (this.isSynced && Math.Abs((newOffset - this.offset).TotalSeconds) > this.maxDesyncSeconds)
		{
			RacingLog.LogError("Server time desync: the device clock moved by " + (this.offset - newOffset));
			if (this.OnTimeDesync != null)
			{
				this.OnTimeDesync(UIHelper.GetLocal("UI_ERROR_INFO_TIME_DESYNC"));
			}
		}
		this.offset = newOffset;
		this.isSynced = true;
	}
}
