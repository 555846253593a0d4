using System;
using UnityEngine;

/// <summary>
/// Server time for the online server: the device's UTC clock corrected by the offset to the server
/// clock.
/// </summary>
public class ServerSyncedTime : MonoBehaviour
{
	public Action<string> OnTimeDesync;

	private TimeSpan offset = TimeSpan.Zero;

	public DateTime TimeNow
	{
		get
		{
			return DateTime.UtcNow + this.offset;
		}
	}

	/// <summary>
	/// S.ResponseHeader carries no server clock, so the offset stays zero and no desync can be
	/// seen: the device clock stands for the server's.
	/// </summary>
	public void SyncTime(S.ResponseHeader header)
	{
	}
}
