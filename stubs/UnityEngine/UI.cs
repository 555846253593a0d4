// Stand-in for the Unity engine: UnityEngine.UI widgets (they keep values; nothing is drawn) and RectTransform
using UnityEngine.Events;

namespace UnityEngine
{
	public class RectTransform : Transform
	{
	}
}

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour
	{
	}
}

namespace UnityEngine.UI
{
	public class Selectable : EventSystems.UIBehaviour
	{
	}

	public class Button : Selectable
	{
		public UnityEvent onClick = new UnityEvent();
	}

	public class Graphic : EventSystems.UIBehaviour
	{
		public Color color = Color.white;
	}

	public class MaskableGraphic : Graphic
	{
	}

	public class Image : MaskableGraphic
	{
	}

	public class Text : MaskableGraphic
	{
		public string text = "";
	}
}
