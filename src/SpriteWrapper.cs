using UnityEngine;

/// <summary>
/// Armazena um sprite que existe mesmo se eu ja o destrui-he, para que caso seja necessário recriá-lo!
/// O exemplo prático é quando recriamos o macaco, que carrega estes atributos para recriá-lo no tempo necessário
/// </summary>
public class SpriteWrapper<SpriteT>  {

	/// <summary>
	/// Never set here; it keeps its default unless something else assigns it.
	/// </summary>
	private SpriteT sprite; 

	public SpriteT getSprite()
	{
		return sprite;
	}

    public virtual float width()
    {
        return 0;
    }
}
