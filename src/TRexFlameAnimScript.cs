/*
 * Animates a flame sprite that grows upward from zero height and can later shrink away. Start
 * caches the sprite bounds and collapses the y scale. The first Update launches the grow coroutine
 * after a one-second wait, and fade runs the reverse. The optional FlameNoiseScript is enabled
 * only while the flame is at full height.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TRexFlameAnimScript: MonoBehaviour
{
    public bool started;

    public Bounds sprite;

    public float targetScaleHeight;

    public FlameNoiseScript noise;

    private void Start()
    {
        // Bounds are in the sprite's own units, so size.y times the y scale gives the local height
        // used for placement.
        sprite = GetComponent<SpriteRenderer>().sprite.bounds;
        transform.localScale = new Vector3(transform.localScale.x, 0, transform.localScale.z);
        transform.localPosition = new Vector3(transform.localPosition.x, 0, transform.localPosition.z);

        
        noise = GetComponent<FlameNoiseScript>();
        if (noise != null)
        {
            noise.enabled = false;
        }
    }
    IEnumerator showCoroutine()
    {

        yield return new WaitForSeconds(1f);

        while (transform.localScale.y < targetScaleHeight)
        {
            // Height grows one scale unit per second; for example, at scale 0.5 with sprite height
            // 4 the centre sits at local y 1.
            transform.localScale += Vector3.up * Time.deltaTime;
            // Shifting the centre up by half the scaled height times the sprite's world-unit height
            // keeps the bottom edge in place as it grows.
            transform.localPosition = new Vector3(transform.localPosition.x, (transform.localScale.y  / 2) * sprite.size.y, transform.localPosition.z);
            yield return null;
        }
        // Clamps the last step's overshoot so the height ends exactly at targetScaleHeight before
        // the noise resumes.
        transform.localScale = new Vector3(transform.localScale.x, targetScaleHeight, transform.localScale.z);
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
        
        while (transform.localScale.y > 0)
        {
            transform.localScale -= Vector3.up * Time.deltaTime;
            transform.localPosition = new Vector3(transform.localPosition.x, (transform.localScale.y / 2) * sprite.size.y, transform.localPosition.z);
            if (transform.localScale.y <= 0)
            {
                break;
            }
            yield return null;
        }
        transform.localScale = new Vector3(transform.localScale.x, 0, transform.localScale.z);
    }

    public void fade()
    {
        StartCoroutine(fadeCoroutine());
    
    }


    private void Update()
    {
        // If started is already true before the first frame, the grow animation never runs.
        if (!started)
        {
            started = true;
            transform.localScale = new Vector3(transform.localScale.x, 0, transform.localScale.z);
            StartCoroutine(showCoroutine());
        }
    }
}
