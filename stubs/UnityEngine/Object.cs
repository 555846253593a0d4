// Stand-in for the Unity engine: Object, the base of engine objects (destroyed equals null, Destroy, Instantiate)
using System;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		int id = ++nextId;
		string objectName = "";
		internal bool destroyed;

		public HideFlags hideFlags;

		public virtual string name
		{
			get { return this.objectName; }
			set { this.objectName = value; }
		}

		public int GetInstanceID()
		{
			return this.id;
		}

		public override string ToString()
		{
			// Only the short type name is used, so an object named Cube of type GameObject prints
			// as "Cube (GameObject)", where Unity writes "Cube (UnityEngine.GameObject)".
			return this.name + " (" + this.GetType().Name + ")";
		}

		public override int GetHashCode()
		{
			return this.id;
		}

		public override bool Equals(object other)
		{
			if (other == null)
			{
				return !this;
			}
			Object o = other as Object;
			return o != null && this == o;
		}

		public static implicit operator bool(Object o)
		{
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aLive = a;
			bool bLive = b;
			if (!aLive || !bLive)
			{
				return !aLive && !bLive;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static void Destroy(Object obj)
		{
			if (obj)
			{
				EngineLoop.QueueDestroy(obj);
			}
		}

		public static void DestroyImmediate(Object obj)
		{
			if (obj)
			{
				obj.DestroyNow();
			}
		}

		internal virtual void DestroyNow()
		{
			this.destroyed = true;
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			Component c = target as Component;
			if (c != null)
			{
				go = c.gameObject;
			}
			if (go)
			{
				// Marks the root of whatever object is given, whereas Unity logs a warning when
				// the object is not a root.
				go.transform.root.gameObject.keepOnLoad = true;
			}
		}

		/// <summary>
		/// A null original fails with a NullReferenceException from GetType here, unlike Unity,
		/// which throws an ArgumentException.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			GameObject go = original as GameObject;
			if (go != null)
			{
				return go.Clone(null);
			}
			Component c = original as Component;
			if (c != null)
			{
				GameObject clone = c.gameObject.Clone(null);
				return clone.GetComponent(c.GetType());
			}
			System.Reflection.ConstructorInfo copyConstructor = original.GetType().GetConstructor(new Type[] { original.GetType() });
			Object copy = copyConstructor != null ? (Object)copyConstructor.Invoke(new object[] { original }) : (Object)original.MemberwiseClone();
			copy.objectName = original.name + "(Clone)";
			copy.id = ++nextId;
			return copy;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object copy = Instantiate(original);
			GameObject go = copy as GameObject;
			Component c = copy as Component;
			Transform t = go != null ? go.transform : (c != null ? c.transform : null);
			if (t != null)
			{
				t.position = position;
				t.rotation = rotation;
			}
			return copy;
		}
	}
}
