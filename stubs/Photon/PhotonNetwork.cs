// Stand-in for Photon PUN: PhotonNetwork offline or on a server where no other player is, with PhotonTargets, PhotonPlayer, PhotonMessageInfo and PhotonHandler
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

	public static float levelLoadingProgress { get; internal set; }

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

	// As PUN: the message queue pauses while the level loads; once it is loaded, the progress is 1 and the queue runs again.
	public static void LoadLevel(string levelName)
	{
		PhotonNetwork.isMessageQueueRunning = false;
		PhotonNetwork.levelLoadingProgress = 0f;
		Application.LoadLevel(levelName);
		GameObject handler = new GameObject("PhotonMono");
		UnityEngine.Object.DontDestroyOnLoad(handler);
		handler.AddComponent<PhotonHandler>();
	}
}

public class PhotonHandler : MonoBehaviour
{
	void OnLevelWasLoaded(int level)
	{
		PhotonNetwork.levelLoadingProgress = 1f;
		PhotonNetwork.isMessageQueueRunning = true;
		UnityEngine.Object.Destroy(base.gameObject);
	}
}
