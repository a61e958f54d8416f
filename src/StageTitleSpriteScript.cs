/*
 * Runs the same delayed fade-in, hold and fade-out as StageTitleScript, but on an exSpriteFont on
 * this object rather than a GUIText, using the inherited title and timing fields.
 */
using UnityEngine;

public class StageTitleSpriteScript : StageTitleScript
{

    private exSpriteFont spriteFont;

    // Use this for initialization
    void Start()
    {
        spriteFont = GetComponent<exSpriteFont>();
        // All three colors start transparent, with top and bottom white and the shadow black.
        spriteFont.topColor = new Color(1f, 1f, 1f, 0f);
        spriteFont.botColor = new Color(1f, 1f, 1f, 0f);
        spriteFont.shadowColor = new Color(0f, 0f, 0f, 0f);
        spriteFont.text = title;

        currentTimeShowing = 0f;

    }

    /// <summary>
    /// Top and bottom share one alpha, and the shadow's alpha moves by the same amount on its own
    /// track. Only the top alpha decides when a fade ends.
    /// </summary>
    private bool fadeText(float speed)
    {

        Color aux = spriteFont.topColor;
        aux = new Color(aux.r, aux.g, aux.b, aux.a + Time.deltaTime * speed);

        spriteFont.shadowColor = new Color(0f, 0f, 0f,  spriteFont.shadowColor.a + Time.deltaTime * speed);

        spriteFont.topColor = aux;
        spriteFont.botColor = aux;

        if (speed >= 0)
            return spriteFont.topColor.a >= 1.0f;
        else
            return spriteFont.topColor.a <= 0f;
    }

    /// <summary>
    /// Each fixed step at speed 0.5 changes alpha by half the step, for example 0.01 with a 0.02 s
    /// step, so each fade takes about two seconds.
    /// </summary>
    void FixedUpdate()
    {

        if (actualTime >= timeToStart)
        {
            if (!startVanish)
            {
                if (fadeText(0.5f))
                {
                    startVanish = true;
                }
            }


        }
        else
        {
            actualTime += Time.deltaTime;
            return;
        }

        if (startVanish)
        {
            currentTimeShowing += Time.deltaTime;
            if (currentTimeShowing >= timeShowing)
            {
                if (fadeText(-0.5f))
                {
                    GameObject.Destroy(gameObject);
                }
            }


        }
    }
}
