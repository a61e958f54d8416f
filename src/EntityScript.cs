/*
 * Keeps a sprite-based game entity's team, state and hit points, and drives its visuals. It uses
 * either an ex2D exSprite or a Unity SpriteRenderer, and optionally a set of child sprites. Start
 * can build a darkened copy of the sprite as a "_shadow" child, or attach an EntityShadowScript.
 * The animation, trigger, bool and playback calls then pass each change to the main animator, the
 * shadow copy and the attached shadow script. Bounds, colour and screen-position queries read the
 * same cached components, so they depend on Start, the lazy getters or initShadow having filled
 * those caches first.
 */
using UnityEngine;

/// <summary>
/// Base entity component; virtual members such as bounds, getEntityBounds, postSyncShadow and
/// playDefaultAnimation let subclasses swap in their own geometry and shadow handling.
/// </summary>
public class EntityScript : MonoBehaviour
{
    /// <summary>
    /// Name given to the generated shadow object; colour and bounds loops compare child names
    /// against it so the shadow is left out.
    /// </summary>
    public static string SHADOW_NAME_STRING = "_shadow";

    // Sprite
    SpriteRenderer _spriteRenderer;
    SpriteRenderer _shadowSpriteRenderer;

    Animator _spriteAnimator;
    Animator _shadowSpriteAnimator;

    protected exSprite _sprite;

    exSpriteAnimation _spriteAnimation;
    exSpriteAnimation _shadowSpriteAnimation;

    /// <summary>
    /// Set only by initShadow once a shadow renderer exists; syncShadow and reinitShadow do nothing
    /// while it is false, and initShadow will not build a second shadow.
    /// </summary>
    bool _hasInitedShadow = false;

    /// <summary>
    /// Set in Start when willInitDynamicShadow is on, or by bidnDynamicShadow; when set, animation
    /// calls are also forwarded to it.
    /// </summary>
    protected EntityShadowScript _entityShadow;

    public enum EntityState
    {
        NONE,
        DEAD,
        RESPAWN,
        INVULNERABLE,
    };

    public EntityState entityState;

    public enum TeamType
    {
        ALLIES,
        ENEMIES,
        NONE,
    }

    /// <summary>
    /// isOppositeTeam compares this value only; NONE is not treated specially.
    /// </summary>
    public TeamType team;

    /**
     * Basic sprite attributs
     */
    public int hp;

    //shadow
    public GameObject shadowObject;
    /// <summary>
    /// Either willInitShadow or willInitDynamicShadow makes Start call initShadow; the dynamic flag
    /// also adds an EntityShadowScript and turns off the per-frame syncShadow in Update.
    /// </summary>
    public bool willInitShadow = false;
    public bool willInitDynamicShadow = false;
    public bool autoUpdateShadow = false;

    //children sprite

    public bool hasChildrenSprite = false;

    protected exSprite[] _childrenSprites; // 如果是true用这个，存3d模型的所有子sprite

    protected SpriteRenderer[] _childrenSpriteRenderer; // 用2d sprite时用这个。

    public exSpriteAnimation spriteAnimation
    {
        get
        {
            if (_spriteAnimation == null)
            {
                _spriteAnimation = GetComponent<exSpriteAnimation>();
            }
            return _spriteAnimation;
        }
    }

    /// <summary>
    /// Reads from shadowObject, which may be set in the inspector; stays null until shadowObject
    /// exists and carries an exSpriteAnimation.
    /// </summary>
    public exSpriteAnimation shadowSpriteAnimation
    {
        get
        {
            if (_shadowSpriteAnimation == null && shadowObject != null)
            {
                _shadowSpriteAnimation = shadowObject.GetComponent<exSpriteAnimation>();
            }
            return _shadowSpriteAnimation;
        }
    }

    public exSprite entitySprite
    {
        get
        {
            if (_sprite == null)
            {
                _sprite = GetComponent<exSprite>();
            }
            return _sprite;
        }
    }

    public SpriteRenderer spriteRenderer
    {
        get
        {
            if (_spriteRenderer == null)
            {
                _spriteRenderer = GetComponent<SpriteRenderer>();
            }
            return _spriteRenderer;
        }
    }

