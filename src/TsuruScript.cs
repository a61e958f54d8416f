/*
 * Dialogue character that prints lines through the base text manager. When printNextLine returns
 * 5, it spawns the power-ups one at a time. When it returns 9, it waits for all of them to be
 * taken, then fades out and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class TsuruScript : TextManagerScript {

	public GameObject[] powerUps;
	public GameObject bodySprite;
	FadeSpriteScript fadeSprite;

	bool hasSpawnAllPowerups;

	void Start () {
		base.Start(); 
		hasSpawnAllPowerups = false;
		fadeSprite = bodySprite.GetComponent<FadeSpriteScript>();
	}
	
	void FixedUpdate () {
		if(readyToNextLine()) {
			switch(printNextLine()) {
			case 5:
				StartCoroutine("spawnPowerUps");
				break;
			case 9:
				StartCoroutine("vanish");
				break;
			}
		}
	}

	IEnumerator spawnPowerUps() {
		float waitTime = 0.2f; 
		// Activates powerUps from last to first and polls until each is destroyed, since a
		// destroyed object compares equal to null, before activating the next.
		for(int i = 1; i <= powerUps.Length; i++) {
			powerUps[powerUps.Length-i].SetActive(true);
			while(powerUps[powerUps.Length-i] != null){
				yield return new WaitForSeconds(waitTime);
			}

			// If the hero's cannon was paused, it is unpaused, then a 3-second wait follows and
			// later polls use 3 seconds.
			if(HeroScript.player.isPausedCannon) {
				HeroScript.player.isPausedCannon = false; 
				waitTime = 3f; 
				yield return new WaitForSeconds(waitTime); 
			}
		}

		while(powerUps[0] != null) 
			yield return new WaitForSeconds(3f);

		hasSpawnAllPowerups = true; 

	}

	IEnumerator vanish() {
		// Polls every half second, so the fade never starts while pickups remain.
		while(!hasSpawnAllPowerups) 
			yield return new WaitForSeconds(0.5f);

		fadeSprite.finalFadeOut(); 
		fadeSprite.setAlphaSpeed(0.2f); 
		yield return new WaitForSeconds(3f); 

		Destroy(this.gameObject);
	}
}
