// Stand-in for the Unity engine: HideFlags
namespace UnityEngine
{
	public enum HideFlags
	{
		None,
		HideAndDontSave
	}
}
