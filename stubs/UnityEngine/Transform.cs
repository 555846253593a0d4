// Stand-in for the Unity engine: Transform, position, rotation, scale and the object hierarchy
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return this.parentTransform; }
			set { this.SetParent(value, true); }
		}

		public int childCount
		{
			get { return this.children.Count; }
		}

		public Transform root
		{
			get { return this.parentTransform == null ? this : this.parentTransform.root; }
		}

		public Vector3 position
		{
			get { return this.parentTransform == null ? this.localPosition : this.parentTransform.TransformPoint(this.localPosition); }
			set { this.localPosition = this.parentTransform == null ? value : this.parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return this.parentTransform == null ? this.localRotation : this.parentTransform.rotation * this.localRotation; }
			set { this.localRotation = this.parentTransform == null ? value : Quaternion.Inverse(this.parentTransform.rotation) * value; }
		}

		public Vector3 lossyScale
		{
			get { return this.parentTransform == null ? this.localScale : Scale(this.parentTransform.lossyScale, this.localScale); }
		}

		public Vector3 eulerAngles
		{
			get { return this.rotation.eulerAngles; }
			set { this.rotation = Quaternion.Euler(value); }
		}

		public Vector3 localEulerAngles
		{
			get { return this.localRotation.eulerAngles; }
			set { this.localRotation = Quaternion.Euler(value); }
		}

		public Vector3 forward
		{
			get { return this.rotation * Vector3.forward; }
		}

		public Vector3 right
		{
			get { return this.rotation * Vector3.right; }
		}

		public Vector3 up
		{
			get { return this.rotation * Vector3.up; }
		}

		public Transform GetChild(int index)
		{
			return this.children[index];
		}

		public Transform Find(string name)
		{
			Transform current = this;
			foreach (string part in name.Split('/'))
			{
				current = current.children.Find(c => c.name == part);
				if (current == null)
				{
					return null;
				}
			}
			return current;
		}

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			Vector3 pos = this.position;
			Quaternion rot = this.rotation;
			Vector3 scale = this.lossyScale;
			bool was = this.gameObject.activeInHierarchy;
			if (this.parentTransform != null)
			{
				this.parentTransform.children.Remove(this);
			}
			this.parentTransform = parent;
			if (parent != null)
			{
				parent.children.Add(this);
			}
			if (worldPositionStays)
			{
				this.position = pos;
				this.rotation = rot;
				this.localScale = parent == null ? scale : Divide(scale, parent.lossyScale);
			}
			if (was != this.gameObject.activeInHierarchy)
			{
				this.gameObject.PropagateActive(!was);
			}
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 local = this.localPosition + this.localRotation * Scale(this.localScale, point);
			return this.parentTransform == null ? local : this.parentTransform.TransformPoint(local);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 local = this.parentTransform == null ? point : this.parentTransform.InverseTransformPoint(point);
			return Divide(Quaternion.Inverse(this.localRotation) * (local - this.localPosition), this.localScale);
		}

		public Vector3 TransformDirection(Vector3 direction)
		{
			return this.rotation * direction;
		}

		public Vector3 InverseTransformDirection(Vector3 direction)
		{
			return Quaternion.Inverse(this.rotation) * direction;
		}

		public void LookAt(Transform target)
		{
			this.LookAt(target.position, Vector3.up);
		}

		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			this.rotation = Quaternion.LookRotation(worldPosition - this.position, worldUp);
		}

		/// <summary>
		/// relativeTo is ignored and the turn is always about a world axis, whereas Unity with
		/// Space.Self turns about the object's own axis.
		/// </summary>
		public void Rotate(Vector3 axis, float angle, Space relativeTo)
		{
			this.rotation = Quaternion.AngleAxis(angle, axis) * this.rotation;
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			this.position = point + q * (this.position - point);
			this.rotation = q * this.rotation;
		}

		static Vector3 Scale(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		}

		static Vector3 Divide(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x / b.x, a.y / b.y, a.z / b.z);
		}
	}
}