    /// <summary>
    /// Reads and writes only the cached _spriteRenderer field, so it yields null until the
    /// spriteRenderer getter has run; setting it also swaps the shadow copy so both show the same
    /// frame.
    /// </summary>
    public Sprite sprite
    {
        get
        {
            if (_spriteRenderer)
            {
                return _spriteRenderer.sprite;
            }
            return null;
        }
        set
        {
            if (_spriteRenderer)
            {
                _spriteRenderer.sprite = value;
            }
            if (_shadowSpriteRenderer)
            {
                _shadowSpriteRenderer.sprite = value;
            }
        }
    }

    public exSprite[] childrenSprites
    {
        get
        {
            if (_childrenSprites == null)
            {
                _childrenSprites = GetComponentsInChildren<exSprite>();
            }
            return _childrenSprites;
        }
    }

    public SpriteRenderer[] childrenSpriteRenderer
    {
        get
        {
            if (_childrenSpriteRenderer == null)
            {
                _childrenSpriteRenderer = GetComponentsInChildren<SpriteRenderer>();
            }
            return _childrenSpriteRenderer;
        }
    }

    /// <summary>
    /// Only initShadow fills this, so it is null for entities without a generated shadow.
    /// </summary>
    public SpriteRenderer shadowSprite
    {
        get
        {
            return _shadowSpriteRenderer;
        }
    }

    public Animator spriteAnimator
    {
        get
        {
            if (_spriteAnimator == null)
            {
                _spriteAnimator = GetComponent<Animator>();
            }
            return _spriteAnimator;
        }
    }

    /// <summary>
    /// Prefers the ex2D sprite size; otherwise uses the cached renderer's world-space size, which
    /// is zero until that field has been filled.
    /// </summary>
    public virtual Vector2 bounds
    {
        get
        {
            if (entitySprite != null)
            {
                return new Vector2(entitySprite.width, entitySprite.height);
            }
            else if (_spriteRenderer != null)
            {
                return new Vector2(_spriteRenderer.bounds.size.x, _spriteRenderer.bounds.size.y);
            }
            return Vector2.zero;
        }
    }

    public virtual Vector2 viewportBounds
    {
        get
        {
            // The size vector is projected as if it were a point, and the origin's projection is
            // subtracted so the result is a span in viewport units rather than a position.
            Vector3 zero = Camera.main.WorldToViewportPoint(Vector3.zero);

            if (entitySprite)
            {
                return Camera.main.WorldToViewportPoint(new Vector2(entitySprite.width, entitySprite.height)) - zero;
            }
            else if (spriteRenderer)
            {
                return Camera.main.WorldToViewportPoint(new Vector2(spriteRenderer.bounds.size.x, spriteRenderer.bounds.size.y)) - zero;
            }
            return Vector2.zero;
        }
    }

    public virtual float width
    {
        get
        {
            if (entitySprite)
            {
                return entitySprite.width;
            }
            else if (spriteRenderer)
            {
                return spriteRenderer.bounds.size.x;
            }
            return 0;
        }   
    }
    public virtual float height
    {
        get
        {
            if (entitySprite)
            {
                return entitySprite.height;
            }
            else if (spriteRenderer)
            {
                return spriteRenderer.bounds.size.y;
            }
            return 0;
        }
    }

    public virtual float viewportWidth
    {
        get
        {
            // Projects a segment of length width along world x and takes the difference, giving
            // the share of the screen width it spans; e.g. a 2-unit sprite seen by a camera 20
            // units wide gives 0.1.
            return Camera.main.WorldToViewportPoint(Vector3.right * width).x - Camera.main.WorldToViewportPoint(Vector3.zero).x;
        }
    }

    public virtual float viewportHeight
    {
        get
        {
            return Camera.main.WorldToViewportPoint(Vector3.up * height).y - Camera.main.WorldToViewportPoint(Vector3.zero).y;
        }
    }

    /**
     * Functions
     */


