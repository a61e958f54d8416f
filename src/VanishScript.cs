/*
 * Waits three seconds, then fades the GUIText material's alpha and destroys the object once it is
 * fully transparent.
 */
using UnityEngine;

public class VanishScript : MonoBehaviour {
	public bool startVanish;
	private float timeToStart;
	private float actualTime;

	void Start () 
	{
		timeToStart = 3.0f;
		actualTime = 0.0f;

		if(this.transform.parent == null)
		{
			Debug.Log("Parent Null");
		}
		else
		{
			Debug.Log("Parent not Null");
		}
	}

	void Update () 
	{
		// Once actualTime reaches the limit it stops growing and startVanish stays set; setting
		// startVanish from outside skips the wait.
		if(actualTime >= timeToStart )
		{
			this.startVanish = true;
		}
		else
		{
			actualTime += Time.deltaTime;
		}


		if(this.startVanish)
		{
			// Alpha drops 0.5 per second, so fully opaque text disappears in two seconds.
			this.GetComponent<GUIText>().material.color = new Color(this.GetComponent<GUIText>().material.color.r,
			                                                        this.GetComponent<GUIText>().material.color.g,
			                                                        this.GetComponent<GUIText>().material.color.b,
			                                                        this.GetComponent<GUIText>().material.color.a-Time.deltaTime*0.5f);
			if(this.GetComponent<GUIText>().material.color.a<=0)
			{
				Destroy (this.gameObject);			
			}
		}

	}
}
