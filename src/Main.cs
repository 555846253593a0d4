/*
 * Scene-wide singleton holding references to the race controller, cameras, HUD and popup windows,
 * reached through Main.instance once Awake has run. Awake hides the tutorial and popup panels and
 * initialises the camera tagged DefaultCamera. On the master client or offline, it also spawns the
 * pickup manager as a Photon scene object, so the room gets one copy. The Player setter raises
 * OnPlayerSet with each new value.
 */
using UnityEngine;
using S;
using UnityEngine.UI;
public class Main : MonoBehaviour 
{
	public RaceController raceController;
	public RouteSwitcher routeSwitcher;
	/// <summary>
	/// Writing this field directly does not raise OnPlayerSet; only the Player setter does.
	/// </summary>
	public GameObject player;
	public CarCameras carCamera;
	public DragRacingCamera dragRacingCamera;
	public CameraNitroShake cameraNitroShake;
	public NitroHUD nitroBar;
	public Transform audioListener;
	public ResultsScreen resultsScreen;
	public Transform carLabelsPanel;
	public Camera uiCamera;
	public Camera mainCamera;
	public System.Action<GameObject> OnPlayerSet;
	public TrackManagerNetwork trackManagerNetwork;
	public TrackManagerDrag trackManagerDrag;

	public GameObject tutorialPanel;
	public GameObject mobileTutorialPanel;

	public PickupLog pickupsLog;

	public BasePopupWindowUgui criticalErrorWindow;
	public BasePopupWindowUgui okCancelPopupWindow;
	public TempNitroButton nitroButton;

	#region Singleton
	
	private static Main _instance = null;
	
	#endregion
	
	private void Awake()
	{
		if (_instance != null)
		{
			RacingLog.LogError("Main is singleton, but awake called twice");
		}
		// A second instance is logged but still replaces the first.
		_instance = this;
		tutorialPanel.SetActive(false);
		mobileTutorialPanel.SetActive(false);
		GameObject cameraObj = GameObject.FindGameObjectWithTag("DefaultCamera");
		if(cameraObj == null)
		{
			RacingLog.LogError("Can't find DefaultCamera tag in scene");
			// Returning here also skips the pickup spawn and leaves both popup windows active.
			return;
		}
		cameraObj.GetComponent<CameraAligner>().Init();

		if ((PhotonNetwork.connected && PhotonNetwork.isMasterClient) || PhotonNetwork.offlineMode)
		{
			PhotonNetwork.InstantiateSceneObject("PickupsSpawnManager", Vector3.zero, Quaternion.identity, 0, null);
		}

		criticalErrorWindow.gameObject.SetActive(false);
		okCancelPopupWindow.gameObject.SetActive(false);
	}

	private void OnDestroy()
	{
		RacingLog.Log("Main OnDestroy " + gameObject.GetInstanceID());
	}

	public static Main instance
	{
		get
		{
			return _instance;
		}
	}

	public GameObject Player
	{
		get
		{
			return player;
		}
		set
		{
			player = value;
			if (OnPlayerSet != null)
			{
				OnPlayerSet(value);
			}
		}
	}

	public void SetCameraTarget(Transform target)
	{
		carCamera.SetTarget(target);
	}
}
