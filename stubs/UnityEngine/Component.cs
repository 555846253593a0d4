// Stand-in for the Unity engine: Component, a part attached to a GameObject
namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject
		{
			get { return this.owner; }
		}

		public Transform transform
		{
			get { return this.owner.transform; }
		}

		public override string name
		{
			get { return this.owner.name; }
			set { this.owner.name = value; }
		}

		public string tag
		{
			get { return this.owner.tag; }
			set { this.owner.tag = value; }
		}

		public Renderer renderer
		{
			get { return this.GetComponent<Renderer>(); }
		}

		public Collider collider
		{
			get { return this.GetComponent<Collider>(); }
		}

		public Rigidbody rigidbody
		{
			get { return this.GetComponent<Rigidbody>(); }
		}

		public AudioSource audio
		{
			get { return this.GetComponent<AudioSource>(); }
		}

		public Animation animation
		{
			get { return this.GetComponent<Animation>(); }
		}

		public Camera camera
		{
			get { return this.GetComponent<Camera>(); }
		}

		/// <summary>
		/// Any string just compares here; Unity logs an error for a tag that is not defined.
		/// </summary>
		public bool CompareTag(string tag)
		{
			return this.owner.tag == tag;
		}

		public T GetComponent<T>()
		{
			return this.owner.GetComponent<T>();
		}

		public Component GetComponent(string type)
		{
			return this.owner.GetComponent(type);
		}

		public T GetComponentInChildren<T>()
		{
			return this.owner.GetComponentInChildren<T>();
		}

		public T[] GetComponents<T>()
		{
			return this.owner.GetComponents<T>();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return this.owner.GetComponentsInChildren<T>();
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			this.owner.SendMessage(methodName, value, options);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			this.owner.SendMessage(methodName, null, options);
		}

		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			this.owner.SendMessageUpwards(methodName, value, options);
		}

		internal override void DestroyNow()
		{
			if (this.destroyed)
			{
				return;
			}
			// Destroying the Transform destroys its whole GameObject here; Unity refuses with an
			// error and leaves both in place.
			if (this is Transform)
			{
				this.owner.DestroyNow();
				return;
			}
			this.OnRemove();
			this.destroyed = true;
			this.owner.components.Remove(this);
		}

		internal virtual void OnRemove()
		{
		}
	}
}
