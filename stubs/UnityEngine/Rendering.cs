// Stand-in for UnityEngine's cameras, renderers, materials, textures, text meshes, particle systems and UnityEngine.UI.Image: they only keep their state, for the host's show.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// A 60 degree field of view over the 1280 x 720 screen, whose pixels run from the bottom left.
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		float Tan => MathF.Tan(fieldOfView * MathF.PI / 360);
		float Aspect => (float)Screen.width / Screen.height;

		public Ray ScreenPointToRay(Vector3 position) =>
			new Ray(transform.position, transform.rotation * new Vector3((2 * position.x / Screen.width - 1) * Tan * Aspect, (2 * position.y / Screen.height - 1) * Tan, 1));

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3((l.x / (l.z * Tan * Aspect) + 1) * Screen.width / 2, (l.y / (l.z * Tan) + 1) * Screen.height / 2, l.z);
		}

		internal bool Sees(Vector3 position)
		{
			Vector3 s = WorldToScreenPoint(position);
			return s.z > 0.3f && s.z < 1000 && s.x >= 0 && s.x <= Screen.width && s.y >= 0 && s.y <= Screen.height;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
		public bool isVisible { get; internal set; }
	}

	public class MeshRenderer : Renderer
	{
	}

	public class TrailRenderer : Renderer
	{
	}

	public class LineRenderer : Renderer
	{
		/// <summary>
		/// The position is dropped; Unity's LineRenderer keeps it for drawing.
		/// </summary>
		public void SetPosition(int index, Vector3 position) { }
	}

	public class Material : Object
	{
		Dictionary<string, float> floats = new Dictionary<string, float>();
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Color color { get => colors.TryGetValue("_Color", out Color c) ? c : Color.white; set => colors["_Color"] = value; }
		public void SetFloat(string name, float value) => floats[name] = value;
		public void SetTexture(string name, Texture value) => textures[name] = value;
		public void SetColor(string name, Color value) => colors[name] = value;
		public float? GetAlpha() => floats.TryGetValue("_Alpha", out float a) ? a : (float?)null;

		internal Material Copy() => new Material { floats = new Dictionary<string, float>(floats), textures = new Dictionary<string, Texture>(textures), colors = new Dictionary<string, Color>(colors) };

		public override string ToString() =>
			"colour " + color + ", texture " + (textures.TryGetValue("_MainTex", out Texture t) ? t.name : "none") + ", _Alpha " + (GetAlpha()?.ToString("0.00") ?? "unset");
	}

	public class Texture : Object
	{
	}

	// Art is not to be had: every texture is a blank placeholder carrying its name.
	public class Texture2D : Texture
	{
		/// <summary>
		/// The size is ignored; Unity makes a texture of that size.
		/// </summary>
		public Texture2D(int width, int height) { }
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
	}
}

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public Color color = Color.white;
	}
}
