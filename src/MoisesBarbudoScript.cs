/*
 * Scripted character moved every tick by subtracting currentSpeed * deltaTime. Outside the
 * tutorial it goes from NONE to ENTERING, which places it just past the right view edge with
 * enteringSpeed, and to WAIT_TREX once it reaches factorPositionX across the screen. ATTACK fires
 * the animator's attack trigger. EXIT takes the enemies' shared speed, shows the detached message,
 * turns to face the player and destroys the object past x -1000. Start deactivates the object, so
 * it runs only after being activated again.
 */
using System;
using UnityEngine;

public class MoisesBarbudoScript : EntityScript
{
	private void Start()
	{
		base.Start();
		this.anim = base.GetComponent<Animator>();
		this.spriteFont = this.message.GetComponent<exSpriteFont>();
		// Keeps the message's RGB but sets alpha to 0, hiding it until later.
		this.fontColor = new Color(this.spriteFont.botColor.r, this.spriteFont.botColor.g, this.spriteFont.botColor.b, 0f);
		this.spriteFont.botColor = this.fontColor;
		this.spriteFont.topColor = this.fontColor;
		this.giantShieldScript = this.giantShieldObject.GetComponent<GiantShieldScript>();
		base.gameObject.SetActive(false);
	}

	private void FixedUpdate()
	{
		this.updateState();
	}

	private void updateState()
	{
		// Subtracting means a positive x speed moves it left. currentSpeed is not zeroed in the
		// waiting states, so it keeps its last value there.
		base.transform.position -= this.currentSpeed * Time.deltaTime;
		switch (this.currentState)
		{
		case MoisesBarbudoScript.evStates.NONE:
			if (!this.isOnTutorialStage)
			{
				this.changeState(MoisesBarbudoScript.evStates.ENTERING);
				return;
			}
			break;
		case MoisesBarbudoScript.evStates.ENTERING:
			if (this.isOnHorizontalPositionOfScreen(this.factorPositionX))
			{
				this.changeState(MoisesBarbudoScript.evStates.WAIT_TREX);
				return;
			}
			break;
		case MoisesBarbudoScript.evStates.WAIT_TREX:
		case MoisesBarbudoScript.evStates.ATTACK:
		case MoisesBarbudoScript.evStates.WAITING:
			break;
		case MoisesBarbudoScript.evStates.EXIT:
			// Faces right (y 0) when the player is to its right, otherwise flips to y 180.
			if (HeroScript.player.transform.position.x - base.transform.position.x > 0f)
			{
				base.transform.eulerAngles = new Vector3(0f, 0f, 0f);
			}
			else
			{
				base.transform.eulerAngles = new Vector3(0f, 180f, 0f);
			}
			if (base.transform.position.x < -1000f)
			{
				UnityEngine.Object.Destroy(base.gameObject);
			}
			break;
		default:
			return;
		}
	}

	public void changeState(MoisesBarbudoScript.evStates newState)
	{
		// Setting the same state again is ignored, so entry actions run once per change.
		if (!this.currentState.Equals(newState))
		{
			this.currentState = newState;
			switch (this.currentState)
			{
			case MoisesBarbudoScript.evStates.ENTERING:
			{
				SpriteRenderer component = base.GetComponent<SpriteRenderer>();
				// Viewport (1, 0) is the view's bottom-right corner. The sprite is moved a full
				// width right, half its height minus 20 up, and to z = 2, because -vector.z
				// cancels the camera's z.
				Vector3 vector = Camera.main.ViewportToWorldPoint(new Vector3(1f, 0f, 0f));
				vector += new Vector3(component.sprite.bounds.size.x, component.sprite.bounds.size.y * 0.5f - 20f, -vector.z + 2f);
				base.transform.position = vector;
				this.currentSpeed = this.enteringSpeed;
				return;
			}
			case MoisesBarbudoScript.evStates.ATTACK:
				this.anim.SetTrigger("attack");
				return;
			case MoisesBarbudoScript.evStates.EXIT:
				// The x speed is taken from EnemiesScript.instance.speed. The message is detached
				// and shown at (0, 0, -2).
				this.currentSpeed = new Vector3(EnemiesScript.instance.speed, 0f, 0f);
				this.message.transform.parent = null;
				this.message.transform.position = new Vector3(0f, 0f, -2f);
				this.message.SetActive(true);
				break;
			default:
				return;
			}
		}
	}

	public void initShield()
	{
		// hasInitedShield makes the sound and first shield animation happen once; retreatShield
		// has no such guard.
		if (!this.hasInitedShield)
		{
			base.GetComponent<AudioSource>().Play();
			this.hasInitedShield = true;
			this.giantShieldScript.initAnimation();
		}
	}

	public void retreatShield()
	{
		this.giantShieldScript.initAnimation();
	}

	public MoisesBarbudoScript.evStates currentState;

	private Animator anim;

	public GameObject message;

	private exSpriteFont spriteFont;

	private Color fontColor;

	public float transparencyFactor;

	private Vector3 currentSpeed;

	public Vector3 enteringSpeed;

	public float factorPositionX;

	public GameObject giantShieldObject;

	private GiantShieldScript giantShieldScript;

	private bool hasInitedShield;

	public bool isOnTutorialStage;

	public enum evStates
	{
		NONE,
		ENTERING,
		WAIT_TREX,
		ATTACK,
		WAITING,
		EXIT
	}
}
