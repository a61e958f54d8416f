using UnityEngine;

public class BaseSprite : MonoBehaviour
{
    /// <summary>
    /// The underlying exSprite of this component.
    /// </summary>
    public exSprite sprite
    {
        // GetComponent runs on each access, so callers in hot paths should cache the result.
        get { return GetComponent<exSprite>(); }
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
