/*
 * Applies the same grow-and-fade animation to an exSprite through its scale rather than the
 * transform. The first Update zeroes the height and, after one second, grows it at one unit per
 * second to targetScaleHeight, enabling the optional noise component only at full size. fade
 * disables the noise and shrinks the height back to zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TRexFlareScript : MonoBehaviour
{
    public bool started;

    public exSprite sprite;

    public float targetScaleHeight;

    public FlameNoiseScript noise;

    private void Start()
    {
        sprite = GetComponent<exSprite>();
        sprite.scale = new Vector2(sprite.scale.x, 0);

        noise = GetComponent<FlameNoiseScript>();
        if (noise != null)
        {
            noise.enabled = false;
        }
    }
    IEnumerator showCoroutine()
    {

        yield return new WaitForSeconds(1f);

        while (sprite.scale.y < targetScaleHeight)
        {
            sprite.scale += Vector2.up * Time.deltaTime;
            yield return null;
        }
        sprite.scale = new Vector2(sprite.scale.x, targetScaleHeight);
        if (noise != null)
        {
            noise.enabled = true;
        }
    }
    IEnumerator fadeCoroutine()
    {
        if (noise != null)
        {
            noise.enabled = false;
        }

        // Stops once the height reaches or passes zero; the line after the loop then pins it at
        // exactly 0.
        while (sprite.scale.y > 0)
        {
            sprite.scale -= Vector2.up * Time.deltaTime;
            if (sprite.scale.y <= 0)
            {
                break;
            }
            yield return null;
        }
        sprite.scale = new Vector2(sprite.scale.x, 0);
    }

    public void fade()
    {
        StartCoroutine(fadeCoroutine());

    }

    private void Update()
    {
        if (!started)
        {
            started = true;
            sprite.scale = new Vector2(sprite.scale.x, 0);
            StartCoroutine(showCoroutine());
        }
    }


}
