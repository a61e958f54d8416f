/*
 * A 2D light for Unity. On start it spawns flare sprites sized to its radius, and each fixed step
 * it turns itself off once it is left of the camera view. initilizeShadow builds a black child
 * sprite copying an entity, and updateShadow places and scales that sprite by projecting from the
 * light onto a plane, with alpha from shade and light intensity. Coroutines animate shade
 * intensity and flare colour over time. A static cache shares shader-swapped materials across all
 * lights.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LightCasterScript : MonoBehaviour {

	public ArrayList objects;
	public ArrayList shadows;
	public bool castShadows = false;
    public bool useAttenuation;
	public int numFlares;
	public int numLightMask;
	public Color flareColor;
	public GameObject shadowPrefab;
	public GameObject flarePrefab;
	public Vector3 planePosition;
	public SpriteRenderer[] flareSprites;
	public Plane plane;
	public float lightRadius;
	public float shadeIntesity;
	public float lightIntensity;
    public Shader shader;
	/// <summary>
	/// When true, Start asks every EntityShadowScript in the scene to rebuild its shadow, after the
	/// flares exist.
	/// </summary>
	public bool lazyInit = false; // to initialize the shadows

	// Use this for initialization
	void Start () {
		// Each flare is parented to the light and scaled so its sprite spans 2 * lightRadius; a
		// 4-unit-wide sprite with radius 3 gets x scale 6 / 4 = 1.5.
		if (flarePrefab != null) {
			flareSprites = new SpriteRenderer[numFlares];
			for(int i = 0; i < numFlares; ++i)
			{
				GameObject go = GameObject.Instantiate(flarePrefab);
				SpriteRenderer sr = go.GetComponent<SpriteRenderer>();

				go.transform.parent = transform;
				go.transform.position = new Vector3(transform.position.x, transform.position.y, -40);
				Vector3 actualSize = sr.sprite.bounds.size;
				float newSize = 2 * lightRadius;
				sr.transform.localScale = new Vector3(newSize / actualSize.x,newSize / actualSize.y,sr.transform.localScale.z);
				sr.color = flareColor;
				flareSprites[i] = sr;
			}
		}

		if (lazyInit) {
			doLazyInit();
		}
	}

	public void doLazyInit()
	{
		// This local hides the objects field.
		EntityShadowScript[] objects = FindObjectsOfType<EntityShadowScript>();
		foreach (EntityShadowScript obj in objects) {
			obj.reinitShadow();
		}
	}
	
	// Update is called once per frame
	void FixedUpdate () {

		// Once inactive, FixedUpdate no longer runs, so the light stays off until something
		// reactivates it.
		if (isOnTheLeftOfTheScreen ()) {
			gameObject.SetActive(false);
		}

		// flareColor itself is never scaled here, so repeated steps do not compound; only the
		// sprites' RGB is multiplied by lightIntensity, keeping their alpha.
		for (int i = 0; i < flareSprites.Length; ++i) {
			SpriteRenderer sr = flareSprites [i];
			sr.color = new Color (flareColor.r * lightIntensity, flareColor.g * lightIntensity, flareColor.b * lightIntensity, sr.color.a);
		}
	}

	void OnDrawGizmos(){
		if (!this.isActiveAndEnabled) {
			return;
		}

		Gizmos.DrawIcon (transform.position, "light.png", false);
	}

	void OnDrawGizmosSelected(){
		Gizmos.color = Color.yellow;
		// The gizmo radius follows the local z scale, while the flares and attenuation use
		// lightRadius alone.
		Gizmos.DrawWireSphere(transform.position, lightRadius * transform.localScale.z);
	}

	/********** Methods ************/

	//Given origin, point, normal of the ray and the position/normal of the plane, this method projects the ray onto the plane
	public static Vector3 getProjection(Vector3 origin, Vector3 point, Vector3 normal, Vector3 planePos, Vector3 planeNormal)
	{
		// proj is the origin moved along the normal to the point's depth, so l is the
		// light-to-point depth and lp the light-to-plane depth; similar triangles give rp = r * lp
		// / l. Example: origin (0,0,0), point (1,0,5), plane at z 10, normal back gives l 5, lp
		// 10, rp 2r, result (2,0,10).
		Vector3 proj = origin - (Vector3.Dot(origin-point,normal) * normal);
		Vector3 projPlane = origin - (Vector3.Dot((origin - planePos),planeNormal) * planeNormal);
		
		float l = Vector3.Distance (origin, proj);
		float lp = Vector3.Distance (origin, projPlane);
		float r = Vector3.Distance (origin, point);
		float rp = 0;
		
		// A point at the light's own depth gives l near zero, and the point is returned unchanged
		// rather than dividing by it.
		if (!Mathf.Approximately (l, 0)) {
			rp = (lp * r) / l;
		} else {
			return point;
		}
		Vector3 rDir = point - origin;
		rDir.Normalize ();
		return origin + (rDir * rp);
	}

	public GameObject initilizeShadow(EntityScript entity){
        // Returns null when shadows are off, so callers must handle a missing shadow object.
        if (!castShadows) {
            return null;
        }
		GameObject go = new GameObject ();
		go.transform.rotation = entity.gameObject.transform.rotation;
		go.transform.position = entity.gameObject.transform.transform.position;
		go.transform.parent = entity.gameObject.transform;
		go.name = EntityScript.SHADOW_NAME_STRING;
		go.AddComponent<SpriteRenderer> ();
		SpriteRenderer spriteRenderer = go.GetComponent<SpriteRenderer> ();
		// Alpha is fixed at creation from the current intensities; updateShadow overwrites it
		// later.
		spriteRenderer.color = new Color (0, 0, 0, shadeIntesity * lightIntensity);
		spriteRenderer.sprite = entity.spriteRenderer.sprite;
		spriteRenderer.transform.localPosition = new Vector3 (0, 0, 10);
		Animator anim = entity.GetComponent<Animator> ();
		if (anim == null) {
			return go;
		} else {
			// The shadow gets its own Animator driven by the entity's controller, so its sprite
			// keeps following the entity's animation.
			spriteRenderer.gameObject.AddComponent<Animator>();
			Animator shadowAnimator = go.GetComponent<Animator> ();
			shadowAnimator.runtimeAnimatorController = entity.spriteAnimator.runtimeAnimatorController;
		}

		return go;
	}
    
	public void drawRays()
	{

		// Draws debug lines from the light to a 15 x 15 grid of viewport points and to both view
		// corners, all at the plane's z.
		Vector3 worldUpperRightCorner = Camera.main.ViewportToWorldPoint (Vector3.one);
		Vector3 worldLowerLeftCorner = Camera.main.ViewportToWorldPoint (Vector3.zero);
		float numColumns = 15;

		for(int i = 0; i < numColumns; ++i)
		{
			for(int j = 0; j < numColumns; ++j)
			{
				Vector3 worldPoint = Camera.main.ViewportToWorldPoint(new Vector3(i*(1f/numColumns), j*(1f/numColumns), planePosition.z));
				Debug.DrawLine(transform.position, new Vector3(worldPoint.x, worldPoint.y, planePosition.z));
			}
		}
		Debug.DrawLine (transform.position, new Vector3(worldUpperRightCorner.x, worldUpperRightCorner.y, planePosition.z));
		Debug.DrawLine (transform.position, new Vector3(worldLowerLeftCorner.x, worldLowerLeftCorner.y, planePosition.z ));
	}

	private bool isOnTheLeftOfTheScreen(){
        // True only when the whole light circle lies past the left edge of the camera view.
        if (transform.position.x < Camera.main.ViewportToWorldPoint(Vector3.zero).x - lightRadius) {
            return true;
        }
        return false;
    } 
    
    private bool isOutOfScreen(){
        Vector3 bottomRight = Camera.main.ViewportToWorldPoint(Vector3.one);        
		// The left and bottom bounds are the negated upper-right corner, so the box is symmetric
		// about the world origin.
		if (transform.position.x + lightRadius < -bottomRight.x || transform.position.y + lightRadius < -bottomRight.y || transform.position.x - lightRadius > bottomRight.x || transform.position.y - lightRadius > bottomRight.y) {
            return true;
        }
        return false;
    }

	private IEnumerator changeShadeIntensityCoroutine(float factor, float speed, float delay){
		yield return new WaitForSeconds (delay);
		// MoveTowards lands exactly on the target, so the exact float comparison ends the loop,
		// provided speed is positive.
		while (!Equals (factor, shadeIntesity)) {
			shadeIntesity = Mathf.MoveTowards(shadeIntesity, factor, Time.deltaTime * speed);
			yield return null;
		}
	}

	private IEnumerator fadeShadeIntensityCoroutine(float speed){
		while (!Equals (0f, shadeIntesity)) {
			shadeIntesity = Mathf.MoveTowards(shadeIntesity, 0, Time.deltaTime * speed);
			yield return null;
		}
		// After the fade reaches zero the whole light is deactivated.
		gameObject.SetActive (false);
	}

	public void changeShadeIntensity(float factor, float speed, float delay)
	{
		StartCoroutine (changeShadeIntensityCoroutine(factor, speed, delay));
	}

	public void fadeShadeIntensity(float speed)
	{
		StartCoroutine (fadeShadeIntensityCoroutine (speed));
	}

	private IEnumerator flareColorCoroutine(Color targetColor, float speed, float delay)
	{
		yield return new WaitForSeconds (delay);
		// Lerp by a per-frame fraction closes the gap geometrically; the loop stops once Unity's
		// Color equality treats the two as equal.
		while (targetColor != flareColor) {
			Color newColor = Color.Lerp(flareColor, targetColor, Time.deltaTime * speed);
			setFlareColor(newColor);
			yield return null;
		}
	}

	public void changeFlareColor(Color target, float speed, float delay = 0){
		StartCoroutine (flareColorCoroutine(target, speed, delay));
	}

	public void setFlareColor(Color color){
		for (int i = 0; i < flareSprites.Length; ++i) {
			flareSprites[i].color = color;
		}
		flareColor = color;
	}

	/// <summary>
	/// Static, so every light shares it; entries are keyed by instance id of the source material
	/// and of its clone.
	/// </summary>
	public static Dictionary<int, Material> materialDic = new Dictionary<int, Material> ();

    public void updateShadow(SpriteRenderer currentObjectSprite, SpriteRenderer currentShadowSprite, Transform shadowTransform){
        if(!castShadows){
            return;
        }

		if (currentObjectSprite.sprite == null) {
			return;
		}

        // Visibility depends on the light's circle being on screen, not on where the object is.
        if (isOutOfScreen()) {
            currentShadowSprite.gameObject.SetActive(false);
        } else {
            currentShadowSprite.gameObject.SetActive(true);
        }

        if(isOutOfScreen()){
            return ;
        }

		if (shader) {
			// Storing the clone under its own id too means a renderer already holding a clone
			// reuses it instead of cloning again.
			int key = currentShadowSprite.sharedMaterial.GetInstanceID ();
            if (materialDic.ContainsKey(key))
            {
                currentShadowSprite.GetComponent<Renderer>().sharedMaterial = materialDic[key];
            }
            else
            {
                Material mat = new Material (currentShadowSprite.GetComponent<Renderer> ().sharedMaterial);
                mat.shader = shader;
                currentShadowSprite.GetComponent<Renderer> ().sharedMaterial = mat;
                materialDic[key] = mat;
                materialDic[mat.GetInstanceID ()] = mat;
            }
		}

        Vector3 lightPosition = transform.position;

        Vector3 objectCenter = currentObjectSprite.transform.position;
        Vector3 newPosition = getProjection(lightPosition, objectCenter, Vector3.back, planePosition, Vector3.back);
        // Shadows are pushed to world z 20 whatever the plane depth.
        currentShadowSprite.gameObject.transform.position = new Vector3(newPosition.x, newPosition.y, 20);

        Vector3 bCenter = getProjection(lightPosition, currentObjectSprite.bounds.center, Vector3.back, planePosition, Vector3.back);

        // rpCorner / dpCorner is the magnification k from the projection; the two corner offsets
        // differ by (-size_x * k, size_y * k), so the scale below works out to (k, k), e.g. k 2
        // doubles the shadow.
        float dpCorner = Vector3.Distance(lightPosition, currentObjectSprite.bounds.center);
        float rpCorner = Vector3.Distance(lightPosition, bCenter);

        float size_x = currentObjectSprite.sprite.bounds.size.x;
        float size_y = currentObjectSprite.sprite.bounds.size.y;

		Vector3 newRightCorner = bCenter + new Vector3 (size_x * rpCorner / dpCorner, 0, 0);
		Vector3 newLeftCorner = bCenter + new Vector3 (0, size_y * rpCorner / dpCorner, 0);

        currentShadowSprite.gameObject.transform.localScale = new Vector2(Mathf.Abs((newLeftCorner.x - newRightCorner.x)) / currentObjectSprite.sprite.bounds.size.x,
            Mathf.Abs((newLeftCorner.y - newRightCorner.y)) / currentObjectSprite.sprite.bounds.size.y);

        //attenuation using distance
        if (useAttenuation)
        {
            Vector2 p1 = shadowTransform.position;
            Vector2 p2 = transform.position;
            // Distance is measured in 2D as a fraction of the radius, capped at 1; past 0.9 the
            // shadow is cleared, otherwise alpha falls linearly, e.g. distance 3 with radius 10
            // gives 0.7 * shadeIntesity * lightIntensity.
            float ret = Vector2.Distance(p1, p2) / lightRadius;
            ret = ret > 1 ? 1 : ret;
            if (ret > 0.9f)
            {
                currentShadowSprite.color = Color.clear;
            }
            else
            {
                currentShadowSprite.color = new Color(currentShadowSprite.color.r, currentShadowSprite.color.g, currentShadowSprite.color.b, (1 - ret) * shadeIntesity * lightIntensity);
            }
        }
        else
        {
            currentShadowSprite.color = new Color(currentShadowSprite.color.r, currentShadowSprite.color.g, currentShadowSprite.color.b, shadeIntesity * lightIntensity);
        }
    }
}
