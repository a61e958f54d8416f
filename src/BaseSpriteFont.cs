using UnityEngine;

public class BaseSpriteFont : MonoBehaviour
{
    /// <summary>
    /// The underlying exSpriteFont of this component.
    /// </summary>
    public exSpriteFont spriteFont
    {
        // This is looked up on every access rather than cached.
        get { return GetComponent<exSpriteFont>(); }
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
