/*
 * Animates a boss intro background by sliding three objects from off-screen start positions to
 * rest positions. presentation places them at their starts and rearms the slide. After currentTime
 * passes 0.5 s, Update moves each one by speed per second until it reaches its limit, snaps it
 * exactly onto that limit and sets its ready flag. showNow halts the movement wherever the objects
 * are, and endPresentation snaps all three to rest at once.
 */
using UnityEngine;

public class SpaceBossBackgroundScript : MonoBehaviour
{
    public GameObject nevoaEspacial, buracoNegro, galaxia;
    public float speed;

    bool isFinishedInit;
    float currentTime;
    /// <summary>
    /// Index 0 is nevoaEspacial, 1 is buracoNegro and 2 is galaxia. presentation does not clear
    /// these flags.
    /// </summary>
    bool[] ready = new bool[3];


    public void presentation()
    {
        nevoaEspacial.transform.localPosition = new Vector3(0, 622, nevoaEspacial.transform.localPosition.z);
        buracoNegro.transform.localPosition = new Vector3(0, -498, buracoNegro.transform.localPosition.z);
        galaxia.transform.localPosition = new Vector3(1053, 58, galaxia.transform.localPosition.z);
        currentTime = 0;
        isFinishedInit = false;
    }

    public void showNow()
    {
        isFinishedInit = true;
    }

	// Update is called once per frame
	void Update () {
        // The else branch also runs after showNow, so time keeps counting but nothing moves.
        if (isFinishedInit == false && currentTime > 0.5f)
        {
            if (nevoaEspacial.transform.localPosition.y > 77)
            {
                nevoaEspacial.transform.Translate(Vector3.down * Time.deltaTime * speed);
            }
            else
            {
                // Snapping to the limit undoes any overshoot from the last frame's step.
                nevoaEspacial.transform.localPosition = new Vector3(nevoaEspacial.transform.localPosition.x, 77, nevoaEspacial.transform.localPosition.z);
                ready[0] = true;
            }

            if (buracoNegro.transform.localPosition.y < -70)
            {
                buracoNegro.transform.Translate(Vector3.up * Time.deltaTime * speed);
            }
            else
            {
                buracoNegro.transform.localPosition = new Vector3(buracoNegro.transform.localPosition.x, -70, buracoNegro.transform.localPosition.z);
                ready[1] = true;
            }

            if (galaxia.transform.localPosition.x > 376)
            {
                // This moves in world space, while the stop test and the snap use localPosition.
                galaxia.transform.position += Vector3.left * Time.deltaTime * speed;
            }
            else
            {
                galaxia.transform.localPosition = new Vector3(376, galaxia.transform.localPosition.y, galaxia.transform.localPosition.z);
                ready[2] = true;
            }
        }
        else
        {
            currentTime += Time.deltaTime;
        }
	}

    public void endPresentation()
    {
        nevoaEspacial.transform.localPosition = new Vector3(nevoaEspacial.transform.localPosition.x, 77, nevoaEspacial.transform.localPosition.z);
        ready[0] = true;
        buracoNegro.transform.localPosition = new Vector3(buracoNegro.transform.localPosition.x, -70, buracoNegro.transform.localPosition.z);
        ready[1] = true;
        galaxia.transform.localPosition = new Vector3(376, galaxia.transform.localPosition.y, galaxia.transform.localPosition.z);
        ready[2] = true;
    }
}
