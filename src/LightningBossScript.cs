/*
 * Loops a lightning flash on a SpriteRenderer through a three-state cycle run in FixedUpdate.
 * INITING hides the sprite at scale zero. SCALLING grows the scale by speed and raises alpha by
 * alphaSpeed until the x scale reaches 1. FADE_OUT lowers alpha until it reaches zero, then flips
 * the object 180 degrees about y and starts over. Setting pause freezes the cycle in its current
 * state.
 */
using UnityEngine;

public class LightningBossScript : MonoBehaviour {

    public enum LigthingState
    {
        INITING,
        SCALLING,
        FADE_OUT
       
    }

    public LigthingState state;
    public float speed;
    public float alphaSpeed;
    public SpriteRenderer sprite;
    public bool pause; 


    // Use this for initialization
    void Start () {
        state = LigthingState.INITING;

        sprite = GetComponent<SpriteRenderer>();
	}
	
	// FixedUpdate is called every fixed framerate frame
	public void FixedUpdate () {
        if (pause)
            return;
        switch (state)
        {
            case LigthingState.INITING:
                // The reset takes one whole fixed step, during which the sprite is invisible.
                transform.localScale = Vector3.zero;
                sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 0);
                state = LigthingState.SCALLING;
                break;
            case LigthingState.SCALLING:
                transform.localScale += Vector3.one * Time.deltaTime * speed;
                sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, sprite.color.a + Time.deltaTime * alphaSpeed);
                // The scale is not clamped, so it can pass 1 by up to one step's growth.
                if (transform.localScale.x >= 1.0f)
                    state = LigthingState.FADE_OUT;
                break;
            case LigthingState.FADE_OUT:
                sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, sprite.color.a - Time.deltaTime * alphaSpeed);
                if(sprite.color.a <= 0)
                {
                    // The half turn about y draws each next flash mirrored relative to the last
                    // one.
                    transform.Rotate(Vector3.up * 180);
                    state = LigthingState.INITING;
                }
                break;

        }


	}
}
