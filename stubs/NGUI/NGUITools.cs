// Stand-in for NGUI: NGUITools and NGUIMath, working on the engine stand-in's hierarchy
using UnityEngine;

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = UnityEngine.Object.Instantiate(prefab) as GameObject;
		if (go != null && parent != null)
		{
			NGUITools.Attach(go, parent);
		}
		return go;
	}

	public static T AddWidget<T>(GameObject go) where T : UIWidget
	{
		GameObject child = new GameObject(typeof(T).Name);
		NGUITools.Attach(child, go);
		return child.AddComponent<T>();
	}

	private static void Attach(GameObject go, GameObject parent)
	{
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
	}

	// Cameras draw every layer here, so the main camera serves each one.
	public static Camera FindCameraForLayer(int layer)
	{
		return Camera.main;
	}

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null)
		{
			return null;
		}
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null)
			{
				return comp;
			}
		}
		return null;
	}

	// Both ends included.
	public static int RandomRange(int min, int max)
	{
		return UnityEngine.Random.Range(min, max + 1);
	}

	public static void SetActive(GameObject go, bool state)
	{
		go.SetActive(state);
	}
}

public static class NGUIMath
{
	public static Bounds CalculateRelativeWidgetBounds(Transform trans)
	{
		return NGUIMath.CalculateRelativeWidgetBounds(trans, trans);
	}

	// A widget's size is its local scale, centred on its position, given in the root's space.
	public static Bounds CalculateRelativeWidgetBounds(Transform root, Transform child)
	{
		return new Bounds(root.InverseTransformPoint(child.position), child.localScale);
	}
}
