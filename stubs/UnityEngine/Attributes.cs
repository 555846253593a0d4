// Stand-in for the Unity engine: the attributes scripts are marked with
using System;

namespace UnityEngine
{
	public sealed class AddComponentMenu : Attribute
	{
		/// <summary>
		/// The menu name is dropped here, as is ContextMenu's name; Unity keeps both for the
		/// editor.
		/// </summary>
		public AddComponentMenu(string menuName)
		{
		}
	}

	public sealed class ContextMenu : Attribute
	{
		public ContextMenu(string name)
		{
		}
	}

	public sealed class ExecuteInEditMode : Attribute
	{
	}

	public sealed class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal readonly Type requiredType;

		public RequireComponent(Type requiredComponent)
		{
			this.requiredType = requiredComponent;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	public sealed class RPC : Attribute
	{
	}
}
