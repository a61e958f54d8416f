/*
 * While the device is held landscape-right or W is held, time accumulates without resetting; past
 * 3 s in total, this switches the camera music, sets HeroScript.extraLife to 100 and removes only
 * this component.
 */
using UnityEngine;

public class CheatScript : MonoBehaviour {
	
	public float currentTime;
	public AudioClip music8bits;
	// Use this for initialization
	void Start () {
		currentTime=0;
	}
	
	// Update is called once per frame
	void Update () {

		if (Input.deviceOrientation == DeviceOrientation.LandscapeRight || Input.GetKey(KeyCode.W)) { 
			currentTime+=Time.deltaTime;
		} 
		
		if (currentTime > 3) {
			Camera.main.GetComponent<AudioSource>().clip = music8bits;
			Camera.main.GetComponent<AudioSource>().Play();
			HeroScript.extraLife=100;

			Destroy (this);
		}
	}
}
