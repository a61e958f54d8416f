using UnityEngine;

/*
 * This script is used for scrolling textures on an object.
 */ 
public class SpriteMoveTexByOffsetScript : MonoBehaviour 
{
	public Vector2 textureSpeed;
	public bool isPaused = false;

	SpriteRenderer sprite;

	// Use this for initialization
	void Start () 
	{
		sprite = GetComponent<SpriteRenderer>();
	}

	void FixedUpdate()
	{
		if (isPaused != true)
		{ 
			var percentSpeed = GetPercentSpeed();

			this.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", this.GetComponent<Renderer>().material.mainTextureOffset + (Time.deltaTime * percentSpeed));
		}
	}

	// Get the percentage sizes to move depending on how large the background texture is
	public Vector2 GetPercentSpeed()
	{
		if (sprite != null)
		{
			// Converts world units per second into texture fractions: speed 2 on a sprite 4 units
			// wide moves the offset 0.5 per second.
			var percentX = textureSpeed.x / sprite.sprite.bounds.size.x;
			var percentY = textureSpeed.y / sprite.sprite.bounds.size.y;

			return new Vector2(percentX, percentY);
		}
		else
		{
			// Without a SpriteRenderer the texture stays still.
			return new Vector2(0, 0);
		}
	}

}
