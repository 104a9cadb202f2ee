// Stand-in for the Unity engine: the art and sound assets, blank placeholders holding their values
// (textures, fonts, meshes, clips, materials) and the components that show or play them. Nothing
// is drawn or heard.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object { public Texture(string name) { this.name = name; } }
	public class Font : Object { }
	public class Mesh : Object { }
	public class AudioClip : Object { public AudioClip(string name) { this.name = name; } }

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>(), offsets = new Dictionary<string, Vector2>();
		public Texture mainTexture;

		public Material() { }
		public Material(Material source)
		{
			name = source.name;
			mainTexture = source.mainTexture;
			colors = new Dictionary<string, Color>(source.colors);
			scales = new Dictionary<string, Vector2>(source.scales);
			offsets = new Dictionary<string, Vector2>(source.offsets);
		}

		public void SetColor(string property, Color c) => colors[property] = c;
		public Color GetColor(string property) => colors.TryGetValue(property, out Color c) ? c : Color.white;
		public void SetTextureScale(string property, Vector2 s) => scales[property] = s;
		public void SetTextureOffset(string property, Vector2 o) => offsets[property] = o;
	}

	public class Renderer : Component
	{
		Material mat;
		public bool enabled = true;
		/// <summary>
		/// A first read makes a blank material, unlike Unity, which copies the renderer's shared
		/// material.
		/// </summary>
		public Material material { get => mat ?? (mat = new Material()); set => mat = value; }
	}

	public class MeshFilter : Component { public Mesh mesh; }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pan, pitch = 1;
		public bool loop;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true until Pause or Stop, unlike Unity, where it turns false when a clip
		/// that does not loop ends.
		/// </summary>
		public void Play() => isPlaying = true;
		public void Pause() => isPlaying = false;
		public void Stop() => isPlaying = false;
	}

	public class Light : Behaviour
	{
		public Color color = Color.white;
		public float intensity = 1;
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public float minSize = 0.1f, maxSize = 0.1f;
		public Vector3 worldVelocity, rndVelocity;
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	// GUI elements sit at their transform's x and y in screen units (0..1 from the bottom left).
	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Color color = Color.grey;
		public Rect pixelInset;
	}

	public class GUIText : Behaviour
	{
		public string text;
		public TextAnchor anchor;
		public int fontSize;
		public Font font;
		public Color color = Color.white;
	}
}
