/*
 * During Awake, adds SocialNetworkVK when running in the web player, otherwise
 * SocialNetworkEditor, and stores it in socialNetwork.
 */
using UnityEngine;

public class SocialNetworkFactory : MonoBehaviour
{
	public SocialNetwork socialNetwork;

	void Awake ()
	{
		if (Application.isWebPlayer) {
			socialNetwork = gameObject.AddComponent<SocialNetworkVK> ();
		} else {
			socialNetwork = gameObject.AddComponent<SocialNetworkEditor> ();
		}
	}
}
