// Stand-in for Photon PUN: PhotonNetwork in offline mode only (no server is reachable), with PhotonTargets, PhotonPlayer and PhotonMessageInfo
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

	public static bool connected
	{
		get { return PhotonNetwork.offlineMode; }
	}

	public static bool inRoom { get; private set; }

	public static bool isMasterClient { get; private set; }

	public static float levelLoadingProgress { get; private set; }

	// Only the local offline room can be made.
	public static bool CreateRoom(string roomName)
	{
		if (!PhotonNetwork.offlineMode)
		{
			Debug.LogError("PhotonNetwork: CreateRoom needs offlineMode, there is no server");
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
