/*
 * Drives a Delta variant that flies in, curves toward the player's height, then dashes while
 * firing both cannons. onEnemyUpdate runs this state machine over the base class's estado, speed,
 * countTime and trail fields.
 */
using UnityEngine;

public class ShootingDeltaScript : Delta 
{
	public GameObject CannonUp;
    public GameObject CannonDown;
    private CannonScript CannonUpScript;
    private CannonScript CannonDownScript;
    private float shotTimer;
    public float shotDelay;
    public Vector3 shotSpeed;
	
    protected override void onEnemyInit()
    {
        base.onEnemyInit();
        CannonUpScript = CannonUp.GetComponent<CannonScript>();
        CannonDownScript = CannonDown.GetComponent<CannonScript>();
        // Starting at 1 brings the first volley forward. With shotDelay 1.5, the first pair fires
        // about 0.5 s into evAtaca.
        shotTimer = 1;
    }

    protected override void onEnemyUpdate(float deltaTime)
    {
        updatePosition(deltaTime);
    }

    //override to set new position behaviour for Shooting Delta
    void updatePosition(float deltaTime)
    {
        switch (estado)
        {
            case eStates.evEntra:
                // The check comes before the move, so the frame that switches state still
                // advances.
                if (isOnHorizontalPositionOfScreen(posChangeState))
                {
                    changeState(eStates.evRastreia);
                }

                transform.Translate(-1 * speed * deltaTime);
                break;

            case eStates.evRastreia:
                countTime += deltaTime;

                if (reverseDelta)
                {
                    // This offset is added once per update without deltaTime scaling. At countTime
                    // 0 it is (0, 10); near countTime 1 it is about (-2.7, 3.3). The vertical step
                    // fades while the leftward step nears 4. reverseDelta climbs; the other branch
                    // descends.
                    transform.position +=  new Vector3(-4 * (1 - Mathf.Exp(-1.1f * countTime)), (10) * Mathf.Exp(-(1.1f * countTime)), 0);

                    // Without a player the enemy stays in this state.
                    if (HeroScript.player)
                        if (transform.position.y > HeroScript.player.transform.position.y)
                        {
                            changeState(eStates.evAtaca);
                        }
                }
                else
                {
                    transform.position +=  new Vector3(-4 * (1 - Mathf.Exp(-1.1f * countTime)), (-10) * Mathf.Exp(-(1.1f * countTime)), 0);

                    if (HeroScript.player)
                        if (transform.position.y < HeroScript.player.transform.position.y)
                        {
                            changeState(eStates.evAtaca);
                        }
                }
                break;

            case eStates.evAtaca:
                // Trails are turned on by the first attack frame that finds them inactive.
                if (!trail1.activeInHierarchy)
                {
                    trail1.SetActive(true);
                    trail2.SetActive(true);
                }

                shotTimer += deltaTime;
                if(shotTimer > shotDelay)
                {
                    CannonUpScript.shotWithSpeed(shotSpeed);
                    CannonDownScript.shotWithSpeed(shotSpeed);
                    shotTimer = 0;
                }
                // The dash runs at ten times the entry speed.
                transform.Translate(-1 * speed * deltaTime * 10);

                break;
        }
    }
}
