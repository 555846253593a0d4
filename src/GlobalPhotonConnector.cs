using UnityEngine;

/// <summary>
/// Sends race events of the local player to the other players of the network race, through the
/// PhotonView of the Global object.
/// </summary>
public class GlobalPhotonConnector : Photon.MonoBehaviour
{
	/// <summary>
	/// The finish of a lap goes to every player, this one included, and each adds it to its
	/// results.
	/// </summary>
	public void CallRegisterFinish(RaceResult result)
	{
		base.photonView.RPC("RegisterFinish", PhotonTargets.All, new object[]
		{
			result.userId,
			result.name,
			result.time,
			result.viewId,
			result.lap,
			result.lapTime
		});
	}

	[RPC]
	private void RegisterFinish(string userId, string name, float time, int viewId, int lap, float lapTime)
	{
		Global.instance.lastResults.Add(new RaceResult
		{
			userId = userId,
			name = name,
			time = time,
			viewId = viewId,
			lap = lap,
			lapTime = lapTime
		});
	}
}