    // Use this for initialization
    public void Start()
    {
        // Fills the child caches up front so deadAnimation and getSpriteColor, which read the
        // fields directly instead of the lazy getters, find them.
        if (hasChildrenSprite)
        {
            _childrenSprites = GetComponentsInChildren<exSprite>();
        }
        if (hasChildrenSprite)
        {
            _childrenSpriteRenderer = GetComponentsInChildren<SpriteRenderer>();
        }

        // The shadow copy is built for dynamic shadows too, before the EntityShadowScript is
        // added.
        if (willInitShadow || willInitDynamicShadow)
        {
            initShadow();
        }

        if (willInitDynamicShadow)
        {
            gameObject.AddComponent<EntityShadowScript>();
            _entityShadow = gameObject.GetComponent<EntityShadowScript>();
        }
    }

    protected void FixedUpdate()
    {
    }

    // Update is called once per frame
    protected void Update()
    {
        // Dynamic shadows are handled by EntityShadowScript, so the copied shadow is only
        // re-placed here for the static kind.
        if (autoUpdateShadow && !willInitDynamicShadow)
        {
            syncShadow();
        }
    }

    public void syncShadow()
    {
        // Re-applies rotation, the fixed (-20, -20, 20) world offset and parenting on every call,
        // so the shadow follows even if something moved or unparented it.
        if (_hasInitedShadow && shadowObject != null)
        {
            shadowObject.transform.rotation = transform.rotation;
            shadowObject.transform.position = transform.position + new Vector3(-20, -20, 20);
            shadowObject.transform.parent = gameObject.transform;

            postSyncShadow();
        }
    }

    /// <summary>
    /// Hook for subclasses, called only after syncShadow has repositioned the shadow.
    /// </summary>
    protected virtual void postSyncShadow() { }

    /// <summary>
    /// Reactivates and re-dresses an existing shadow without creating a new object; it needs
    /// initShadow to have succeeded first.
    /// </summary>
    public void reinitShadow()
    {
        if (!_hasInitedShadow)
        {
            return;
        }
        if (willInitShadow || willInitDynamicShadow)
        {
            shadowObject.SetActive(true);
            shadowObject.transform.rotation = transform.rotation;
            shadowObject.transform.position = transform.position + new Vector3(-20, -20, 20);
            shadowObject.transform.parent = gameObject.transform;
            shadowObject.name = SHADOW_NAME_STRING;

            //clone sprite component or sprite renderer
            if (_sprite != null)
            {
                exSprite s = shadowObject.GetComponent<exSprite>();
                s.SetSprite(entitySprite.atlas, entitySprite.index, false);
                s.color = new Color(0, 0, 0, 0.25f);
                s.scale = entitySprite.scale;
            }
            else if (_spriteRenderer != null)
            {
                SpriteRenderer s = shadowObject.GetComponent<SpriteRenderer>();
                s.sprite = spriteRenderer.sprite;
                s.color = new Color(0, 0, 0, 0.25f);
                // Resets the scale to 1 in the parent's space, so the shadow takes on the entity's
                // own scale.
                s.transform.localScale = new Vector3(1,1,1);
            }

           
        }
    }

