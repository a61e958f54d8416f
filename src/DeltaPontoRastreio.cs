using UnityEngine;

/// <summary>
/// Empty placeholder behaviour with no logic.
/// </summary>
public class DeltaPontoRastreio : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    void FixedUpdate()
    {

    }
}
