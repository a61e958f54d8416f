using UnityEngine;

/// <summary>
/// Defining empty Start and FixedUpdate here hides the base class Start, so bgSprite stays null.
/// </summary>
public class StageZeroScript : BackgroundBaseScript
{
    public GameObject floatingClouds;


    // Use this for initialization
    void Start()
    {

    }

    // FixedUpdate is called every fixed framerate frame
    void FixedUpdate()
    {

    }
}
