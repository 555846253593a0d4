// Stand-in for the Unity engine: HideFlags
namespace UnityEngine
{
	public enum HideFlags
	{
		None = 0,
		HideAndDontSave = 61
	}
}
