// Stand-in for the Unity engine (headless, no drawing, no sound): the legacy GUI text and texture elements as state holders.
namespace UnityEngine
{
	public class GUIElement : Behaviour
	{
	}

	public class GUIText : GUIElement
	{
		public string text = "";
		Material _material;

		// Each text (a clone too) gets its own material on first read, so fading one text leaves the others alone.
		public Material material
		{
			get
			{
				if (_material == null || _material.owner != this)
				{
					_material = _material == null ? new Material() : new Material(_material);
					_material.owner = this;
				}
				return _material;
			}
		}
	}

	public class GUITexture : GUIElement
	{
		// The engine's default tint is half grey at half alpha.
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Texture texture;
	}
}
