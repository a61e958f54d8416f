/*
 * Roulette pickup that exists only once the game has been finished; otherwise it deactivates
 * itself in Start. It repeats the roulette's setup and overrides both achievement hooks. A pickup,
 * or leaving the screen, then stores a power-up achievement value instead of checking the
 * collected weapons.
 */
using UnityEngine;
using System;

public class PowerUpAchievementScript:PowerUpRouletteScript {

	void Start () {
		// A deactivated object gets no Update or trigger calls, so a locked pickup never moves or
		// can be taken.
		if (!GamePersistenceScript.hasFinishedGame ()) {
			gameObject.SetActive (false);
			return;
		}

		base.Start();

		for (int i = 0; i < transform.childCount; i++) {
			if(!transform.GetChild(i).name.Equals("PowerUp Frame"))
				transform.GetChild(i).gameObject.SetActive(false);
		}

		if (powerupList.Length != powerupSprites.Length)
			Debug.LogError ("Sprites array is different from powerup array in " + name);

		powerupSprites [0].SetActive (true);
		currentPowerUp = 0;

		hasEnteredScreen = false;

		speed.x *= UnityEngine.Random.Range (-1.0f, -0.5f);
		speed.y *= (Mathf.Sign (UnityEngine.Random.Range (-1.0f, 1.0f)) * UnityEngine.Random.Range (0.5f, 1.0f));
		
		UnityEngine.SpriteRenderer spriteR = frameObject.GetComponent<SpriteRenderer> ();
	}

	protected override void checkShotAchievement(PowerUpType powerup) {
		// Stores the enum value minus one, e.g. NORMAL (1) becomes 0 and BUMERANGUE (2) becomes 1.
		GamePersistenceScript.setCurrentPowerUpAchievement((int)powerup-1);
	}


	protected override void checkShotAchievementOnExit() {
		GamePersistenceScript.setCurrentPowerUpAchievement(0);
	}
}
