using UnityEngine;

/// <summary>
/// Cuida da gerência de sombras.
/// </summary>
public class ShadowManagerScript : MonoBehaviour
{
    /// <summary>
    /// The shadow offset.
    /// </summary>
    public static Vector2 shadowOffset;

    /// <summary>
    /// The shadow shear.
    /// </summary>
    public static Vector2 shadowShear;

    /// <summary>
    /// The shadow scale.
    /// </summary>
    public static Vector2 shadowScale;

    /// <summary>
    /// The shadow alpha.
    /// </summary>
    public static float shadowAlpha = 0.2f; 

    /// <summary>
    /// The shadow prefab.
    /// </summary>
    public static GameObject shadowPrefab;

}
