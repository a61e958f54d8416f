using UnityEngine;

/// <summary>
/// A SimpleShotScript whose own Start and Update bodies are empty.
/// </summary>
public class AguiaSimpleShotScript : SimpleShotScript
{
		// Use this for initialization
		void Start () {
	
		}
	
		// Update is called once per frame
		void Update () {
	
		}
}
