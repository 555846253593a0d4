/*
 * Picks one GameObject tagged Route at random and deactivates all the others. It then activates
 * the chosen route for the profile's active car class and raises OnInitDone.
 */
using System;
using System.Linq;
using S;
using UnityEngine;

public class RouteSwitcher : MonoBehaviour {
	private GameObject[] routes;
    private Route _activeRoute;
	public Action OnInitDone;

	public Route activeRoute {
		get {
			if (_activeRoute == null) {
				Init();
			}

			return _activeRoute; 
		}
	}
	
	private void Start() {
		Init();
	}

	private void Init() {
		routes = GameObject.FindGameObjectsWithTag("Route");

		for (int i = 0; i < routes.Length; i++) {
			routes[i].SetActive(false);
		}

		// Ordering by a random key shuffles the routes; First throws when no object carries the
		// tag.
		_activeRoute = routes.OrderBy(x => UnityEngine.Random.value).First().GetComponent<Route>();
		_activeRoute.gameObject.SetActive(true);

		if (Global.UserProfile != null) {
			_activeRoute.ActivateRoute(CarModelUtility.GetCarClassByModel(Global.UserProfile.activeCar));
		} else {
			RacingLog.LogError("Can't find user profile (it's ok, when open track in editor)");
		}

		ActionsUtil.TryCall(OnInitDone);
	}
}
