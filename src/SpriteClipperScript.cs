using UnityEngine;

public class SpriteClipperScript : MonoBehaviour {
	/// <summary>
	/// Gets the sprite renderer.
	/// </summary>
	/// <value>The sprite renderer.</value>
	public SpriteRenderer spriteRenderer {
		get { return _sprite; }
	}
	/// <summary>
	/// The bounds of the sprite.
	/// Note: Rectangle is not relative to the transform position/skewing/shear!
	/// It's a global bounding box for the sprite and not subject to transformation at all.
	/// Also please note: This does not influence in any way how your sprite is drawn.
	/// It's a hardcoded value und only allows to define a bounding box. The 
	/// actual drawn part of the sprite, however, is defined by the vertices you
	/// define in code.
	/// </summary>
	public Rect rectBounds = new Rect();
	
	private SpriteRenderer _sprite = null;
	
	private Rect _dirtyRect;
	private Vector3 _dirtyPosition;
	/// <summary>
	/// The anchor.
	/// </summary>
	public Anchor anchor = Anchor.CENTER;
	private Anchor _dirtyAnchor = Anchor.CENTER;
	private Vector3 _dirtyScale;

	/// <summary>
	/// Optional custom material to use.
	/// </summary>
	public Material customMaterial;
	/// <summary>
	/// Use experimental, alternative shader for unknown result (try it out)
	/// </summary>
	public bool useAlternativeShader = false;

	///
	/// Defines where the coordinate system offset is to be defined for the
	/// clipping bounds. Eg. if you select UP, the bounds will be adjusted
	/// so that they're built upwards starting from the sprite's origin.
	/// The bounds will still be "visible", i.e. the Origin does not
	/// influence where you build your sprite, much rather it defined
	/// where the origin is for the bounding rect.
	///
	public enum Anchor {
		/// <summary>
		/// Each value must stay a sum of the ANCHOR_* flags below, since the offset code tests bits
		/// rather than comparing whole values.
		/// </summary>
		CENTER = 0,
		CENTER_UP = 3,
		CENTER_DOWN = 5,
		CENTER_RIGHT = 9,
		CENTER_LEFT = 17,
		UP_RIGHT = 10,
		UP_LEFT = 18,
		DOWN_RIGHT = 12,
		DOWN_LEFT = 20
	}
		
	/// <summary>
	/// Anchor values are bit combinations of these flags, e.g. UP_RIGHT = 10 = ANCHOR_UP (2) |
	/// ANCHOR_RIGHT (8); CENTER (0) sets no flag and keeps both axes centred.
	/// </summary>
	private const int ANCHOR_CENTER = 0;
	private const int ANCHOR_UP = 2;
	private const int ANCHOR_DOWN = 4;
	private const int ANCHOR_RIGHT = 8;
	private const int ANCHOR_LEFT = 16;
	// Use this for initialization
	void Start () {
		_sprite = this.GetComponent<SpriteRenderer>();
		if(customMaterial) {
			Renderer renderer = this.GetComponent<Renderer>();
			Material material = new Material(customMaterial);
			renderer.material = material;
		}
		else { 	
			Renderer renderer = this.GetComponent<Renderer>();
			// Reading renderer.material gives this renderer its own material instance, so the
			// shader swap and later _ClipRect values do not affect other sprites.
			Material material = new Material(renderer.material);
			if(useAlternativeShader) {
				material.shader = Shader.Find("ex2D/Alpha Blended (Clipping) 3");
			}
			else {	
				material.shader = Shader.Find("ex2D/Alpha Blended (Clipping) 2");
			}
			renderer.material = material;
		}
	}
	
	void Update () {
		// Only pushes _ClipRect to the material when bounds, position, anchor or scale changed, so
		// the shader property is not reset every frame.
		if(_dirtyRect != rectBounds || this.transform.position != _dirtyPosition || _dirtyAnchor != anchor ||_dirtyScale != this.transform.lossyScale) {
			_dirtyRect = rectBounds;
			_dirtyPosition = this.transform.position;
			_dirtyAnchor = anchor;
			_dirtyScale = this.transform.lossyScale;
			
			Rect localRect = getLocalRect();
	
			// The clip rect is sent as (xMin, yMin, width, height) in local units, which the
			// clipping shader reads as _ClipRect.
			GetComponent<Renderer>().material.SetVector("_ClipRect",new Vector4(localRect.xMin, localRect.yMin, localRect.size.x, localRect.size.y));			
		}
	}
	
