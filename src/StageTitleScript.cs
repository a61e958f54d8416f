/*
 * Shows a stage title on a GUIText, plus an optional shadow copy. After a delay the title fades
 * in, stays for a set time, fades out and then destroys its own GameObject. All timing runs in
 * FixedUpdate, using the public fields.
 */
using UnityEngine;

public class StageTitleScript : MonoBehaviour
{

    public string title;

    public GameObject titleText;
    public GameObject titleShadowText;
    public bool startVanish;
    public float timeToStart;
    public float timeShowing;
    public float currentTimeShowing;
    public float actualTime;
    public bool hasNoShadow;

    // Use this for initialization
    void Start()
    {
        // Sets the text and zeroes only the alpha, keeping the material's color, so the title
        // starts invisible.
        titleText.GetComponent<GUIText>().text = title;
        titleText.GetComponent<GUIText>().material.color = new Color(titleText.GetComponent<GUIText>().material.color.r, titleText.GetComponent<GUIText>().material.color.g, titleText.GetComponent<GUIText>().material.color.b, 0);
        if (!hasNoShadow)
        {
            titleShadowText.GetComponent<GUIText>().text = title;
            titleShadowText.GetComponent<GUIText>().material.color = new Color(titleShadowText.GetComponent<GUIText>().material.color.r, titleShadowText.GetComponent<GUIText>().material.color.g, titleShadowText.GetComponent<GUIText>().material.color.b, 0);
        }

        currentTimeShowing = 0f;

    }

    /// <summary>
    /// Changes alpha by speed per second and returns true once the main text reaches its end value:
    /// alpha at least 1 when speed is zero or more, at most 0 when it is negative. The shadow gets
    /// the same change but is not tested.
    /// </summary>
    private bool fadeText(float speed)
    {
        Color aux = titleText.GetComponent<GUIText>().material.color;
        aux = new Color(aux.r, aux.g, aux.b, aux.a + Time.deltaTime * speed);
        titleText.GetComponent<GUIText>().material.color = aux;


        if (!hasNoShadow)
        {
            Color aux2 = titleShadowText.GetComponent<GUIText>().material.color;
            aux2 = new Color(aux2.r, aux2.g, aux2.b, aux2.a + Time.deltaTime * speed);
            titleShadowText.GetComponent<GUIText>().material.color = aux2;
        }
        if (speed >= 0)
            return titleText.GetComponent<GUIText>().material.color.a >= 1.0f;
        else
            return titleText.GetComponent<GUIText>().material.color.a <= 0f;
    }

    /// <summary>
    /// Inside FixedUpdate, Time.deltaTime is the fixed step. At speed 0.5 and a 0.02 s step, alpha
    /// rises by 0.01 per step, so each fade takes 100 steps, or two seconds.
    /// </summary>
    void FixedUpdate()
    {

        // Until actualTime reaches timeToStart, only the delay counts up. After the fade-in
        // completes, startVanish is set and the title holds for timeShowing seconds before it
        // fades out.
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
