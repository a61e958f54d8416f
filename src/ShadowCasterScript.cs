/*
 * Projects sprite shadows from this object, acting as a point light, onto a plane at
 * planePosition. initilizeShadow builds a shadow as a child of an entity: a black, low-alpha copy
 * of the entity's sprite that also gets copies of its animation clips. Each call to updateEntity
 * then places and sizes that shadow. It projects the entity's position and its mesh corners
 * through the light onto the plane, and fades the shadow by planar distance to the light.
 * getProjection is the shared ray-to-plane helper, and drawRays and OnDrawGizmos only draw debug
 * lines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShadowCasterScript : MonoBehaviour
{

    public ArrayList objects;
    public ArrayList shadows;
    public int numObjects;
    public GameObject shadowPrefab;
    public Vector3 planePosition;
    public Plane plane;
    public float lightRadius;
    public float shadeIntesity;

    private static Dictionary<string, Material> materialDictionary;

    // Use this for initialization
    void Start () {
        if (materialDictionary == null)
        {
            materialDictionary = new Dictionary<string, Material>();
        }
    }

    /// <summary>
    /// The wire sphere's radius is lightRadius scaled by the local z scale, while updateEntity
    /// fades against the unscaled lightRadius.
    /// </summary>
    private void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, lightRadius * transform.localScale.z);
    }

    /// <summary>
    /// Finds where the ray from origin through point meets the plane at planePos, by similar
    /// triangles. The distance from origin to the plane through point (hDist) relates to the
    /// distance to the target plane (vDist) as the distance to point (cDist) relates to the answer.
    /// Example with both normals (0,0,-1): origin (0,0,0), point (1,0,-2) and planePos (0,0,-4)
    /// give hDist 2, vDist 4, cDist √5 and proj 2√5, so the result is (2,0,-4).
    /// </summary>
    public static Vector3 getProjection(Vector3 origin, Vector3 point, Vector3 normal, Vector3 planePos, Vector3 planeNormal)
    {
        // Each of the two lines drops a perpendicular from origin: first onto the plane through
        // point, then onto the target plane.
        Vector3 interPlanePoint = origin - Vector3.Dot(origin - point, normal) * normal;
        Vector3 touchPoint = origin - Vector3.Dot(origin - planePos, planeNormal) * planeNormal;

        float hDist = Vector3.Distance(origin, interPlanePoint);
        float vDist = Vector3.Distance(origin, touchPoint);
        float cDist = Vector3.Distance(origin, point);

        float proj = 0;

        // If point lies in the plane through origin, the ray never reaches the target plane, so
        // proj stays 0 and origin itself is returned.
        if (hDist != 0) {
            proj = vDist * cDist / hDist;
        }
        Vector3 direction = point-origin;
        direction.Normalize();
        return origin + direction * proj;
    }

    /// <summary>
    /// Parenting the shadow to the entity makes it follow the entity, and the name marks it as the
    /// entity's shadow. The local position sets it 10 units from the entity along local z.
    /// </summary>
    public GameObject initilizeShadow(EntityScript entity) {
        GameObject shadow = Instantiate(shadowPrefab);
        shadow.transform.rotation = entity.gameObject.transform.rotation;
        shadow.transform.position = entity.gameObject.transform.position;
        shadow.transform.parent = entity.gameObject.transform;
        shadow.name = EntityScript.SHADOW_NAME_STRING;

        exSprite shadowSprite = shadow.GetComponent<exSprite>();
        shadowSprite.SetSprite(entity.entitySprite.atlas, entity.entitySprite.index);
        shadowSprite.color = new Color(0, 0, 0, 0.25f);
        shadowSprite.scale = entity.entitySprite.scale;
        shadowSprite.anchor = entity.entitySprite.anchor;
        shadowSprite.transform.localPosition = new Vector3(0, 0, 10);

        // Animation is mirrored only for entities that have an animator. The new animator's clip
        // list is cleared and then filled with the entity's clips one by one, and its default clip
        // is set only if at least one clip was added.
        exSpriteAnimation animationComponent = entity.GetComponent<exSpriteAnimation>();
        if (animationComponent != null)
        {
            shadowSprite.gameObject.AddComponent<exSpriteAnimation>();
            exSpriteAnimation shadowAnimator = shadow.GetComponent<exSpriteAnimation>();
            shadowAnimator.UpdateDefaultSprite(entity.entitySprite.atlas, entity.entitySprite.index);
            shadowAnimator.animations.Clear();
            if (animationComponent != null)
            {
                for (int i = 0; i < animationComponent.animations.Count; i++) {
                    shadowAnimator.AddAnimation(animationComponent.animations[i]);
                }
            }
            if (shadowAnimator.animations.Count > 0) {
                shadowAnimator.defaultAnimation = animationComponent.defaultAnimation;
            }
            shadowAnimator.playAutomatically = animationComponent.playAutomatically;
            if (shadowAnimator.playAutomatically) {
                shadowAnimator.PlayDefault();
            }
        }
        return shadow;
    }

    /// <summary>
    /// Draws a 15×15 fan of debug lines from the light to viewport points, using planePosition.z as
    /// the viewport depth.
    /// </summary>
    public void drawRays()
    {
        Vector3 topRight = Camera.main.ViewportToWorldPoint(Vector3.one);
        Vector3 bottomRight = Camera.main.ViewportToWorldPoint(Vector3.zero);
        float rayCount = 15;
        // Steps of 1/15 reach only 14/15 of the viewport, so the far corner is drawn separately
        // afterwards.
        for (int j = 0; j < rayCount; j ++) {
            for (int i = 0; i < rayCount; i++)
            {
                Vector3 worldBottomRight = Camera.main.ViewportToWorldPoint(new Vector3(j * (1 / rayCount), i * (1 / rayCount), planePosition.z));
                Debug.DrawLine(transform.position, new Vector3(worldBottomRight.x, worldBottomRight.y, planePosition.z));
            }
        }
        Debug.DrawLine(transform.position, new Vector3(topRight.x, topRight.y, planePosition.z));
        Debug.DrawLine(transform.position, new Vector3(bottomRight.x, bottomRight.y, planePosition.z));
    }

    /// <summary>
    /// Expects the entity's sprite and the shadow built for it by initilizeShadow, and is meant to
    /// run each time the shadow must follow the entity. The shadow centre goes to the projection of
    /// the entity's position, at a fixed z of 20.
    /// </summary>
    public void updateEntity(exSprite currentObjectSprite, exSprite currentShadowSprite) {
        Vector3 lightSource = transform.position;
        Vector3 touchPoint = currentObjectSprite.transform.position;
        Vector3 calculatedProjection = getProjection(lightSource, touchPoint, Vector3.back, planePosition, Vector3.back);

        currentShadowSprite.gameObject.transform.position = new Vector3(calculatedProjection.x, calculatedProjection.y, 20);
        currentShadowSprite.ForceUpdateMesh(currentShadowSprite.meshFilter.mesh);

        // Mesh.vertices returns a copy, so editing this array does not change the mesh; it only
        // measures the projected corners. Each local corner is offset by the entity position,
        // projected, and stored relative to the projected centre.
        Vector3[] vertices = currentObjectSprite.meshFilter.mesh.vertices;
        for (int i = 0; i < currentObjectSprite.meshFilter.mesh.vertices.Length; i++)
        {
            Vector3 p = vertices[i];
            Vector3 projection = getProjection(lightSource, p + touchPoint, Vector3.back, planePosition, Vector3.back);
            vertices[i] = projection - calculatedProjection;
            vertices[i] = new Vector3(vertices[i].x, vertices[i].y, planePosition.z);
        }

        // The debug lines and the width/height maths read indices 0 to 3, so the sprite mesh needs
        // at least four vertices in that corner order.
        Debug.DrawLine(vertices[0] + currentShadowSprite.transform.position, vertices[1] + currentShadowSprite.transform.position, Color.red);
        Debug.DrawLine(vertices[1] + currentShadowSprite.transform.position, vertices[2] + currentShadowSprite.transform.position, Color.green);
        Debug.DrawLine(vertices[2] + currentShadowSprite.transform.position, vertices[3] + currentShadowSprite.transform.position, Color.blue);

        float width = Mathf.Abs(vertices[1].x - vertices[0].x);
        float height = Mathf.Abs(vertices[1].y - vertices[2].y);
        // The scale is projected size over sprite size. For example, a 40-unit-wide sprite whose
        // corners project 60 apart gets an x scale of 1.5.
        currentShadowSprite.scale = new Vector2(width / currentObjectSprite.width, height / currentObjectSprite.height);

        Vector2 objectPos = currentObjectSprite.transform.position;
        Vector2 lightPos = transform.position;
        float lightDist = Vector2.Distance(objectPos, lightPos);
        // Alpha falls linearly with distance in the XY plane. With lightRadius 100, a distance of
        // 40 gives alpha 0.6 × shadeIntesity, and anything at 100 or beyond clamps to alpha 0.
        float normalized = lightDist / lightRadius;
        normalized = normalized > 1 ? 1 : normalized;
        currentShadowSprite.color = new Color(currentShadowSprite.color.r, currentShadowSprite.color.g, currentShadowSprite.color.b, (1 - normalized) * shadeIntesity);
    }
}
