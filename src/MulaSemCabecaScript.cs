/*
 * Runs a mule enemy that moves constantly along its local right axis. Once a flame object is
 * assigned, it turns at each camera edge until it has made maxRuns runs. Then it destroys the
 * flame and marks itself out of camera. Defeat also destroys any flame still attached.
 */
using UnityEngine;

public class MulaSemCabecaScript : EnemyScript
{
	public GameObject cannon;
	public CannonScript cannonScript;

	public GameObject flame;

	public int maxRuns;
	public int numRuns;
    /// <summary>
    /// Set on the first update that finds `flame` non-null; edge turning only happens after that.
    /// </summary>
    private bool hasFlame;
    
    /// <summary>
    /// Which camera edge counts as the exit: true checks the left edge, false the right.
    /// </summary>
    bool exitLeft;
    bool hasEntered;

    public float speed;

	private float timer;

	protected override void onEnemyInit ()
	{
		// Counts the entering run, so maxRuns 3 gives two turns before leaving.
		numRuns = 1;
        exitLeft = true;
    }

	protected override void onEnemyActive ()
	{
		AudioManagerScript.instance.playAudio (audioClip, true);
		cannonScript = cannon.GetComponent<CannonScript>();
		cannonScript.shot();
    }

    public override void unregisterSounds()
    {
        AudioManagerScript.instance.unregisterSound(audioClip);
    }

    protected override void onEnemyFixedUpdate (float deltaTime)
	{
		//Constant speed when it enters
		transform.Translate(Vector3.right * speed * deltaTime);

        if(hasFlame)
        {
            // Viewport (0,0,0) and (1,1,1) converted to world space give the camera's left and
            // right edges.
            if ((transform.position.x > Camera.main.ViewportToWorldPoint(Vector3.one).x && !exitLeft) || (transform.position.x < Camera.main.ViewportToWorldPoint(Vector3.zero).x && exitLeft))
            {
                exitLeft = !exitLeft;
                if (numRuns < maxRuns)
                {
                    // A 180-degree turn about Y flips local right, so the same Translate now moves
                    // the other way.
                    transform.Rotate(Vector3.up, 180);
                    numRuns++;
                }
                else
                {
                    // After the last run, the flame is destroyed and cleared so onDefeated doesn't
                    // destroy it a second time.
                    if (flame != null)
                    {
                        flame.GetComponent<MulaFireScript>().onDestroyShot();
                        hasFlame = false;
                        flame = null;
                    }
                    deadCondition = DeadCondition.OUT_CAMERA;
                }
            }
        }
        else
        {
            if (flame != null)
            {
                hasFlame = true;
            }
        }
	}

	protected override void onDefeated ()
	{
		base.onDefeated ();

        if (flame != null)
        {
            flame.GetComponent<MulaFireScript>().onDestroyShot();
            hasFlame = false;
            flame = null;
        }
    }
}
