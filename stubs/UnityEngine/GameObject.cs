// Stand-in for the Unity engine: GameObject, a scene object holding components
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keepOnLoad;
		internal bool isAsset;
		bool active = true;
		readonly Transform ownTransform;

		/// <summary>
		/// Any string is kept; Unity throws when a tag that is not defined is set.
		/// </summary>
		public string tag = "Untagged";
		/// <summary>
		/// Any int is kept; Unity accepts only layers 0 to 31 and logs an error otherwise.
		/// </summary>
		public int layer;
		public bool isStatic;

		public GameObject(string name) : this(name, false)
		{
		}

		internal GameObject(string name, bool asset)
		{
			this.name = name;
			this.isAsset = asset;
			this.ownTransform = new Transform();
			this.ownTransform.owner = this;
			this.components.Add(this.ownTransform);
			if (!asset)
			{
				EngineLoop.objects.Add(this);
			}
		}

		public Transform transform
		{
			get { return this.ownTransform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return this.active; }
		}

		public bool activeInHierarchy
		{
			get
			{
				if (!this.active || this.isAsset || this.destroyed)
				{
					return false;
				}
				Transform parent = this.ownTransform.parent;
				return parent == null || parent.gameObject.activeInHierarchy;
			}
		}

		public Renderer renderer
		{
			get { return this.GetComponent<Renderer>(); }
		}

		public Collider collider
		{
			get { return this.GetComponent<Collider>(); }
		}

		public AudioSource audio
		{
			get { return this.GetComponent<AudioSource>(); }
		}

		public Animation animation
		{
			get { return this.GetComponent<Animation>(); }
		}

		public void SetActive(bool value)
		{
			if (this.active == value)
			{
				return;
			}
			bool was = this.activeInHierarchy;
			this.active = value;
			if (was != this.activeInHierarchy)
			{
				this.PropagateActive(!was);
			}
		}

		internal void PropagateActive(bool nowActive)
		{
			foreach (Component c in this.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.destroyed)
				{
					if (nowActive)
					{
						mb.HierarchyActivated();
					}
					else
					{
						mb.HierarchyDeactivated();
					}
				}
			}
			foreach (Transform child in this.ownTransform.children.ToArray())
			{
				if (child.gameObject.active)
				{
					child.gameObject.PropagateActive(nowActive);
				}
			}
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)this.AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (this.GetComponent(r.requiredType) == null)
				{
					this.AddComponent(r.requiredType);
				}
			}
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.owner = this;
			this.components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && this.activeInHierarchy)
			{
				mb.HierarchyActivated();
			}
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in this.components)
			{
				if (c is T && !c.destroyed)
				{
					return (T)(object)c;
				}
			}
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in this.components)
			{
				if (type.IsInstanceOfType(c) && !c.destroyed)
				{
					return c;
				}
			}
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in this.components)
			{
				for (Type t = c.GetType(); t != null && !c.destroyed; t = t.BaseType)
				{
					if (t.Name == type)
					{
						return c;
					}
				}
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			this.Collect(found, false);
			return found.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			T[] found = this.GetComponentsInChildren<T>();
			return found.Length > 0 ? found[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			List<T> found = new List<T>();
			this.Collect(found, true);
			return found.ToArray();
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = this.ownTransform; t != null; t = t.parent)
			{
				if (t.gameObject.activeInHierarchy)
				{
					T c = t.gameObject.GetComponent<T>();
					if (c != null)
					{
						return c;
					}
				}
			}
			return default(T);
		}

		void Collect<T>(List<T> found, bool children)
		{
			if (children && !this.activeInHierarchy)
			{
				return;
			}
			foreach (Component c in this.components)
			{
				if (c is T && !c.destroyed)
				{
					found.Add((T)(object)c);
				}
			}
			if (children)
			{
				foreach (Transform child in this.ownTransform.children)
				{
					child.gameObject.Collect(found, true);
				}
			}
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!this.Receive(methodName, value) && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage: nothing receives " + methodName);
			}
		}

		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			for (Transform t = this.ownTransform; t != null; t = t.parent)
			{
				received |= t.gameObject.Receive(methodName, value);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage: nothing receives " + methodName);
			}
		}

		bool Receive(string methodName, object value)
		{
			bool received = false;
			foreach (Component c in this.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.destroyed)
				{
					received |= mb.Message(methodName, value, value != null);
				}
			}
			return received;
		}

		/// <summary>
		/// An undefined tag just finds nothing here, and FindGameObjectsWithTag behaves the same;
		/// Unity throws for such a tag in both.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in EngineLoop.objects)
			{
				if (go.tag == tag && go.activeInHierarchy)
				{
					return go;
				}
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return EngineLoop.objects.FindAll(go => go.tag == tag && go.activeInHierarchy).ToArray();
		}

		internal override void DestroyNow()
		{
			if (this.destroyed)
			{
				return;
			}
			foreach (Transform child in this.ownTransform.children.ToArray())
			{
				child.gameObject.DestroyNow();
			}
			// Out of the hierarchy while its transform still compares equal to itself.
			if (this.ownTransform.parent != null)
			{
				this.ownTransform.parentTransform.children.Remove(this.ownTransform);
			}
			foreach (Component c in this.components.ToArray())
			{
				if (!c.destroyed)
				{
					c.OnRemove();
					c.destroyed = true;
				}
			}
			EngineLoop.objects.Remove(this);
			this.destroyed = true;
		}

		internal GameObject Clone(Transform parent)
		{
			return this.Clone(parent, new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance));
		}

		// map: each original object of the hierarchy with its copy.
		GameObject Clone(Transform parent, Dictionary<Object, Object> map)
		{
			GameObject clone = new GameObject(parent == null ? this.name + "(Clone)" : this.name, true);
			map[this] = clone;
			map[this.ownTransform] = clone.ownTransform;
			clone.tag = this.tag;
			clone.layer = this.layer;
			clone.isStatic = this.isStatic;
			clone.active = this.active;
			Transform t = clone.ownTransform;
			t.localPosition = this.ownTransform.localPosition;
			t.localRotation = this.ownTransform.localRotation;
			t.localScale = this.ownTransform.localScale;
			foreach (Component c in this.components)
			{
				if (c is Transform || c.destroyed)
				{
					continue;
				}
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.owner = clone;
				CopyFields(c, copy);
				clone.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in this.ownTransform.children)
			{
				child.gameObject.Clone(t, map);
			}
			if (parent != null)
			{
				t.parentTransform = parent;
				parent.children.Add(t);
				return clone;
			}
			// As in Unity, a copied reference to an object inside the copied hierarchy points at its copy.
			foreach (Object copy in map.Values)
			{
				if (copy is Component && !(copy is Transform))
				{
					Remap(copy, map);
				}
			}
			clone.Register();
			if (clone.activeInHierarchy)
			{
				clone.PropagateActive(true);
			}
			return clone;
		}

		void Register()
		{
			this.isAsset = false;
			EngineLoop.objects.Add(this);
			foreach (Transform child in this.ownTransform.children)
			{
				child.gameObject.Register();
			}
		}

		// c: a component, or a [Serializable] object one holds.
		static void Remap(object c, Dictionary<Object, Object> map)
		{
			for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object value = f.GetValue(c);
					Object mapped;
					if (value is Object && map.TryGetValue((Object)value, out mapped))
					{
						f.SetValue(c, mapped);
					}
					else if (value is System.Collections.IList && (value is Array || value.GetType().IsGenericType))
					{
						System.Collections.IList items = (System.Collections.IList)value;
						for (int i = 0; i < items.Count; i++)
						{
							if (items[i] is Object && map.TryGetValue((Object)items[i], out mapped))
							{
								items[i] = mapped;
							}
							else if (IsPlain(items[i]))
							{
								Remap(items[i], map);
							}
						}
					}
					else if (IsPlain(value))
					{
						Remap(value, map);
					}
				}
			}
		}

		// An object of a [Serializable] class of the game's, which Unity copies with the object holding it.
		static bool IsPlain(object value)
		{
			return value != null && !(value is Object) && value.GetType().IsClass && value.GetType().Assembly != typeof(object).Assembly && value.GetType().IsDefined(typeof(SerializableAttribute), false);
		}

		// As Unity, a copy holds its own arrays, lists and [Serializable] objects.
		static object Copy(object value)
		{
			if (value is Array)
			{
				Array items = (Array)((Array)value).Clone();
				for (int i = 0; i < items.Length; i++)
				{
					items.SetValue(Copy(items.GetValue(i)), i);
				}
				return items;
			}
			if (value is System.Collections.IList && value.GetType().IsGenericType)
			{
				System.Collections.IList items = (System.Collections.IList)Activator.CreateInstance(value.GetType());
				foreach (object item in (System.Collections.IList)value)
				{
					items.Add(Copy(item));
				}
				return items;
			}
			// A null value stays null in the copy; Unity's serializer gives a null field of a
			// [Serializable] class a new object with default values instead.
			if (!IsPlain(value))
			{
				return value;
			}
			object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(value.GetType());
			for (Type t = value.GetType(); t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					f.SetValue(copy, Copy(f.GetValue(value)));
				}
			}
			return copy;
		}

		static void CopyFields(Component from, Component to)
		{
			bool engineType = from.GetType().Namespace == "UnityEngine";
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField), false);
					if (engineType || (serialized && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false)))
					{
						f.SetValue(to, Copy(f.GetValue(from)));
					}
				}
			}
			Behaviour b = from as Behaviour;
			if (b != null)
			{
				((Behaviour)to).enabled = b.enabled;
			}
		}
	}
}
