/*
 * Drives a power-up bar through its Animator: each state method records a value in currentState
 * and plays the matching clip, while SetFill and setInterrupted only set animator parameters.
 */
using UnityEngine;

public class UnfoldPowerUpBarScript: MonoBehaviour {
    /// <summary>
    /// 0
    /// vide
    /// 
    /// 1
    /// remplissage
    /// 
    /// 2
    /// arret en route
    /// 
    /// 3
    /// end filling
    /// 
    /// 4
    /// plein
    /// 
    /// </summary>

    Animator anim;
    public enum EStates
    {
        Empty,
        Filling,
        PausedFilling,
        EndFilling,
        Full
    }

    public EStates currentState;

    // Use this for initialization
    void Start () {
        // Every method below uses anim without a null check, so any of them called before Start
        // runs would throw.
        anim = GetComponent<Animator>();
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void StartFilling()
    {
        currentState=EStates.Filling;
        anim.Play("filling");
    }

    public void EmptyBar()
    {
        currentState = EStates.Empty;
        anim.Play("empty");
    }

    public void PauseFilling()
    {
        currentState = EStates.PausedFilling;
        anim.Play("midwaystop");
    }

    public void FullFill()
    {
        // This sets EndFilling rather than Full while the full-filling clip plays.
        currentState = EStates.EndFilling;
        anim.Play("full-filling");
    }

    public void SetFill(float p)
    {
        // p is passed through unclamped, so its range is whatever the animator's transitions
        // expect.
        anim.SetFloat("fillpercentage", p);
    }

    public void setInterrupted(bool b)
    {
        anim.SetBool("interrupted", b);
    }


}