    public void initShadow()
    {
        // Needs an exSprite or a SpriteRenderer; calling these getters here also fills their
        // caches for later use.
        if (entitySprite == null && spriteRenderer == null)
        {
            return;
        }

        if (_hasInitedShadow)
        {
            return;
        }
        //clone sprite component or sprite renderer

        if (entitySprite != null)
        {
            // Only logs; when the object also has a SpriteRenderer the shadow is still built from
            // it below.
            Debug.LogError("ex2D sprite not supported!");
        }
        if (spriteRenderer != null)
        {
            shadowObject = new GameObject(SHADOW_NAME_STRING);
            shadowObject.transform.rotation = transform.rotation;
            // Position and rotation are set in world space before parenting; the parent assignment
            // keeps the world pose, so the shadow ends 20 units left, down and back from the
            // entity.
            shadowObject.transform.position = transform.position + new Vector3(-20, -20, 20);
            shadowObject.transform.parent = gameObject.transform;
            shadowObject.transform.localScale = new Vector3(1, 1, 1);
            shadowObject.gameObject.SetActive(true);
            shadowObject.AddComponent<SpriteRenderer>();
            _shadowSpriteRenderer = shadowObject.GetComponent<SpriteRenderer>();
            _shadowSpriteRenderer.sprite = spriteRenderer.sprite;
            _shadowSpriteRenderer.color = new Color(0, 0, 0, 0.25f);
            // Marks the shadow as built before the animator step, so a missing Animator still
            // leaves a usable static shadow.
            _hasInitedShadow = true;

            // addAnimator for shadow
            _spriteAnimator = GetComponent<Animator>();
            if (_spriteAnimator != null)
            {
                shadowObject.AddComponent<Animator>();
                _shadowSpriteAnimator = shadowObject.GetComponent<Animator>();
                // The shadow shares the entity's controller so it plays the same states, with
                // events off so clip events are not raised a second time by the copy.
                _shadowSpriteAnimator.fireEvents = false;
                _shadowSpriteAnimator.runtimeAnimatorController = _spriteAnimator.runtimeAnimatorController;
            }
        }
    }

    /// <summary>
    /// Picks up an EntityShadowScript added by other code after Start, so later animation calls
    /// reach it.
    /// </summary>
    public void bidnDynamicShadow()
    {
        _entityShadow = GetComponent<EntityShadowScript>();
    }

    /// <summary>
    /// Uses the ex2D animation when present, otherwise the Animator; in both cases the clip is
    /// mirrored to the dynamic shadow script and the shadow copy.
    /// </summary>
    public void playAnimation(string clipName)
    {
        if (spriteAnimation != null)
        {
            spriteAnimation.Play(clipName);

            if (_entityShadow != null)
            {
                _entityShadow.playAnimation(clipName);
            }

            if (shadowSpriteAnimation != null)
            {
                shadowSpriteAnimation.Play(clipName);
            }

        }
        else if (spriteAnimator != null)
        {
            // Layer 0, normalized time 0, so the state restarts from its first frame even if it
            // was already playing.
            spriteAnimator.Play(clipName,0,0);

            if (_entityShadow != null)
            {
                _entityShadow.playAnimation(clipName);
            }

            if (_shadowSpriteAnimator != null)
            {
                _shadowSpriteAnimator.Play(clipName,0,0);
            }
        }
    }

    /// <summary>
    /// Does nothing unless the entity has an Animator; the shadow copy is reset only while its
    /// object is active and the animator enabled.
    /// </summary>
    public void resetAnimatorTrigger(string trigger)
    {
        if (spriteAnimator != null)
        {
            spriteAnimator.ResetTrigger(trigger);

            // entity shadow sprites
            if (_entityShadow != null)
            {
                _entityShadow.resetAnimatorTrigger(trigger);
            }

            if (_shadowSpriteAnimator != null && _shadowSpriteAnimator.isActiveAndEnabled)
            {
                _shadowSpriteAnimator.ResetTrigger(trigger);
            }


        }
    }

    /// <summary>
    /// Same gating as resetAnimatorTrigger: the main Animator must exist, and the shadow copy is
    /// only touched while active and enabled.
    /// </summary>
    public void setAnimatorTrigger(string trigger)
    {
        if (spriteAnimator != null)
        {
            spriteAnimator.SetTrigger(trigger);

            // entity shadow sprites
            if (_entityShadow != null)
            {
              _entityShadow.setAnimatorTrigger(trigger);
            }

            if (_shadowSpriteAnimator != null && _shadowSpriteAnimator.isActiveAndEnabled)
            {
                _shadowSpriteAnimator.SetTrigger(trigger);
            }
        }
    }

