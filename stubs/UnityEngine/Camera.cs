// Stand-in for the Unity engine (headless, no drawing, no sound): an orthographic camera looking along +z.
// Conversions use its position (rotation ignored), orthographicSize and EngineHost's screen size.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5f;

		static Camera lastMain;

		// The enabled camera on an active object tagged "MainCamera", else the first camera of the scene.
		public static Camera main
		{
			get
			{
				if (lastMain != null && IsMain(lastMain)) return lastMain;
				Camera first = null;
				foreach (GameObject go in EngineHost.objects)
				{
					if (!go.InScene) continue;
					foreach (Component c in go.components)
					{
						Camera camera = c as Camera;
						if (camera == null) continue;
						if (IsMain(camera)) return lastMain = camera;
						if (first == null) first = camera;
					}
				}
				return first;
			}
		}

		static bool IsMain(Camera camera) { return camera.enabled && camera.go.InScene && camera.go.activeInHierarchy && camera.go.tag == "MainCamera"; }

		float HalfHeight { get { return orthographicSize; } }
		float HalfWidth { get { return orthographicSize * EngineHost.ScreenWidth / EngineHost.ScreenHeight; } }

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			return new Vector3(position.x / EngineHost.ScreenWidth, position.y / EngineHost.ScreenHeight, position.z);
		}

		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			return new Vector3(position.x * EngineHost.ScreenWidth, position.y * EngineHost.ScreenHeight, position.z);
		}

		// z of a viewport or screen point is the distance in front of the camera.
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (position.x - 0.5f) * 2f * HalfWidth, c.y + (position.y - 0.5f) * 2f * HalfHeight, c.z + position.z);
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			return new Vector3((position.x - c.x) / (2f * HalfWidth) + 0.5f, (position.y - c.y) / (2f * HalfHeight) + 0.5f, position.z - c.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }
	}
}
