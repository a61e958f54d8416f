/*
 * Tile mover that also rides each sprite on a cosine wave. Every Update advances a phase offset
 * and replaces each sprite's local position: x moves left by speed × deltaTime, and y is the wave
 * height at the new x. Wrapping follows the scroll direction: positive speed pushes wrapped
 * sprites right by totalWidth and negative speed pulls them left. Unlike the base mover,
 * postOffset is not applied.
 */
using UnityEngine;

public class WaveSpritesMover : TilesSpritesMoverScript
{
    
    public float verticalSpeed;

    public float currentOffset;
    public float maxAmplitude;
    public float waveLength;

	// Use this for initialization
	void Start () {
        // The base Start builds the sprite list and totalWidth that the wave update relies on.
        base.Start();
    }

    public Vector3 getPositionInWave(Vector3 inPos)
    {
        float x = inPos.x - Time.deltaTime * speed;
        float height = getHeightInWave(x);
        
        return new Vector3(x, height, inPos.z);
    }

    public float getHeightInWave(float x)
    {
        // x is scaled by waveLength × 0.0001 to get radians. For example, waveLength 10 and x 1000
        // give 1 radian plus the phase, so with maxAmplitude 50 the height is 50 × cos(1), about
        // 27.
        float cos = Mathf.Cos(x * waveLength * 0.0001f + currentOffset);
        return maxAmplitude * cos;
    }

    void updateSprites()
    {
        // The phase grows by 0.01 radians per second, which makes the wave drift slowly
        // independently of the scroll.
        currentOffset += Time.deltaTime * 0.01f;

        for (int i = 0; i < tilesSprites.Length; i++)
        {
            SpriteRenderer sprite = tilesSprites[i];

            sprite.transform.localPosition = getPositionInWave(sprite.transform.localPosition);

            if (isAfterScreen(sprite))
            {
                Vector3 pos = sprite.transform.localPosition;
                if (isLoop)
                {
                    if (speed > 0)
                    {
                        sprite.transform.localPosition = new Vector3(totalWidth + pos.x, pos.y, pos.z);
                    }
                    else if(speed < 0)
                    {
                        sprite.transform.localPosition = new Vector3(pos.x - totalWidth, pos.y, pos.z);
                    }
                }
                else
                {
                    sprite.gameObject.SetActive(false);
                }
            }
            else if (isBeforeScreen(sprite))
            {
                sprite.gameObject.SetActive(false);
            }
            else if (!isEndOfTiles)
            {
                sprite.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Gizmos only draw when this is called from a gizmo callback. It traces 200 steps of 10 units
    /// from this object, each step also shifted by getPositionInWave's speed × deltaTime term, and
    /// during play marks each sprite with a 50-unit cube.
    /// </summary>
    public void drawGizmos()
    {
        Vector3 last = transform.position;
        for (int i = 0; i < 200; i++)
        {
            Vector3 current = getPositionInWave(last + Vector3.right*10f);
            Gizmos.color = Color.blue;
            Gizmos.DrawLine(last, current);
            last = current;
        }
        if (Application.isPlaying)
        {
            for (int i = 0; i < tilesSprites.Length; i++)
            {
                if (tilesSprites[i] != null)
                {
                    Gizmos.DrawCube(tilesSprites[i].transform.position, Vector3.one * 50);
                }
            }
        }
    }

	// Update is called once per frame
	void Update () {
        if (isPaused)
        {
            return;
        }

        updateSprites();
    }
}
