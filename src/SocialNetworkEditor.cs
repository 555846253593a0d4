/*
 * Signals ready immediately after base setup, without any remote calls.
 */
using UnityEngine;

public class SocialNetworkEditor : SocialNetwork
{
	public override void Init ()
	{
		base.Init ();
		delayedInit.SendReadyNotification();
	}
}
