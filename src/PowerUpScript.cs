/*
 * Base for the power-up pickups: a spinning frame and a fixed powerUpType applied when the hero
 * touches it, after which the pickup is removed. It also defines the PowerUpType enum shared by
 * the roulette pickups and a static sweep that destroys pickups left of a given x.
 */
using UnityEngine;

public class PowerUpScript : EntityScript {

	public GameObject gotPowerUpEffect;
	public GameObject powerUpFrame; 
	public AudioClip gotPowerUpClip;
	public AudioClip changePowerUpClip;

	public float rotateSpeed;

	/// <summary>
	/// Order matters: the achievement code subtracts one from the int value, so NORMAL maps to 0
	/// and BLOWER to 6.
	/// </summary>
	public enum PowerUpType {
		NONE,
		NORMAL,
		BUMERANGUE,
		SHURIKEN,
		LIFE,
		MISSILE,
		BOMB,
		BLOWER
	}

	public PowerUpType powerUpType;

	protected void Start() {
		base.Start();
	}

	void FixedUpdate () {
		powerUpFrame.transform.Rotate (Vector3.forward * Time.deltaTime * rotateSpeed * Mathf.Rad2Deg);
	}

	public void OnTriggerEnter(Collider collider) {
		if (collider.gameObject == HeroScript.player.gameObject) {
			//do recoil animation 
			HeroScript.player.gotPowerUp ();

			//play the audio clip
			AudioManagerScript.instance.playAudio(gotPowerUpClip, false);


			// NORMAL has no case here, so a fixed NORMAL pickup is consumed without changing the
			// shot.
			switch (powerUpType) {
			case PowerUpType.NONE:
				break;
			case PowerUpType.BUMERANGUE:
				HeroScript.player.setBumerangueShot();
				break;
			case PowerUpType.SHURIKEN:
				HeroScript.player.setShurikenShot();
				break;
			case PowerUpType.MISSILE:
				HeroScript.player.setMissileShot();
				break; 
			case PowerUpType.BOMB:
				HeroScript.player.setBombShot();
				break; 
			case PowerUpType.BLOWER:
				HeroScript.player.setBlowerShot();
				break;
			case PowerUpType.LIFE:
				HeroScript.player.hp++;
				break;
			}
			
			//delete this prefab 
			Destroy (this.gameObject);
		} 
		else
			return;
	}

	/// <summary>
	/// Finds the active PowerUpScript objects in the scene, subclasses included, and destroys those
	/// whose x is below offset; e.g. offset 0 removes every one left of world x 0.
	/// </summary>
	public static void destroyPowerUpsBefore(float offset) {
		PowerUpScript[] powerUps = GameObject.FindObjectsOfType<PowerUpScript> (); 

		foreach(PowerUpScript power in powerUps) {
			if(power.transform.position.x < offset) {
				Destroy(power.gameObject); 
			}
		}
	}
}
