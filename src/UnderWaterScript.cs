/*
 * Trigger for an underwater section. On trigger it plays the background animation and starts
 * goDown. goDown waits 1 s, blends to the underwater mixer snapshot over 3 s, and 5 s later sets
 * hero speed to 600 and flags the object for removal. While active, each update sets hero speed to
 * 600 × speedFactor whenever the hero is below farWater.
 */
using UnityEngine;
using System.Collections;

public class UnderWaterScript : TriggerBaseScript
{
    public float speedFactor;
    public Animator bgAnimtor;
    public GameObject farWater;
    public UnityEngine.Audio.AudioMixerSnapshot underWaterSnapShot;
    private bool killYourSelf;

    void slowDownHero()
    {
        HeroScript.player.speed *= speedFactor;
    }

    void slowDownProjectiles()
    {
        // Inactive shots are included. Boomerang and shield shots take the factor through their
        // own field; every other shot has speed and initialSpeed multiplied, so repeated calls
        // compound.
        BaseShotScript[] shots = ProjectileManagerScript.instance.GetComponentsInChildren<BaseShotScript>(true);
        foreach (BaseShotScript shot in shots)
        {
            if (shot is BumerangueShotScript)
            {
                shot.GetComponent<BumerangueShotScript>().speedFactor = speedFactor;
                shot.GetComponent<BumerangueShotScript>().updateSpeed(0);
            }
            else if (shot is EscudoScript)
            {
                shot.GetComponent<EscudoScript>().speedFactor = speedFactor;
            }
            else
            {
                shot.speed *= speedFactor;
                shot.initialSpeed *= speedFactor;
            }
        }
    }

    IEnumerator goDown()
    {
        yield return new WaitForSeconds(1);
        underWaterSnapShot.TransitionTo(3f);
        yield return new WaitForSeconds(5);
        HeroScript.player.speed = 600;
        killYourSelf = true;
    }

    protected override void onTriggered()
    {
        StartCoroutine(goDown());
        bgAnimtor.Play("UnderwaterAnimation");
    }

    protected override void onTriggerUpdate()
    {
        if (HeroScript.player.transform.position.y < farWater.transform.position.y)
        {
            HeroScript.player.speed = 600 * speedFactor;
        }
        // In the same update, the depth check runs first, so a hero still below farWater keeps the
        // reduced speed when this object is destroyed.
        if (killYourSelf)
            Destroy(gameObject);
    }
}
