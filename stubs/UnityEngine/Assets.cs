// Stand-in for the Unity engine (headless, no drawing, no sound): textures, sprites, materials, meshes and text assets as state holders.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextureFormat
	{
		RGBA32 = 4
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	// Pixels are really kept, as RGBA32 keeps them: each channel clamped to 0..1 in steps of 1/255.
	public class Texture2D : Texture
	{
		Color[] pixels;

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= width || y >= height) return;
			pixels[y * width + x] = new Color(Channel(color.r), Channel(color.g), Channel(color.b), Channel(color.a));
		}

		// Outside the texture the nearest edge pixel is read (clamped).
		public Color GetPixel(int x, int y)
		{
			return pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];
		}

		public void Apply() { }

		static float Channel(float v) { return Mathf.Round(Mathf.Clamp01(v) * 255f) / 255f; }
	}

	public class MovieTexture : Texture
	{
		bool playing;
		float startTime;

		// No film is decoded: the host sets the film's length in seconds, and it stops playing
		// that long after Play.
		public float duration = float.PositiveInfinity;

		public bool isPlaying { get { return playing && Time.time - startTime < duration; } }

		public void Play() { playing = true; startTime = Time.time; }
	}

	public class Sprite : Object
	{
		Rect _rect;
		Bounds _bounds;

		Sprite() { }

		public Rect rect { get { return _rect; } }

		public Texture2D texture { get; private set; }

		// Local box in world units: rect size / pixelsPerUnit, placed so the pivot (0..1 of the rect) is at the origin.
		public Bounds bounds { get { return _bounds; } }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			Sprite sprite = new Sprite();
			sprite._rect = rect;
			sprite.texture = texture;
			Vector3 size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f);
			sprite._bounds = new Bounds(new Vector3((0.5f - pivot.x) * size.x, (0.5f - pivot.y) * size.y, 0f), size);
			return sprite;
		}
	}

	public class Shader : Object
	{
		public static Shader Find(string name)
		{
			Shader shader = new Shader();
			shader.name = name;
			return shader;
		}
	}

	public class Material : Object
	{
		internal Component owner; // the renderer or GUI text that made this copy its own
		public Color color = Color.white;
		public Shader shader;
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		internal Material() { }

		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			shader = source.shader;
			offsets = new Dictionary<string, Vector2>(source.offsets);
		}

		public Vector2 mainTextureOffset
		{
			get { Vector2 offset; offsets.TryGetValue("_MainTex", out offset); return offset; }
			set { offsets["_MainTex"] = value; }
		}

		public void SetTextureOffset(string name, Vector2 offset) { offsets[name] = offset; }

		// Shader parameters only matter to drawing, so they are not kept.
		public void SetFloat(string name, float value) { }
		public void SetVector(string name, Vector4 value) { }
	}

	// vertices and uv hand out and take copies, as in the engine.
	public class Mesh : Object
	{
		internal MeshFilter owner;
		internal Vector3[] vertexList = new Vector3[0];
		internal Vector2[] uvList = new Vector2[0];

		public Vector3[] vertices { get { return (Vector3[])vertexList.Clone(); } set { vertexList = (Vector3[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])uvList.Clone(); } set { uvList = (Vector2[])value.Clone(); } }
	}

	public class MeshFilter : Component
	{
		Mesh _mesh;

		internal Mesh sharedMeshInternal { get { return _mesh; } }

		// The first read gives this filter its own mesh (an empty one, or a copy of one it shares).
		public Mesh mesh
		{
			get
			{
				if (_mesh == null || _mesh.owner != this)
				{
					Mesh m = new Mesh();
					if (_mesh != null)
					{
						m.vertexList = _mesh.vertexList;
						m.uvList = _mesh.uvList;
					}
					m.owner = this;
					_mesh = m;
				}
				return _mesh;
			}
		}
	}

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }

		public string text { get; private set; }
	}
}
