// Stand-in for Photon PUN: PhotonNetwork offline or on a server where no other player is, with PhotonTargets, PhotonPlayer and PhotonMessageInfo
using UnityEngine;

public enum PhotonTargets
{
	All,
	MasterClient
}

public class PhotonPlayer
{
}

public class PhotonMessageInfo
{
}

public static class PhotonNetwork
{
	public static bool offlineMode;
	public static bool isMessageQueueRunning = true;

	private static bool connectedToServer;

	public static bool connected
	{
		get { return PhotonNetwork.offlineMode || PhotonNetwork.connectedToServer; }
	}

	// The server answers at once, and no other player is on it.
	public static bool ConnectUsingSettings(string gameVersion)
	{
		PhotonNetwork.connectedToServer = true;
		return true;
	}

	public static bool inRoom { get; private set; }

	public static bool isMasterClient { get; private set; }

	public static float levelLoadingProgress { get; private set; }

	public static bool CreateRoom(string roomName)
	{
		if (!PhotonNetwork.connected)
		{
			Debug.LogError("PhotonNetwork: CreateRoom needs a connection or offlineMode");
			return false;
		}
		PhotonNetwork.inRoom = true;
		PhotonNetwork.isMasterClient = true;
		return true;
	}

	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
	{
		return UnityEngine.Object.Instantiate(Resources.Load(prefabName, typeof(GameObject)), position, rotation) as GameObject;
	}

	public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, int group, object[] data)
	{
		return PhotonNetwork.Instantiate(prefabName, position, rotation, group);
	}

	public static void LoadLevel(string levelName)
	{
		PhotonNetwork.levelLoadingProgress = 0f;
		Application.LoadLevel(levelName);
		PhotonNetwork.levelLoadingProgress = 1f;
	}
}
