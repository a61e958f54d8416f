/*
 * Shows a pulsing alert marker. setAlerted can play alertSound through AudioManagerScript, then
 * activates the object. Each FixedUpdate after that scales the marker between minimalScale and
 * one, and once lifeTime seconds have passed it hands the marker to
 * AlertManagerScript.recycleAlert. reset returns it to zero scale, GROWING and inactive, and Start
 * sets minimalScale before calling reset.
 */
using UnityEngine;

public class AlertScript : MonoBehaviour {
	
	
	public enum AlertaState {GROWING,SHRINKING};
	
	public AlertScript.AlertaState currentState;
	private Color originalColor;
	
	public Vector3 originalScale;
	public Vector3 minimalScale;
	
	public float speedBlink;
	
	public float speedGrowth;
	
	public AudioClip alertSound;

	public float lifeTime;
	public float timer;

	private bool alerted;

	private exSprite sprite;

	void Start () {
		minimalScale = new Vector3(.5f, .5f, 1f);
		reset();
	}

	public void reset() {
		transform.localScale = new Vector3(0, 0, 1);
		currentState = AlertaState.GROWING;
		alerted = false;
		timer = 0;
		gameObject.SetActive(false);
	}

	public void setAlerted(bool willPlaySound) {
		if(willPlaySound) AudioManagerScript.instance.playAudio(alertSound, false);
		alerted = true;
		gameObject.SetActive(true);
	}
	
	private void FixedUpdate() {
		if(alerted) {
			updateAlertTransform();
			
			timer+=Time.deltaTime;
			if(timer>lifeTime) {
				AlertManagerScript.instance.recycleAlert(this);
			}
		}
	}
	
	
	/// <summary>
	/// MoveTowards lands exactly on its target, so the equality checks below flip the direction.
	/// For example, with speedGrowth 2 and a 0.02 step, the scale grows from 0 to 1 in 25 steps. Z
	/// is 1 in every target, so it stays 1.
	/// </summary>
	public void updateAlertTransform()
	{
		switch(currentState)
		{
		case AlertaState.GROWING:
			transform.localScale = Vector3.MoveTowards(transform.localScale, Vector3.one, speedGrowth*Time.deltaTime);
			
			if(transform.localScale == Vector3.one)
			{
				currentState = AlertaState.SHRINKING;
			}
			
			break;
		case AlertaState.SHRINKING:
		
			transform.localScale = Vector3.MoveTowards(transform.localScale, minimalScale, speedGrowth*Time.deltaTime);

			if(transform.localScale == minimalScale)
			{
				currentState = AlertaState.GROWING;
			}
			
			break;
		}
	}
}
