/*
 * Pickup that uses the roulette's cycling choice but reacts to allied entities. A dead collider is
 * ignored, and an allied companion that touches it only plays the pickup sound and removes it. The
 * hero gets the power-up currently shown applied, then the pickup is removed; this handler records
 * no achievement progress.
 */
using UnityEngine;


public class HeroUpPowerUpScript : PowerUpRouletteScript {

	void OnTriggerEnter(Collider collider) {
		// The entering collider must carry an EntityScript, since its state and team are read with
		// no null check.
		if(collider.GetComponent<EntityScript>().entityState.Equals(EntityScript.EntityState.DEAD))
			return; 

		if(collider.GetComponent<EntityScript>().team.Equals(EntityScript.TeamType.ALLIES)) {
			TsuruCompanionScript tsuruScript = collider.GetComponent<TsuruCompanionScript>();

			if(tsuruScript != null) {
				AudioManagerScript.instance.playAudio(gotPowerUpClip, false);
				Destroy(this.gameObject);
			}
			else if(collider.GetComponent<HeroScript>()) {
				HeroScript.player.gotPowerUp();

				//play the audio clip
				AudioManagerScript.instance.playAudio(gotPowerUpClip, false);

				// currentPowerUp is the index Update last stepped to, so the hero gets whichever
				// sprite is showing at contact; LIFE adds one hp instead of changing the shot.
				switch (powerupList[currentPowerUp]) {
				case PowerUpScript.PowerUpType.NONE:
					break;
				case PowerUpScript.PowerUpType.NORMAL:
					HeroScript.player.setDefaultShot();
					break;
				case PowerUpScript.PowerUpType.BUMERANGUE:
					HeroScript.player.setBumerangueShot ();
					break;
				case PowerUpScript.PowerUpType.SHURIKEN:
					HeroScript.player.setShurikenShot ();
					break;
				case PowerUpScript.PowerUpType.MISSILE:
					HeroScript.player.setMissileShot ();
					break;
				case PowerUpScript.PowerUpType.BOMB:
					HeroScript.player.setBombShot ();
					break;
				case PowerUpScript.PowerUpType.BLOWER:
					HeroScript.player.setBlowerShot ();
					break;
				case PowerUpScript.PowerUpType.LIFE:
					HeroScript.player.hp++;
					break;
				}
				
				Destroy(this.gameObject);
			}
		}

		else
			return; 
	}
}
