// Stand-in for the Unity engine: renderers, materials, shaders, meshes and other rendering parts (they keep values, draw nothing)
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public bool useLightProbes;
		public Material[] sharedMaterials = { new Material() };

		/// <summary>
		/// These getters hand out the shared array and material themselves, unlike Unity, where
		/// reading materials or material gives this renderer its own copies.
		/// </summary>
		public Material[] materials { get => sharedMaterials; set => sharedMaterials = value; }
		public Material sharedMaterial { get => sharedMaterials.Length > 0 ? sharedMaterials[0] : null; set => sharedMaterials = new[] { value }; }
		public Material material { get => sharedMaterial; set => sharedMaterial = value; }
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> properties = new Dictionary<string, object>();

		public Shader shader;

		internal Material()
		{
		}

		public Material(Shader shader) { this.shader = shader; }

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			properties = new Dictionary<string, object>(source.properties);
		}

		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }

		public Color GetColor(string propertyName) => properties.TryGetValue(propertyName, out object v) ? (Color)v : default(Color);
		public void SetColor(string propertyName, Color color) => properties[propertyName] = color;
		public void SetFloat(string propertyName, float value) => properties[propertyName] = value;
		Texture GetTexture(string propertyName) => properties.TryGetValue(propertyName, out object v) ? (Texture)v : null;
		public void SetTexture(string propertyName, Texture texture) => properties[propertyName] = texture;
	}

	public class Shader : Object
	{
		/// <summary>
		/// Always returns a new shader, even for a name no shader has, whereas Unity returns null
		/// when it finds none.
		/// </summary>
		public static Shader Find(string name) => new Shader { name = name };
	}

	public class Mesh : Object
	{
		public Bounds bounds;
	}

	public class MeshFilter : Component
	{
		public Mesh mesh = new Mesh();
	}

	public class LensFlare : Behaviour
	{
		public float brightness = 1f;
	}

	public class ParticleSystem : Component
	{
		public void Play()
		{
		}

		public void Stop()
		{
		}
	}

	public static class RenderSettings
	{
		public static Material skybox;
	}

	public static class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest)
		{
		}

		public static void Blit(Texture source, RenderTexture dest, Material mat)
		{
		}
	}
}
