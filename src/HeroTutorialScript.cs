/*
 * Tutorial hero that fires a normal cannon, or a power cannon after charging. Charge starts the
 * charging particles and sound, and Update switches to the charged effect once the timer passes
 * MAX_TIME_CONCENTRANDO. MegaShoot fires the power cannon and stops every effect.
 */
using UnityEngine;

public class HeroTutorialScript : EntityScript {
	public float speed;
	public GameObject cannon;
	public GameObject powerCannon;
	public float MAX_TIME_CONCENTRANDO;
	public float timer;
	public GameObject bustingEffect;
	public GameObject bustedEffect;
	public AudioSource chargingAudioSound;
	public AudioSource chargedAudioSound;
	public bool isCharging;


	public HeroTutorialScript() {
	}
	
	private void Start() {
		base.Start ();
		
	}

	void Update(){
		if (isCharging) {
			timer += Time.deltaTime;
			// The comparison is strictly greater, so charging ends on the first frame past the
			// limit. Clearing isCharging makes the switch happen once per Charge.
			if (timer > MAX_TIME_CONCENTRANDO){
				isCharging = false;
				bustedEffect.GetComponent<ParticleSystem>().Play();	
				bustingEffect.GetComponent<ParticleSystem>().Stop();	
				chargingAudioSound.Stop();
				if(!chargedAudioSound.isPlaying){
					chargedAudioSound.Play();
				}
			}
		}
	}
	
	public void shoot() {
		cannon.GetComponent<CannonScript> ().shot ();
	}

	public void Charge(){
		bustingEffect.GetComponent<ParticleSystem>().Play();	
		chargingAudioSound.Play();
		timer = 0f;
		isCharging = true;
	}

	/// <summary>
	/// Fires whether or not charging finished; the isPlaying checks only stop effects that are
	/// still running.
	/// </summary>
	public void MegaShoot(){
		powerCannon.GetComponent<CannonScript> ().shot ();
		chargedAudioSound.Stop();
		isCharging = false;
		if (bustingEffect.GetComponent<ParticleSystem> ().isPlaying) {	
			bustingEffect.GetComponent<ParticleSystem> ().Stop ();	
			chargingAudioSound.Stop ();
		}
		if (bustedEffect.GetComponent<ParticleSystem> ().isPlaying) {	
			bustedEffect.GetComponent<ParticleSystem> ().Stop ();	
		}
	}
}
