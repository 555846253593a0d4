// Stand-in for NData (EZData for NGUI): shows or hides an object's widgets and colliders, under its parents' visibility
using UnityEngine;

public class NguiVisibilityControl
{
	private GameObject _gameObject;
	private bool _visible = true;

	public bool Visible { get { return ObjectVisible && ComponentVisible; } }

	public bool ComponentVisible { get { return _visible; } }

	// Active, and no visibility binding above it hides it.
	public bool ObjectVisible
	{
		get
		{
			if (_gameObject == null || !_gameObject.activeSelf)
				return false;
			for (Transform t = _gameObject.transform.parent; t != null; t = t.parent)
				foreach (MonoBehaviour behaviour in t.GetComponents<MonoBehaviour>())
					if (behaviour is IVisibilityBinding && !((IVisibilityBinding)behaviour).Visible)
						return false;
			return true;
		}
	}

	public void Awake(GameObject gameObject)
	{
		_gameObject = gameObject;
	}

	public void ApplyNewValue(bool visible)
	{
		_visible = visible;
		InvalidateParent();
	}

	public void InvalidateParent()
	{
		if (_gameObject == null)
			return;
		bool visible = Visible;
		foreach (UIWidget widget in _gameObject.GetComponentsInChildren<UIWidget>())
			widget.enabled = visible;
		foreach (Collider collider in _gameObject.GetComponentsInChildren<Collider>())
			collider.enabled = visible;
		// Visibility bindings below re-apply their own state under the new one.
		foreach (MonoBehaviour behaviour in _gameObject.GetComponentsInChildren<MonoBehaviour>())
			if (behaviour.gameObject != _gameObject && behaviour is IVisibilityBinding)
				((IVisibilityBinding)behaviour).InvalidateParent();
	}
}