    /// <summary>
    /// Meant to run once per frame: it spins 400 degrees per second about x and drifts 100 units
    /// per second down and left, all scaled by Time.deltaTime.
    /// </summary>
    public void deadAnimation()
    {
        transform.Rotate(Vector3.right * Time.deltaTime * 400);
        transform.position = transform.position + Vector3.down * Time.deltaTime * 100;
        transform.position = transform.position + Vector3.left * Time.deltaTime * 100;

        Color color = getSpriteColor();
        // Alpha drops 0.8 per second, so a fully opaque sprite reaches zero after 1.25 s; the
        // value is not clamped and keeps falling below zero.
        setSpriteColor(new Color(color.r, color.g, color.b, color.a - Time.deltaTime * 0.8f));

        if (shadowObject != null && _shadowSpriteRenderer != null)
        {
            // The shadow fades at 0.4 per second, so from its starting alpha of 0.25 it reaches
            // zero after about 0.63 s.
            Color newColor = new Color(0, 0, 0, _shadowSpriteRenderer.color.a - Time.deltaTime * 0.4f);
            _shadowSpriteRenderer.color = newColor;
            syncShadow();
        }

        // child sprites fading

        if (hasChildrenSprite && _childrenSpriteRenderer != null)
        {
            for (int i = 0; i < _childrenSpriteRenderer.Length; i++)
            {
                SpriteRenderer sprite = _childrenSpriteRenderer[i];
                if (sprite == null)
                {
                    continue;
                }
                if (sprite.name != SHADOW_NAME_STRING)
                {
                    Color newColor = new Color(0, 0, 0, sprite.color.a - Time.deltaTime * 0.4f);
                    sprite.color = newColor;
                }
            }
        }
    }

    /**
     *  Vision Rect 
     */ 
    public virtual Rect getEntityBounds()
    {
        // With child sprites the box is the union of all children; exSprite children take priority
        // over SpriteRenderer children, and a zero rect is returned when neither list has entries.
        if (hasChildrenSprite)
        {
            Rect r = new Rect();
            if (childrenSprites.Length > 0)
            {
                // ex2D children give their rect relative to their own transform, so each child's
                // offset in the entity's local space is added before merging.
                r.min = childrenSprites[0].boundingRect.min + (Vector2)transform.InverseTransformPoint(childrenSprites[0].gameObject.transform.position);
                r.max = childrenSprites[0].boundingRect.max + (Vector2)transform.InverseTransformPoint(childrenSprites[0].gameObject.transform.position);

                for (int i = 1; i < childrenSprites.Length; i++)
                {
                    if (childrenSprites[i] == null)
                    {
                        continue;
                    }
                    Vector2 minB = childrenSprites[i].boundingRect.min + (Vector2)transform.InverseTransformPoint(childrenSprites[i].gameObject.transform.position);
                    Vector2 maxB = childrenSprites[i].boundingRect.max + (Vector2)transform.InverseTransformPoint(childrenSprites[i].gameObject.transform.position);

                    Vector2 min = r.min;
                    Vector2 max = r.max;

                    // Grows the box one edge at a time; e.g. children spanning (-1,-1)-(1,1) at
                    // local (0,0) and at local (3,0) merge to (-1,-1)-(4,1).
                    if (min.x > minB.x)
                    {
                        r.min = new Vector2(minB.x, r.min.y);
                    }
                    if (min.y > minB.y)
                    {
                        r.min = new Vector2(r.min.x, minB.y);
                    }
                    if (max.x < maxB.x)
                    {
                        r.max = new Vector2(maxB.x, r.max.y);
                    }
                    if (max.y < maxB.y)
                    {
                        r.max = new Vector2(r.max.x, maxB.y);
                    }
                }

                // Turns the merged local box into world space by adding the entity position; for
                // the example above with the entity at (10,5) this gives (9,4)-(14,6).
                r.min = r.min + new Vector2(transform.position.x, transform.position.y);
                r.max = r.max + new Vector2(transform.position.x, transform.position.y);

                return r;
            }
            else if (childrenSpriteRenderer.Length > 0)
            {
                // Renderer bounds are already in world space, so no offset is added in this
                // branch.
                r.min = childrenSpriteRenderer[0].bounds.min;
                r.max = childrenSpriteRenderer[0].bounds.max;

                for (int i = 1; i < childrenSpriteRenderer.Length; i++)
                {
                    SpriteRenderer minB = childrenSpriteRenderer[i];
                    if (minB == null)
                    {
                        continue;
                    }
                    r.min = new Vector2(Mathf.Min(r.min.x, minB.bounds.min.x), Mathf.Min(r.min.y, minB.bounds.min.y));
                    r.max = new Vector2(Mathf.Max(r.max.x, minB.bounds.max.x), Mathf.Max(r.max.y, minB.bounds.max.y));
                }
                return r;
            }

        }
        else
        {
            if (entitySprite)
            {
                // The sprite rect's centre is treated as an offset from the transform position,
                // and half the size is subtracted to get the lower-left corner.
                return new Rect(new Vector2(transform.position.x, transform.position.y) + entitySprite.boundingRect.center - (entitySprite.boundingRect.size * 0.5f), entitySprite.boundingRect.size);
            }
            else if (spriteRenderer != null)
            {
                return new Rect(spriteRenderer.bounds.min, spriteRenderer.bounds.size);
            }
        }
        return new Rect(0, 0, 0, 0);
    }

