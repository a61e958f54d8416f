// Stand-in for the Unity engine (headless, no drawing, no sound): renderers as plain state holders.
namespace UnityEngine
{
	public class Renderer : Component
	{
		static Material defaultMaterial;
		Material _sharedMaterial;
		bool _enabled = true;

		public bool enabled { get { return _enabled; } set { _enabled = value; } }

		// Every renderer starts on one shared default material, as sprites do in the engine.
		public Material sharedMaterial
		{
			get
			{
				if (_sharedMaterial == null)
				{
					if (defaultMaterial == null) defaultMaterial = new Material();
					_sharedMaterial = defaultMaterial;
				}
				return _sharedMaterial;
			}
			set { _sharedMaterial = value; }
		}

		// The first read gives this renderer its own copy of the shared material (a clone's renderer too).
		public Material material
		{
			get
			{
				Material m = sharedMaterial;
				if (m.owner != this)
				{
					m = new Material(m);
					m.owner = this;
					_sharedMaterial = m;
				}
				return m;
			}
			set
			{
				_sharedMaterial = value;
				if (value != null) value.owner = this;
			}
		}

		// World box of the mesh on this object (MeshFilter), or an empty box at the object's position.
		public virtual Bounds bounds
		{
			get
			{
				MeshFilter filter = GetComponent<MeshFilter>();
				Mesh mesh = filter != null ? filter.sharedMeshInternal : null;
				if (mesh == null || mesh.vertexList.Length == 0) return new Bounds(transform.position, Vector3.zero);
				return WorldBox(mesh.vertexList);
			}
		}

		protected Bounds WorldBox(Vector3[] localPoints)
		{
			Vector3 min = transform.TransformPoint(localPoints[0]);
			Vector3 max = min;
			for (int i = 1; i < localPoints.Length; i++)
			{
				Vector3 p = transform.TransformPoint(localPoints[i]);
				min = new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y), Mathf.Min(min.z, p.z));
				max = new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), Mathf.Max(max.z, p.z));
			}
			return new Bounds((min + max) * 0.5f, max - min);
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
		public Sprite sprite;

		// The sprite's box placed by the transform (position, rotation, scale).
		public override Bounds bounds
		{
			get
			{
				if (sprite == null) return new Bounds(transform.position, Vector3.zero);
				Vector3 min = sprite.bounds.min, max = sprite.bounds.max;
				return WorldBox(new Vector3[] { min, new Vector3(max.x, min.y, 0), max, new Vector3(min.x, max.y, 0) });
			}
		}
	}

	public class TrailRenderer : Renderer
	{
		public float time = 5f;

		public void Clear() { }
	}

	public class LineRenderer : Renderer
	{
		Vector3[] positions = new Vector3[0];

		public void SetVertexCount(int count) { System.Array.Resize(ref positions, count); }

		public void SetPosition(int index, Vector3 position)
		{
			if (index < 0 || index >= positions.Length)
			{
				Debug.LogError("LineRenderer.SetPosition index out of bounds!");
				return;
			}
			positions[index] = position;
		}
	}
}
