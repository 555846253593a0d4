// Stand-in for the Unity engine: Camera (renders nothing; maps screen and world points through its transform) and its FlareLayer
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public RenderTexture targetTexture;

		// The first camera tagged MainCamera, as in Unity.
		public static Camera main
		{
			get
			{
				GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
				return go != null ? go.GetComponent<Camera>() : null;
			}
		}

		public Rect pixelRect => new Rect(0f, 0f, Screen.width, Screen.height);

		public void Render()
		{
		}

		// Half the view height in world units at the given distance in front of the camera.
		float HalfHeight(float depth) => orthographic ? orthographicSize : depth * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Rect r = pixelRect;
			float k = HalfHeight(position.z) / (r.height / 2f);
			return transform.TransformPoint(new Vector3((position.x - r.center.x) * k, (position.y - r.center.y) * k, position.z));
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Rect r = pixelRect;
			Vector3 local = transform.InverseTransformPoint(position);
			float k = (r.height / 2f) / HalfHeight(local.z);
			return new Vector3(r.center.x + local.x * k, r.center.y + local.y * k, local.z);
		}
	}

	public sealed class FlareLayer : Behaviour
	{
	}
}