    public virtual bool isOutOfScreen()
    {
        // Top-right corner of the view in world space; the other two edges are taken as its
        // negation, so the test assumes the view is centred on the world origin.
        Vector3 sp = Camera.main.ViewportToWorldPoint(Vector3.one);
        Rect boundRect = getEntityBounds();
        Vector2 center = boundRect.center;
        // True only when the whole bounds rect lies past one edge; an entity still partly visible
        // is not out of screen.
        if (center.x + (boundRect.width / 2) < -sp.x || center.y + boundRect.height / 2 < -sp.y
           || center.x - boundRect.width / 2 > sp.x || center.y - boundRect.height / 2 > sp.y)
        {
            return true;
        }
        return false;
    }

    public bool isOnTheRightOfScreen()
    {
        // The entity counts as past the right edge once its centre is more than half its width
        // beyond it; the left, over and under checks below use the same half-size margin.
        if (getEntityCenterPosition().x > Camera.main.ViewportToWorldPoint(Vector3.right).x + getEntityBounds().width / 2)
        {
            return true;
        }
        return false;
    }

    public bool isOnTheLeftOfTheScreen()
    {
        if (getEntityCenterPosition().x < Camera.main.ViewportToWorldPoint(Vector3.zero).x - getSpriteWidth() / 2)
        {
            return true;
        }
        return false;
    }

    public bool isOverScreen()
    {
        if (getEntityCenterPosition().y > Camera.main.ViewportToWorldPoint(Vector3.up).y + getSpriteHeight() / 2)
        {
            return true;
        }
        return false;
    }

    public bool isUnderScreen()
    {
        if (getEntityCenterPosition().y < Camera.main.ViewportToWorldPoint(Vector3.zero).y - getSpriteHeight() / 2)
        {
            return true;
        }
        return false;
    }

    public bool isOnHorizontalPositionOfScreen(float factor)
    {
        Vector3 topRight = Camera.main.ViewportToWorldPoint(Vector3.one);
        Vector3 bottomLeft = Camera.main.ViewportToWorldPoint(Vector3.zero);
        Rect boundRect = getEntityBounds();
        // factor picks a line across the screen, clamped by Lerp to 0..1; e.g. edges at -10 and 10
        // with factor 0.25 give -5, plus half of a 2-unit width gives -4, so this is true while x
        // is below -4.
        if (transform.position.x < Mathf.Lerp(bottomLeft.x, topRight.x, factor) + boundRect.width / 2)
        {
            return true;
        }
        return false;
    }

    public bool isOnHorizontalPositionOfScreenReverse(float factor)
    {
        Vector3 topRight = Camera.main.ViewportToWorldPoint(Vector3.one);
        Vector3 bottomLeft = Camera.main.ViewportToWorldPoint(Vector3.zero);
        Rect boundRect = getEntityBounds();
        // Mirror of isOnHorizontalPositionOfScreen: the same threshold, with the pivot position
        // compared the other way.
        if (transform.position.x > Mathf.Lerp(bottomLeft.x, topRight.x, factor) + boundRect.width / 2)
        {
            return true;
        }
        return false;
    }

