/*
 * Companion entity whose behaviour depends on currentState. In evPassingThrough it fires once,
 * when at mid-screen, as objectToAim's z angle crosses 13° within each 30° period, and then flies
 * off to the right. In evPassThroughTriple it fires chargedCannon when that angle is under 5°,
 * stops the charged effects, raises its shield and flies to x 830. Entering evCaptured raises the
 * shield, plays a death animation and tints the shield black.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HeroFriendScript : EntityScript
{
	private void Start()
	{
		base.Start();
		this.startedPassTriple = false;
		this.hasShot = false;
		// Seeding with 29 means the first frame cannot count as an upward crossing of 13.
		this.lastAngle = 29f;
	}

	private void Update()
	{
		switch (this.currentState)
		{
		case HeroFriendScript.EStates.evPassingThrough:
			// The shot fires on an upward crossing: for example, z 42° gives 12 one frame and z
			// 44° gives 14 the next. hasShot limits it to one shot.
			if (this.isOnHorizontalPositionOfScreen(0.5f) && this.objectToAim.transform.rotation.eulerAngles.z % 30f > 13f && this.lastAngle < 13f && !this.hasShot)
			{
				this.hasShot = true;
				this.shot();
				base.StartCoroutine(this.flyThrough());
				return;
			}
			// The previous frame's angle within the 30° period, used to detect the crossing.
			this.lastAngle = this.objectToAim.transform.rotation.eulerAngles.z % 30f;
			return;
		case HeroFriendScript.EStates.evPassThroughTriple:
			// The coroutine sets startedPassTriple before its first yield, so it starts only once.
			if (!this.startedPassTriple && this.objectToAim.transform.rotation.eulerAngles.z % 30f < 5f)
			{
				base.StartCoroutine(this.flyThroughTriple());
				return;
			}
			break;
		default:
			return;
		}
	}

	public void changeState(HeroFriendScript.EStates newState)
	{
		// Repeating the current state does nothing, so the shield and animation are not
		// re-triggered.
		if (!this.currentState.Equals(newState))
		{
			this.currentState = newState;
			HeroFriendScript.EStates estates = this.currentState;
			// Only evCaptured has entry actions.
			if (estates != HeroFriendScript.EStates.evCaptured)
			{
				return;
			}
			this.activateComboShield();
			this.playAnimation("DarkHeroDeadAnimation");
			this.gotComboShield.spriteRenderer.color = Color.black;
		}
	}

	private IEnumerator flyThrough()
	{
		yield return new WaitForSeconds(0.5f);
		// Moves along local right each frame until isOnTheRightOfScreen reports true.
		while (!this.isOnTheRightOfScreen())
		{
			base.transform.Translate(Vector3.right * this.speed * Time.deltaTime);
			yield return null;
		}
		yield break;
	}

	private IEnumerator flyThroughTriple()
	{
		this.startedPassTriple = true;
		this.chargedCannon.shot();
		this.chargedEffect.Stop();
		this.chargedAudioSound.Stop();
		yield return new WaitForSeconds(0.5f);
		this.activateComboShield();
		while (!this.isOnTheRightOfScreen())
		{
			base.transform.Translate(Vector3.right * this.speed * Time.deltaTime);
			yield return null;
		}
		// After leaving the screen, it keeps going until world x reaches 830.
		while (base.transform.position.x < 830f)
		{
			base.transform.Translate(Vector3.right * this.speed * Time.deltaTime);
			yield return null;
		}
		yield break;
	}

	public void gotPowerUp()
	{
		this.gotPowerUpObj.GetComponent<GotPowerUpScript>().initAnimation();
		this.gotPowerUpObj.SetActive(true);
	}

	public void shot()
	{
		this.cannon.shot();
	}

	/// <summary>
	/// Does nothing on a DEAD entity. The shield is shown only if inactive, but invulnerability and
	/// the rotation reset apply on every call.
	/// </summary>
	public void activateComboShield()
	{
		if (this.entityState != EntityScript.EntityState.DEAD)
		{
			if (!this.gotComboShield.gameObject.activeInHierarchy)
			{
				this.gotComboShield.gameObject.SetActive(true);
				this.gotComboShield.GetComponent<HeroShieldScript>().show();
			}
			this.entityState = EntityScript.EntityState.INVULNERABLE;
			this.gotComboShield.transform.rotation = Quaternion.identity;
		}
	}

	public HeroFriendScript.EStates currentState;

	public static HeroFriendScript friend;

	public GameObject gotPowerUpObj;

	public CannonScript cannon;

	public CannonScript chargedCannon;

	public AudioSource chargingAudioSound;

	public AudioSource chargedAudioSound;

	public ParticleSystem chargingEffect;

	public ParticleSystem chargedEffect;

	public GameObject objectToAim;

	public float speed;

	private bool startedPassTriple;

	private bool hasShot;

	private float lastAngle;

	public TrailRenderer trail;

	public HeroShieldScript gotComboShield;

	public enum EStates
	{
		evNone,
		evPassingThrough,
		evPassThroughTriple,
		evCaptured
	}
}
