/*
 * References set on a car body prefab: body object, part and wheel locators, camera points, flare
 * and turbo light points, and base parameters. The array and dictionary properties build new
 * collections from these fields on each access.
 */
using UnityEngine;
using System.Collections.Generic;

public class CarPrefab : MonoBehaviour {

	[System.Serializable]
	public class WheelsList
	{
		public Transform fl;
		public Transform fr;
		public Transform rl;
		public Transform rr;
	}

	public GameObject body;
	public Transform spoiler;
	public Transform hood;
	public Transform roof;

	[System.Serializable]
	public class CamerasList
	{
		public Transform cameraDoor;
		public Transform cameraHood;
		public Transform cameraRoof;
		public Transform cameraBackHood;
		public Transform cameraFront;
		public Transform cameraWheel;
		public Transform cameraBack;
        public Transform cameraSpoiler;

    }


	public CamerasList cameraList;
    public Camera finishCamera;
	public WheelsList wheelsList;
	public Transform[] frontFlares;
	public Transform[] rearFlares;
	public Transform[] turboLights;

	public Transform[] wheels {
		get {			
			// The order is front-left, front-right, rear-left, rear-right; a new array is built on
			// each read.
			return new Transform[]{wheelsList.fl, wheelsList.fr, wheelsList.rl, wheelsList.rr};
		}
	}

	public Transform[] cameras {
		get {
            // Returns only four of the eight camera points, in this fixed order.
            return new Transform[]{cameraList.cameraDoor, cameraList.cameraHood, cameraList.cameraRoof, cameraList.cameraBackHood};
		}
	}

	public Dictionary<CameraLocation, Transform> cameraMap {
		get {
			// Builds a new dictionary on each read, with one entry for each of the eight
			// locations; unassigned points come back as null values.
			Dictionary<CameraLocation, Transform> dict = new Dictionary<CameraLocation, Transform> ();

			dict.Add (CameraLocation.BACK, cameraList.cameraBack);
			dict.Add (CameraLocation.DOOR, cameraList.cameraDoor);
			dict.Add (CameraLocation.FRONT, cameraList.cameraFront);
			dict.Add (CameraLocation.HOOD, cameraList.cameraHood);
			dict.Add (CameraLocation.ROOF, cameraList.cameraRoof);
			dict.Add (CameraLocation.WHEEL, cameraList.cameraWheel);
			dict.Add (CameraLocation.BACK_HOOD, cameraList.cameraBackHood);
			dict.Add (CameraLocation.SPOILER, cameraList.cameraSpoiler);

			return dict;
		}
	}

    public CarParamsData parameters;
}