    public bool isOnVerticalPositionOfScreenGoingUp(float factor)
    {
        // Only the y of these viewport corners is used, so the x of 0 does not matter.
        Vector3 topRight = Camera.main.ViewportToWorldPoint(new Vector3(0, 1, 0));
        Vector3 bottomLeft = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, 0));
        Rect boundRect = getEntityBounds();
        // Uses the pivot position rather than the bounds centre, with half the bounds height added
        // to the lerped line.
        if (transform.position.y > Mathf.Lerp(bottomLeft.y, topRight.y, factor) + boundRect.height / 2)
        {
            return true;
        }
        return false;
    }

    public bool isOnVerticalPositionOfScreenGoingDown(float factor)
    {
        Vector3 topRight = Camera.main.ViewportToWorldPoint(new Vector3(0, 1, 0));
        Vector3 bottomLeft = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, 0));
        Rect boundRect = getEntityBounds();
        if (transform.position.y < Mathf.Lerp(bottomLeft.y, topRight.y, factor) + boundRect.height / 2)
        {
            return true;
        }
        return false;
    }

    public float getVerticalPosition(Vector3 position)
    {
        Vector3 bottomLeft = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, 0));
        // InverseLerp clamps to 0..1: 0 at the bottom edge and 1 at the top; e.g. edges at -5 and
        // 5 and y 0 give 0.5, and any y above the top gives 1.
        float value = Mathf.InverseLerp(bottomLeft.y, Camera.main.ViewportToWorldPoint(new Vector3(0, 1, 0)).y, position.y);
        return value;
    }

    public float getSpriteWidth()
    {
        return getEntityBounds().width;
    }

    public float getSpriteHeight()
    {
        return getEntityBounds().height;
    }

    public void lookAt(Vector3 point)
    {
        Vector3 vector = point - transform.position;
        // Rotates about z so local +x points at the target; a target straight above gives Atan2(1,
        // 0), i.e. 90 degrees.
        float transformRotate = Mathf.Atan2(vector.y, vector.x) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.AngleAxis(transformRotate, Vector3.forward);
    }

    public void setSpriteColor(Color color)
    {
        if (hasChildrenSprite)
        {
            // Uses the lazy getter, so the child list is filled on first use; the shadow and
            // children tagged NoChildrenSprite keep their own colour.
            for (int i = 0; i < childrenSpriteRenderer.Length; i++)
            {
                SpriteRenderer sprite = childrenSpriteRenderer[i];
                if (sprite != null && sprite.name != "_shadow" && sprite.gameObject.tag != "NoChildrenSprite")
                {
                    sprite.color = color;
                }
            }
        }
        else if (_spriteRenderer != null)
        {
            // Only the cached renderer field is used, so an entity with just an ex2D sprite is
            // left unchanged.
            _spriteRenderer.color = color;
        }
    }

    public Color getSpriteColor()
    {
        // Returns the first child colour found, checking exSprite children before renderers and
        // skipping the shadow; these fields are filled by Start, not by this call.
        if (hasChildrenSprite)
        {
            if (_childrenSprites != null)
            {
                for (int i = 0; i < _childrenSprites.Length; i++)
                {
                    exSprite s = _childrenSprites[i];
                    if (s != null && s.name != SHADOW_NAME_STRING)
                    {
                        return s.color;
                    }
                }
            }

            if (_childrenSpriteRenderer != null)
            {
                for (int i = 0; i < _childrenSpriteRenderer.Length; i++)
                {
                    SpriteRenderer sprite = _childrenSpriteRenderer[i];
                    if (sprite != null && sprite.name != SHADOW_NAME_STRING)
                    {
                        return sprite.color;
                    }
                }
            }
        }
        else
        {
            if (entitySprite != null)
            {
                return entitySprite.color;
            }
            if (_spriteRenderer != null)
            {
                return _spriteRenderer.color;
            }
        }
        // Fallback when no usable sprite is found, so callers always get a colour.
        return Color.white;
    }

    public Vector3 getEntityCenterPosition()
    {
        if (entitySprite != null)
        {
            // The sprite rect centre is added to the transform in x and y, while z is kept from
            // the transform.
            return new Vector3(transform.position.x + entitySprite.boundingRect.center.x, transform.position.y + entitySprite.boundingRect.center.y, transform.position.z);
        }
        else if (_spriteRenderer != null)
        {
            return _spriteRenderer.bounds.center;
        }

        return transform.position;
    }

    public bool isOppositeTeam(EntityScript obj)
    {
        // Any difference counts: an ALLIES entity is opposite to NONE, and two NONE entities are
        // not opposite.
        return !obj.team.Equals(team);
    }

    public bool isPlayingAnimation(string animationClip)
    {
        // These three helpers call straight into the ex2D animation and need an exSpriteAnimation
        // on the object.
        return spriteAnimation.IsPlaying(animationClip);
    }

    public string getDefaultAnimation()
    {
        return spriteAnimation.defaultAnimation.name;
    }

    public int getCurrentAnimationFrameIndex()
    {
        return spriteAnimation.GetCurFrameIndex();
    }

    /// <summary>
    /// Empty hook; subclasses supply their own default clip.
    /// </summary>
    public virtual void playDefaultAnimation()
    {
    }

    public void stopAnimation()
    {
        // Checks the cached animator field, which is filled by the spriteAnimator getter or by
        // initShadow; disabling it freezes the shadow copy together with the entity.
        if (_spriteAnimator != null)
        {
            _spriteAnimator.enabled = false;
            if (_shadowSpriteAnimator != null)
            {
                _shadowSpriteAnimator.enabled = false;
            }
        }
    }

    public void stopAnimationPlayback()
    {
        if (_spriteAnimator != null)
        {
            // Mirrors Animator playback mode to the shadow copy and the dynamic shadow script so
            // they stay in step with the entity.
            _spriteAnimator.StopPlayback();
            if (_shadowSpriteAnimator != null)
            {
                _shadowSpriteAnimator.StopPlayback();
            }

            if (_entityShadow != null)
            {
                _entityShadow.stopAnimationPlayback();
            }
        }
    }

    public void startAnimationPlayback()
    {
        if (_spriteAnimator != null)
        {
            _spriteAnimator.StartPlayback();
            if (_shadowSpriteAnimator != null)
            {
                _shadowSpriteAnimator.StartPlayback();
            }

            if (_entityShadow != null)
            {
                _entityShadow.startAnimationPlayback();
            }
        }
    }

    public void setAnimationBool(string name, bool flag)
    {
        if (_spriteAnimator != null)
        {
            // SetBool is only called on animators that report being initialized, so values sent
            // before that point are dropped rather than stored.
            if (_spriteAnimator.isInitialized)
            {
                _spriteAnimator.SetBool(name, flag);
            }
            if (_shadowSpriteAnimator != null)
            {
                if (_shadowSpriteAnimator.isInitialized)
                {
                    _shadowSpriteAnimator.SetBool(name, flag);
                }
            }

            if (_entityShadow != null)
            {
                _entityShadow.setAnimationBool(name, flag);
            }
        }
    }

    public static Color getSaturedRandomColor()
    {
        // Each channel is either 0 or 1, so only pure primary and secondary colours can come out.
        float r = UnityEngine.Random.value >= 0.5 ? 1f : 0f;
        float g = UnityEngine.Random.value >= 0.5 ? 1f : 0f;
        float b = UnityEngine.Random.value >= 0.5 ? 1f : 0f;

        // Black becomes red and white becomes yellow, so of the 8 equally likely draws red and
        // yellow each come out 2 times in 8, and green, blue, cyan and magenta 1 time in 8.
        if (r == 0 && g == 0 && b == 0)
        {
            r = 1;
        }
        else if (r == 1 && g == 1 && b == 1)
        {
            b = 0;
        }

        return new Color(r, g, b, 1f);
    }

    public static Color getColorForRadomHue(float s, float b)
    {
        Color color;
        // Hue comes from Random.value, which lies in 0..1; s and b are passed to HSBColor
        // unchanged.
        color = new HSBColor(UnityEngine.Random.value, s, b).ToColor();

        return color;
    }

}
