/*
 * Enemy that moves through three phases: it enters moving against speed until it reaches
 * posChangeState on screen, then curves vertically toward the player's height, then dashes at ten
 * times speed with trails on. Each phase enables different child colliders, picked from filhos by
 * index.
 */
using UnityEngine;

public class Delta : EnemyScript
{
    public Delta.eStates estado;
    public Vector2 speed;
    public float posChangeState;

    protected float countTime;

    public ChildCollider[] filhos;

    public int id;
    public AudioSource ataqueAudioSound;

    public bool reverseDelta;

    public GameObject trail1;
    public GameObject trail2;

    public Sprite seekingSprite;
    public Sprite attackSprite;


    protected override void onEnemyInit()
    {
        // Children come in GetComponentsInChildren order and changeState uses indices 0 to 3, so
        // at least four are needed; all start disabled and take this enemy's team.
        filhos = GetComponentsInChildren<ChildCollider>();
        id = this.GetInstanceID();

        foreach (var filho in filhos)
        {
            filho.GetComponent<BoxCollider>().enabled = false;
            filho.team = team;
        }

        changeState(Delta.eStates.evEntra);

        countTime = 0;

    }

    protected override void onEnemyUpdate(float deltaTime)
    {
        updatePosition(deltaTime);

    }

    private void updatePosition(float deltaTime)
    {
        switch (estado)
        {
            case Delta.eStates.evEntra:



                if (isOnHorizontalPositionOfScreen(posChangeState))
                {
                    changeState(Delta.eStates.evRastreia);
                }

                // The position check comes before the move, so the switch happens on the first
                // update after the threshold is reached.
                transform.Translate(-1 * speed * deltaTime);

                break;

            case Delta.eStates.evRastreia:


                countTime += deltaTime;

                if (reverseDelta)
                {
                    // The step is per update, not scaled by deltaTime: the x step approaches -4
                    // and the y step starts at 10 and decays; at countTime 1 it is about (-2.67,
                    // 3.33).
                    transform.position += new Vector3(-4f * (1 - Mathf.Exp(-1.1f * countTime)), 10 * Mathf.Exp(-(1.1f * countTime)), 0);

                    if (HeroScript.player)
                    {
                        // The reversed variant rises and attacks once above the player; without a
                        // player it keeps curving.
                        if (transform.position.y > HeroScript.player.transform.position.y)
                        {
                            changeState(Delta.eStates.evAtaca);
                        }
                    }
                }
                else
                {
                    // Mirror of the reversed path, moving down and attacking once below the
                    // player.
                    transform.position += new Vector3(-4f * (1 - Mathf.Exp(-1.1f * countTime)), -10 * Mathf.Exp(-(1.1f * countTime)), 0);

                    if (HeroScript.player)
                    {
                        if (transform.position.y < HeroScript.player.transform.position.y)
                        {
                            changeState(Delta.eStates.evAtaca);
                        }
                    }
                }



                break;

            case Delta.eStates.evAtaca:

                // Trail activation runs only once, keyed on trail1.
                if (!trail1.activeInHierarchy)
                {
                    trail1.SetActive(true);
                    trail2.SetActive(true);
                }

                transform.Translate(-1 * speed * deltaTime * 10f);

                break;

        }

    }

    public void EnemyUpdate()
    {
    }

    public enum eStates { evEntra, evRastreia, evAtaca};



    public void changeState(Delta.eStates nEstado)
    {
        // There is no same-state check, so calling again replays the entry work.
        estado = nEstado;

        switch (estado)
        {

            case Delta.eStates.evEntra:

                // Entering uses collider 2, tracking swaps it for 3, and attacking swaps 3 for 0
                // and 1.
                filhos[2].GetComponent<BoxCollider>().enabled = true;

                playAnimation("tranquilo");

                break;

            case Delta.eStates.evRastreia:

                filhos[2].GetComponent<BoxCollider>().enabled = false;
                filhos[3].GetComponent<BoxCollider>().enabled = true;

                if (spriteRenderer)
                {
                    sprite = seekingSprite;
                }

                break;

            case eStates.evAtaca:

                filhos[3].GetComponent<BoxCollider>().enabled = false;

                filhos[0].GetComponent<BoxCollider>().enabled = true;
                filhos[1].GetComponent<BoxCollider>().enabled = true;

                if (spriteRenderer)
                {
                    sprite = attackSprite;
                }

                // The attack sound plays once, on entering the attack.
                ataqueAudioSound.Play();

                break;
        }

    }
}
