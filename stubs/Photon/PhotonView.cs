// Stand-in for Photon PUN: PhotonView (RPCs run locally on its own GameObject) and Photon.MonoBehaviour
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView
		{
			get { return base.GetComponent<PhotonView>(); }
		}
	}
}

public class PhotonView : Photon.MonoBehaviour
{
	private static List<PhotonView> views = new List<PhotonView>();
	// Views get IDs from 1 upward; callers may set their own.
	private static int lastViewID;
	public int viewID;

	public bool isMine
	{
		// Always true here, while in PUN only views owned by the local player, or scene views on
		// the master client, are mine.
		get { return true; }
	}

	private void Awake()
	{
		this.viewID = ++lastViewID;
		views.Add(this);
	}

	private void OnDestroy()
	{
		views.Remove(this);
	}

	public static PhotonView Find(int viewID)
	{
		foreach (PhotonView view in views)
		{
			if (view != null && view.viewID == viewID)
			{
				return view;
			}
		}
		return null;
	}

	public static PhotonView Get(Component component)
	{
		return component.GetComponent<PhotonView>();
	}

	// This client is the only one and the master, so every target is reached by calling locally.
	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		// Every target runs the method here, including PhotonTargets.Others, which in PUN never
		// runs it on the sender.
		this.CallLocally(methodName, parameters);
	}

	public void RPC(string methodName, PhotonPlayer targetPlayer, params object[] parameters)
	{
		this.CallLocally(methodName, parameters);
	}

	public void UniversalRPC(string methodName, UnityEngine.MonoBehaviour caller, PhotonTargets target)
	{
		this.RPC(methodName, target);
	}

	private void CallLocally(string methodName, object[] parameters)
	{
		bool found = false;
		foreach (UnityEngine.MonoBehaviour behaviour in base.GetComponents<UnityEngine.MonoBehaviour>())
		{
			MethodInfo method = PhotonView.FindRpcMethod(behaviour.GetType(), methodName, parameters.Length);
			if (method != null)
			{
				method.Invoke(behaviour, parameters);
				found = true;
			}
		}
		if (!found)
		{
			Debug.LogError("PhotonView " + this.viewID + " has no [RPC] method " + methodName + " with " + parameters.Length + " parameters");
		}
	}

	private static MethodInfo FindRpcMethod(System.Type type, string methodName, int parameterCount)
	{
		for (; type != null; type = type.BaseType)
		{
			foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (method.Name == methodName && method.GetParameters().Length == parameterCount && method.IsDefined(typeof(RPC), true))
				{
					return method;
				}
			}
		}
		return null;
	}
}