	/// <summary>
	/// Gets the anchor offset vector.
	/// </summary>
	/// <returns>The anchor offset.</returns>
	private Vector2 getAnchorOffset() {
		float x = 0;
		float y = 0;
		int anchorInt = (int)anchor;
		
		// Dividing by lossyScale turns the world-space width into the sprite's local units, e.g.
		// width 4 at scale 2 gives a half-width offset of -1. A zero scale component divides by
		// zero.
		x = -(rectBounds.width / this.transform.lossyScale.x) * 0.5f;
		y = -(rectBounds.height / this.transform.lossyScale.y) * 0.5f;

		// LEFT and RIGHT are exclusive here; if both bits were set, LEFT would win because it is
		// tested first.
		if((anchorInt & ANCHOR_LEFT) == ANCHOR_LEFT) {
			x = 0;
		} else if((anchorInt & ANCHOR_RIGHT) == ANCHOR_RIGHT) {
			x = -(rectBounds.width / this.transform.lossyScale.x);
		}
		
		if((anchorInt & ANCHOR_UP) == ANCHOR_UP) {
			y = -rectBounds.height / this.transform.lossyScale.y;
		} else if((anchorInt & ANCHOR_DOWN) == ANCHOR_DOWN) {
			y = 0;
		}
		
		return new Vector2(x,y);
	}
	
	/// <summary>
	/// Gets the global anchor offset vector.
	/// </summary>
	/// <returns>The anchor offset.</returns>
	private Vector2 getGlobalAnchorOffset() {
		float x = 0;
		float y = 0;
		int anchorInt = (int)anchor;
		
		// Same offsets as getAnchorOffset but in world units, with no scale division; used only
		// for the editor outline.
		x = -rectBounds.width * 0.5f;
		y = -rectBounds.height * 0.5f;

		if((anchorInt & ANCHOR_LEFT) == ANCHOR_LEFT) {
			x = 0;
		} else if((anchorInt & ANCHOR_RIGHT) == ANCHOR_RIGHT) {
			x = -(rectBounds.width);
		}
		
		if((anchorInt & ANCHOR_UP) == ANCHOR_UP) {
			y = -rectBounds.height;
		} else if((anchorInt & ANCHOR_DOWN) == ANCHOR_DOWN) {
			y = 0;
		}
		
		return new Vector2(x,y);
	}

	/// <summary>
	/// Gets the global rect.
	/// </summary>
	/// <returns>The global rect.</returns>
	private Rect getGlobalRect() {
		Vector2 globalAnchorOffset = getGlobalAnchorOffset();
		return new Rect(rectBounds.x + rectBounds.width * .5f + this.transform.position.x + globalAnchorOffset.x, rectBounds.y + rectBounds.height * .5f + this.transform.position.y + globalAnchorOffset.y, rectBounds.width, rectBounds.height);
	}
	
	/// <summary>
	/// Gets the local rect.
	/// </summary>
	/// <returns>The local rect.</returns>
	private Rect getLocalRect() {
		Vector2 anchorOffset = getAnchorOffset();

		// The +width/2 term cancels the centred default offset, so CENTER yields x = rectBounds.x,
		// LEFT yields x + w/2 and RIGHT yields x - w/2 (w in local units).
		return new Rect((rectBounds.x + rectBounds.width / this.transform.lossyScale.x * 0.5f) + anchorOffset.x, (rectBounds.y + rectBounds.height / this.transform.lossyScale.y * 0.5f) + anchorOffset.y, rectBounds.width / this.transform.lossyScale.x, rectBounds.height / this.transform.lossyScale.y);
	}
	
	/// <summary>
	/// Helper function; displays the bounding box of the sprite as Gizmo
	/// </summary>
	void OnDrawGizmos() {
		Gizmos.color = new Color(1,0,0,0.2f);
		Rect rect = getGlobalRect();
		// DrawCube is centred on its position, so the rect origin is used here as a centre.
		Gizmos.DrawCube(new Vector3(rect.x, rect.y, this.transform.position.z), new Vector3(rect.width, rect.height, 0.1f));
		
		Vector2 globalAnchorOffset = getGlobalAnchorOffset();
		
		// The four corners go through TransformPoint, so this outline follows rotation and scale
		// while the cube above does not.
		Vector3 _0 = this.transform.TransformPoint(new Vector3(rectBounds.min.x + globalAnchorOffset.x, rectBounds.min.y + globalAnchorOffset.y, this.transform.position.z));
		Vector3 _1 = this.transform.TransformPoint(new Vector3(rectBounds.max.x + globalAnchorOffset.x, rectBounds.max.y + globalAnchorOffset.y, this.transform.position.z));
		Vector3 _2 = this.transform.TransformPoint(new Vector3(rectBounds.min.x + globalAnchorOffset.x, rectBounds.max.y + globalAnchorOffset.y, this.transform.position.z));
		Vector3 _3 = this.transform.TransformPoint(new Vector3(rectBounds.max.x + globalAnchorOffset.x, rectBounds.min.y + globalAnchorOffset.y, this.transform.position.z));
		
		Gizmos.color = Color.white;
		Gizmos.DrawLine(_0, _2);
		Gizmos.DrawLine(_0, _3);
		Gizmos.DrawLine(_2, _1);
		Gizmos.DrawLine(_1, _3);
	}
}
