/*
 * Builds a random planet sprite at runtime. Start makes sure a SpriteRenderer exists and calls
 * rebuild. rebuild creates a square texture twice the radius wide and draws a noisy, smoothed
 * circular outline into it. Pixels inside the outline, tested with PickScript.pick2D, are colored
 * from two Perlin noise fields, and pixels outside are transparent. Each rebuild produces a new
 * shape and detail pattern.
 */
using UnityEngine;


public class ProceduralPlanetScript:MonoBehaviour
{
    public Color detailColor;
    public Color bgColor;
    public SpriteRenderer spriteRender;

    public int planetRadius;
    public float noiseScaleX;
    public float noiseScaleY;

    /// <summary>
    /// Samples a circle centered at (r, r), so it fits a texture whose origin is the corner. Points
    /// are spaced maxDeltaLength apart along the arc, so the angle step is arc/radius. Example: r
    /// 50 and arc 10 give 0.2 rad and floor(6.283/0.2) = 31 points. planetRadius must be greater
    /// than zero.
    /// </summary>
    private Vector2[] getCirclePolygon(int maxDeltaLength)
    {
        float maxLengthOfTheArch = maxDeltaLength;
        Vector2 circlePosition = new Vector2(planetRadius,planetRadius);
        float delta = maxLengthOfTheArch/planetRadius;
        int steps = Mathf.FloorToInt(Mathf.PI * 2 / delta);

        Vector2[] polygon = new Vector2[steps];

        delta = 0;
        for (int i=0; i<steps; i++)
        {
            float x = planetRadius * Mathf.Cos(delta);
            float y = planetRadius * Mathf.Sin(delta);

            polygon[i] = new Vector2(x, y) + circlePosition;

            delta += maxLengthOfTheArch / planetRadius;
        }

        return polygon;
    }

    /// <summary>
    /// Moves each point toward the center by a random 0..15 units. The outline only shrinks, so it
    /// stays inside the texture.
    /// </summary>
    public void addNoiseToPolygon(Vector2[] polygon,Vector2 center)
    {
        float maxRandom = 15;

        for (int i=0; i<polygon.Length; i++)
        {
            Vector2 lDirr = center - polygon[i];
            lDirr.Normalize();

            lDirr *= maxRandom * Random.value;

            polygon[i] += lDirr;
        }
    }

    /// <summary>
    /// Replaces each point with the mean of itself and the next four, wrapping past the end. The
    /// work is done in place, so points near the end average in entries at the start that were
    /// already smoothed. The wrap needs at least four points.
    /// </summary>
    public void smoothPolygon(Vector2[] polygon)
    {
        int n = 5;

        for (int i = 0; i < polygon.Length; i++)
        {
            Vector2 sum = Vector2.zero;

            for (int j = 0; j < n; j++)
            {
                if ((i + j) < polygon.Length)
                {
                    sum += polygon[(i + j)];
                }
                else
                {
                    sum += polygon[(i + j) - polygon.Length];
                }
            }
            sum /= n;

            polygon[i] = sum;

        }

    }


    private Texture2D createTexture(int width,int height)
    {
        // The last argument makes the texture linear, so the computed colors are stored without
        // sRGB conversion.
        Texture2D texture2D = new Texture2D(width, height,TextureFormat.RGBA32,false,true);

        Vector2[] mPolygon = getCirclePolygon(10);
        addNoiseToPolygon(mPolygon, new Vector2(planetRadius,planetRadius));
        smoothPolygon(mPolygon);

        // A random offset makes each rebuild sample a different area of the detail noise. The
        // background noise below has no offset, so its pattern repeats on every rebuild.
        Vector2 noiseStart = new Vector2(Random.Range(0.0f, 100000.0f),Random.Range(0.0f, 100000.0f));

        for (int i=0; i<width; i++)
        {
            for (int j=0; j<height; j++)
            {
                if (PickScript.pick2D(i, j, mPolygon))
                {
                    float x = (i);
                    float y = (j);
                    float noiseValue = Mathf.PerlinNoise(x * noiseScaleX + noiseStart.x, y * noiseScaleY + noiseStart.y);
                    float noiseBGValue = Mathf.PerlinNoise(x*0.8f, y*0.8f);
                    float noiseBGValueMin = noiseBGValue +0.2f;
                    // Background noise below 0.3 punches transparent holes. Otherwise the gray
                    // level is that noise plus 0.2, tinted by detailColor where the detail noise
                    // is above 0.4 and by bgColor elsewhere. Example: background 0.5 gives gray
                    // 0.7 times the chosen color.
                    if (noiseBGValue<0.3f)
                    {
                        texture2D.SetPixel(i, j, Color.clear);
                    }
                    else if (noiseValue>0.4f)
                    {
                        texture2D.SetPixel(i, j, new Color(noiseBGValueMin, noiseBGValueMin, noiseBGValueMin,1)*detailColor);
                    }
                    else
                    {
                        texture2D.SetPixel(i, j, new Color(noiseBGValueMin, noiseBGValueMin, noiseBGValueMin,1) * bgColor);
                    }
                }
                else
                {
                    texture2D.SetPixel(i, j, Color.clear);
                }
            }
        }

        // Apply uploads the SetPixel changes. Without it the sprite would show none of them.
        texture2D.Apply();
        return texture2D;
    }

    void Start()
    {

        spriteRender = GetComponent<SpriteRenderer>();

        if (spriteRender == null)
        {
            spriteRender = gameObject.AddComponent<SpriteRenderer>();
        }


        rebuild();
    }

    public void rebuild()
    {
        Texture2D texture2D = createTexture(planetRadius * 2, planetRadius * 2);

        // One pixel per world unit with a centered pivot, so the sprite spans planetRadius on each
        // side of the transform, matching the editor gizmo.
        Sprite sprite2D = Sprite.Create(texture2D, new Rect(0.0f, 0.0f, planetRadius * 2, planetRadius * 2), new Vector2(0.5f, 0.5f), 1);


        spriteRender.sprite = sprite2D;
    }

    void OnDrawGizmos()
    {
        // The wire sphere previews the size only in edit mode, before any sprite exists.
        if (!Application.isPlaying)
        {
            Gizmos.color = bgColor;
            Gizmos.DrawWireSphere(transform.position, planetRadius);
        }

    }

    void Update()
    {
        
    }
}
