// Stand-in for the ex2D sprite plug-in: its sprite components as plain state holders (no drawing).
using UnityEngine;

// A quad of width x height placed around the object's origin by its anchor. Changing the size,
// anchor or scale rebuilds the quad's vertices in the MeshFilter beside it (added when missing).
public class exPlane : MonoBehaviour
{
	public enum Anchor
	{
		TopLeft, TopCenter, TopRight,
		MidLeft, MidCenter, MidRight,
		BotLeft, BotCenter, BotRight,
	}

	float _width;
	float _height;
	Anchor _anchor = Anchor.MidCenter;

	public float width { get { return _width; } set { _width = value; UpdateMesh(); } }
	public float height { get { return _height; } set { _height = value; UpdateMesh(); } }
	public Anchor anchor { get { return _anchor; } set { _anchor = value; UpdateMesh(); } }

	protected virtual Vector2 meshScale { get { return Vector2.one; } }

	// The local rect (relative to the object's position) of the scaled quad, e.g. MidCenter 4 x 2 is (-2, -1, 4, 2).
	public Rect boundingRect
	{
		get
		{
			float w = _width * meshScale.x, h = _height * meshScale.y;
			int column = (int)_anchor % 3, row = (int)_anchor / 3;
			return new Rect(0f - w * 0.5f * column, 0f - h * 0.5f * (2 - row), w, h);
		}
	}

	public MeshFilter meshFilter
	{
		get
		{
			MeshFilter filter = GetComponent<MeshFilter>();
			if (filter == null)
			{
				filter = gameObject.AddComponent<MeshFilter>();
				BuildMesh(filter.mesh);
			}
			return filter;
		}
	}

	void Awake()
	{
		UpdateMesh();
	}

	protected void UpdateMesh()
	{
		BuildMesh(meshFilter.mesh);
	}

	// Vertices 0-3 go round the quad: top left, top right, bottom right, bottom left. UVs are set once.
	protected void BuildMesh(Mesh mesh)
	{
		Rect r = boundingRect;
		mesh.vertices = new Vector3[] {
			new Vector3(r.xMin, r.max.y, 0), new Vector3(r.max.x, r.max.y, 0),
			new Vector3(r.max.x, r.yMin, 0), new Vector3(r.xMin, r.yMin, 0) };
		if (mesh.uv.Length != 4)
		{
			mesh.uv = new Vector2[] { new Vector2(0, 1), new Vector2(1, 1), new Vector2(1, 0), new Vector2(0, 0) };
		}
	}
}

public class exSpriteBase : exPlane
{
	Vector2 _scale = Vector2.one;

	public Vector2 scale { get { return _scale; } set { _scale = value; UpdateMesh(); } }

	protected override Vector2 meshScale { get { return _scale; } }

	public void ForceUpdateMesh(Mesh mesh)
	{
		BuildMesh(mesh);
	}
}

public class exSprite : exSpriteBase
{
	public Color color = Color.white;
	exAtlas _atlas;
	int _index;

	public exAtlas atlas { get { return _atlas; } }
	public int index { get { return _index; } }

	// The atlas keeps no element sizes here, so useAtlasSize leaves width and height as they are.
	public void SetSprite(exAtlas atlas, int index, bool useAtlasSize = true)
	{
		_atlas = atlas;
		_index = index;
	}
}

public class exSpriteFont : exSpriteBase
{
	public string text = "";
	public Color topColor = Color.white;
	public Color botColor = Color.white;
	public Color outlineColor = Color.black;
	public Color shadowColor = Color.black;
}

// Only its width (the visible part) is used.
public class exClipping : exPlane
{
}

// The viewport point (0..1) the plug-in keeps its object at; here only the numbers are kept.
public class exViewportPosition : MonoBehaviour
{
	public float x;
	public float y;
}

// A sprite sheet; sprites name it with an index into it.
public class exAtlas : ScriptableObject
{
}
