using UnityEngine;

public static class GameObjectUtils
{
	/// <summary>
	/// The first component on the object that implements T, or null.
	/// </summary>
	public static T GetComponentByInterface<T>(GameObject go) where T : class
	{
		foreach (Component component in go.transform.GetComponents<Component>())
		{
			T result = component as T;
			if (result != null)
			{
				return result;
			}
		}
		return null;
	}

	public static UIEventListener GetUiEvents(Component component)
	{
		return UIEventListener.Get(component.gameObject);
	}

	/// <summary>
	/// True when the object's PhotonView belongs to this client.
	/// </summary>
	public static bool IsPlayerMine(GameObject go)
	{
		PhotonView view = go.GetComponent<PhotonView>();
		return view != null && view.isMine;
	}

	public static void SetLayerRecursively(GameObject go, int layer)
	{
		go.layer = layer;
		Transform t = go.transform;
		for (int i = 0; i < t.childCount; i++)
		{
			GameObjectUtils.SetLayerRecursively(t.GetChild(i).gameObject, layer);
		}
	}

	/// <summary>
	/// Shows or hides the object by its renderers, children included; it stays active.
	/// </summary>
	public static void SetVisible(GameObject go, bool isVisible)
	{
		foreach (Renderer r in go.GetComponentsInChildren<Renderer>())
		{
			r.enabled = isVisible;
		}
	}
}
