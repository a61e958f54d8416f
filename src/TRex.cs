/*
 * Drives an enemy through a fixed run of passes: it walks in, leaps in a cosine-shaped arc, bites
 * if the hero comes near its mouth, leaves the screen, and then repeats facing the other way.
 * onEnemyFixedUpdate forwards to updatePosition, which moves the object and decides each
 * transition, while changeState runs the one-off entry actions of a new state (head animator
 * triggers, collider sets, facing). The run is a front pass, then a back pass, then a final front
 * pass, after which EXIT_1 destroys the object. Death is handled by onCustomDead, which runs its
 * setup once and then waits for the Gotinha child's Animator to be disabled.
 */
using UnityEngine;

public class TRex : EnemyScript
{
	public enum evStates
	{
		ENTER_1,
		ATK_FRONT,
		BITE_FRONT,
		EXIT_1,
		ENTER_2,
		ATK_BACK,
		BITE_BACK,
		EXIT_2,
		CDEAD
	};
	/// <summary>
	/// lastState is updated only when changeState sees a real change, so it names the state just
	/// before the current one; onCustomDead reads it to decide the achievement.
	/// </summary>
	public evStates currentState, lastState;

	public Vector3 speedEnter;
	public Vector3 speedAttack;
	public float factorParabola;
	private Vector3 realSpeedAttack;
	float timeAttack;

	/// <summary>
	/// False during the first front pass and the back pass; set true at the end of EXIT_2 so the
	/// next front pass is the last one and EXIT_1 destroys the object instead of looping.
	/// </summary>
	bool isItLastAttack;

	public AudioSource trexAudioSound;
	private float timerDead;
	private float naturalAxisY;

	private Vector3 bracosPosicaoInicial, bracosPosicaoAtaque, bracosPosicaoMorde, asasPosicaoInicial, asasPosicaoAtaque, asasPosicaoMorde;

	public ChildCollider[] ColisoresA;
	public ChildCollider[] ColisoresB;
	public ChildCollider[] ColisoresC;
	/// <summary>
	/// Remembers the collider array enabled last so activateColiderArray can disable it before
	/// enabling another; null means nothing needs disabling.
	/// </summary>
	private ChildCollider[] lastActive;

	public GameObject Gotinha, THead, TBody, TBracos;

	protected override void onEnemyInit()
	{
		changeState(evStates.ENTER_1);
		isItLastAttack = false;

		// naturalAxisY is both the Y that resetYPosition snaps to and the ground line
		// hasTouchedGround tests, so an arc ends as soon as the object dips below that height.
		naturalAxisY = -268f;
		resetYPosition();

		Gotinha.SetActive(false);

		bracosPosicaoInicial = new Vector3(-274,-7,0);
		bracosPosicaoAtaque = new Vector3(-324,-74,0);
		bracosPosicaoMorde = new Vector3(-290,-26,0);
		asasPosicaoInicial = new Vector3(-84,185,0);
		asasPosicaoAtaque = new Vector3(-115,93,0);
		asasPosicaoMorde = new Vector3(-77,157,0);
		changeBracinhos(bracosPosicaoInicial);
		changeAsinhas(asasPosicaoInicial);

		deactivateAllColiders();
		// deactivateAllColiders clears lastActive first, so this enables ColisoresA and leaves B
		// and C off.
		activateColiderArray(ColisoresA);

		bonusShowOffset = new Vector3(-27,185,0);

		// Resetting this lets onCustomDead run its one-time death setup again.
		hasStartedCustomDead = false;
	}

	private bool hasStartedCustomDead;

	protected override void onEnemyFixedUpdate(float deltaTime)
	{
		updatePosition();
	}

	private void changeState(evStates novoestado)
	{
		// Entry actions run only on a real transition; asking for the current state does nothing,
		// so the per-step calls from updatePosition are harmless.
		if(!this.currentState.Equals(novoestado)) //mudança de estados, tomar cuidado com as ramificações
		{
			EntityScript tHeadEntity = THead.GetComponent<EntityScript>();

			lastState = currentState;
			currentState = novoestado;

			switch(currentState)
			{
				case evStates.ENTER_1:
					// Only on the final pass: undoes the turn made in ENTER_2, puts TBracos back
					// at local z 1 and resyncs every child entity's shadow.
					if(isItLastAttack)
					{
						transform.Rotate(new Vector3(0,1,0), -180);
						TBracos.transform.localPosition = new Vector3(TBracos.transform.localPosition.x, TBracos.transform.localPosition.y, 1);
						foreach(EntityScript es in gameObject.GetComponentsInChildren<EntityScript>()) es.syncShadow();
					}
				break;

				case evStates.ENTER_2:
					// Turns the whole object around; since Translate works in local space, the
					// same speedEnter and speedAttack now move it in the opposite world X
					// direction.
					transform.Rotate(new Vector3(0,1,0), 180);
					TBracos.transform.localPosition = new Vector3(TBracos.transform.localPosition.x, TBracos.transform.localPosition.y, -1);
					foreach(EntityScript es in gameObject.GetComponentsInChildren<EntityScript>()) es.syncShadow();
				break;

				case evStates.ATK_FRONT:
					//animation start
					trexAudioSound.Play();
					tHeadEntity.setAnimatorTrigger("abre");
					// Restarting the clock makes the arc begin at full upward speed, since cos(0)
					// is 1.
					timeAttack = 0;
				break;

				case evStates.BITE_FRONT:
					//animation change
					tHeadEntity.setAnimatorTrigger("morde");
					changeBracinhos(bracosPosicaoMorde);
					changeAsinhas(asasPosicaoMorde);
					// Enabling ColisoresC also disables whichever array was active before.
					activateColiderArray(ColisoresC);
				break;

				case evStates.EXIT_1:
					// The arc ends slightly below naturalAxisY, so Y is snapped back before the
					// exit walk.
					resetYPosition();
					tHeadEntity.setAnimatorTrigger("deboa");
					changeBracinhos(bracosPosicaoInicial);
					changeAsinhas(asasPosicaoInicial);
					activateColiderArray(ColisoresA);
				break;

				case evStates.EXIT_2:
					resetYPosition();
					tHeadEntity.setAnimatorTrigger("deboa");
					changeBracinhos(bracosPosicaoInicial);
					changeAsinhas(asasPosicaoInicial);
					activateColiderArray(ColisoresA);
				break;

				case evStates.ATK_BACK:
						//animation start
						trexAudioSound.Play();
						tHeadEntity.setAnimatorTrigger("abre");
						timeAttack = 0;
				break;

				case evStates.BITE_BACK:
						//animation change
						tHeadEntity.setAnimatorTrigger("morde");
						changeBracinhos(bracosPosicaoMorde);
						changeAsinhas(asasPosicaoMorde);
						activateColiderArray(ColisoresC);
				break;

				case evStates.CDEAD:
						if(transform.position.x > HeroScript.player.transform.position.x && Gotinha.GetComponent<EntityScript>().isOutOfScreen()) transform.rotation = Quaternion.identity;
						tHeadEntity.setAnimatorTrigger("morre");
						changeBracinhos(bracosPosicaoAtaque);
						changeAsinhas(asasPosicaoAtaque);
						deactivateAllColiders();
						timerDead = 0;
						Gotinha.SetActive(true);
						if(!transform.rotation.Equals(Quaternion.identity))
							{
								Gotinha.transform.position = new Vector3(Gotinha.transform.position.x, Gotinha.transform.position.y, 10);
							}
						Gotinha.GetComponent<TRexGotinha>().playGotinha();

						break;
			}
		}
	}

	private void updatePosition()
	{
		Animator animTHead = THead.GetComponent<Animator>();

		switch(currentState)
		{
			case evStates.ENTER_1:
				transform.Translate(speedEnter * Time.deltaTime);
				// The entry walk ends once the child named Trigger1 passes left of the camera's
				// right edge.
				if(transform.Find("Trigger1").transform.position.x < Camera.main.ViewportToWorldPoint(new Vector3(1,0,0)).x) changeState(evStates.ATK_FRONT);
			break;

			case evStates.ENTER_2:
				transform.Translate(speedEnter * Time.deltaTime);
				// Mirror of ENTER_1: after the turn, the walk ends once Trigger1 passes right of
				// the camera's left edge.
				if(transform.Find("Trigger1").transform.position.x > Camera.main.ViewportToWorldPoint(new Vector3(0,0,0)).x) changeState(evStates.ATK_BACK);
			break;

			case evStates.ATK_FRONT:
				timeAttack += Time.deltaTime;
				// X speed is constant while Y speed is speedAttack.y * cos(t / factorParabola):
				// e.g. with speedAttack.y 300 and factorParabola 0.5 it is 300 at t 0, 0 at about
				// 0.785 s (the apex) and negative after that, until the object falls below
				// naturalAxisY.
				realSpeedAttack = new Vector3(speedAttack.x, speedAttack.y * Mathf.Cos(timeAttack / factorParabola), 0);
				transform.Translate(realSpeedAttack * Time.deltaTime);
				HeroScript hs0 = HeroScript.player;
				Vector3 hsPos0 = hs0.transform.position;
				// Bite when the hero is within 200 units of the Boca child; the ground test
				// follows in the same step, so a bite begun on the landing step goes straight to
				// EXIT_1.
				if(Vector3.Distance(hsPos0, transform.Find("Boca").transform.position) < 200) changeState(evStates.BITE_FRONT);
				if(hasTouchedGround()) changeState(evStates.EXIT_1);
			break;
			
			case evStates.BITE_FRONT:
				timeAttack += Time.deltaTime;
				realSpeedAttack = new Vector3(speedAttack.x, speedAttack.y * Mathf.Cos(timeAttack / factorParabola), 0);
				transform.Translate(realSpeedAttack * Time.deltaTime);
				if(hasTouchedGround()) changeState(evStates.EXIT_1);
			break;

			case evStates.ATK_BACK:
				timeAttack += Time.deltaTime;
				realSpeedAttack = new Vector3(speedAttack.x, speedAttack.y * Mathf.Cos(timeAttack / factorParabola), 0);
				transform.Translate(realSpeedAttack * Time.deltaTime);
				HeroScript hs2 = HeroScript.player;
				Vector3 hsPos2 = hs2.transform.position;
				if(Vector3.Distance(hsPos2, transform.Find("Boca").transform.position) < 200) changeState(evStates.BITE_BACK);
				if(hasTouchedGround() && !isItLastAttack) changeState(evStates.EXIT_2);
			break;
			
			case evStates.BITE_BACK:
				timeAttack += Time.deltaTime;
				realSpeedAttack = new Vector3(speedAttack.x, speedAttack.y * Mathf.Cos(timeAttack / factorParabola), 0);
				transform.Translate(realSpeedAttack * Time.deltaTime);
				if(hasTouchedGround() && !isItLastAttack) changeState(evStates.EXIT_2);
			break;

			case evStates.EXIT_1:
				transform.Translate(speedEnter * Time.deltaTime);
				// On leaving the screen, the final front pass removes the object; otherwise the
				// back pass starts.
				if(isOutOfScreen())
				{
					if(isItLastAttack) Destroy(gameObject);
					else changeState(evStates.ENTER_2);
				}
			break;

			case evStates.EXIT_2:
				transform.Translate(speedEnter * Time.deltaTime);
				if(!isItLastAttack && isOutOfScreen())
				{
					// Marks the coming front pass as the last one and restarts at ENTER_1, whose
					// entry action turns the object back.
					isItLastAttack = true;
					changeState(evStates.ENTER_1);
				}
			break;
			
			case evStates.CDEAD:
				timerDead += Time.deltaTime;
				if(!Gotinha.GetComponent<exSpriteAnimation>().IsPlaying() && timerDead > 1)  transform.Translate((new Vector3(0,-400,0)) * Time.deltaTime);
				if(isOutOfScreen()) hp--;
			break;
		}
	}

	private void resetYPosition()
	{
		// Also forces z to 0.
		transform.position = new Vector3(transform.position.x, naturalAxisY, 0);
	}

	private bool hasTouchedGround()
	{
		// Strictly below: sitting exactly on naturalAxisY does not count as touching.
		if(transform.position.y < naturalAxisY) return true;
		else return false;
	}

	private void changeBracinhos(Vector3 novaposicao)
	{
	}

	private void changeAsinhas(Vector3 novaposicao)
	{
	}

	private void deactivateAllColiders()
	{
		deactivateColiderArray(ColisoresA);
		deactivateColiderArray(ColisoresB);
		deactivateColiderArray(ColisoresC);
		lastActive = null;
	}

	private void deactivateColiderArray(ChildCollider[] colisores)
	{
		// Only the BoxCollider of each entry is switched; the ChildCollider objects themselves
		// stay active.
		foreach(ChildCollider col in colisores) col.GetComponent<BoxCollider>().enabled = false;
	}

	private void activateColiderArray(ChildCollider[] colisores)
	{
		// Through this path only one array is enabled at a time, because the previous one is
		// switched off first.
		if(lastActive != null) deactivateColiderArray(lastActive);
		foreach(ChildCollider col in colisores) col.GetComponent<BoxCollider>().enabled = true;
		lastActive = colisores;
	}

	public override bool isOutOfScreen()
	{
		Vector3 curpos = transform.position;
		// VP is the world position of the viewport's top-right corner, and the bounds used are -VP
		// to +VP on each axis.
		Vector3 VP = Camera.main.ViewportToWorldPoint(Vector3.one);
		Vector2 enemySize = new Vector2();
		enemySize.x = THead.GetComponent<EntityScript>().getSpriteWidth() + TBody.GetComponent<EntityScript>().getSpriteWidth();
		enemySize.y = THead.GetComponent<EntityScript>().getSpriteHeight() + TBody.GetComponent<EntityScript>().getSpriteHeight();
		// Out of screen means the combined head-plus-body box lies wholly past one edge: e.g. with
		// VP.x 640 and a combined width of 400, it is out to the right once x - 200 > 640, that is
		// x > 840.
		if (curpos.x+enemySize.x/2 < -VP.x || curpos.y+enemySize.y/2 < -VP.y || curpos.x-enemySize.x/2 > VP.x || curpos.y-enemySize.y/2 > VP.y) return true;
		else return false;
	}

	protected override bool onCustomDead(float deltaTime)
	{
		if(!hasStartedCustomDead)
		{
			// Resets to the default rotation when the object is right of the hero and the Gotinha
			// child is out of screen; if it is still turned afterwards, Gotinha is pushed to local
			// z 10.
			if(transform.position.x > HeroScript.player.transform.position.x && Gotinha.GetComponent<EntityScript>().isOutOfScreen()) transform.rotation = Quaternion.identity;
			EntityScript tHeadEntity = THead.GetComponent<EntityScript>();
			tHeadEntity.setAnimatorTrigger("morre");
			changeBracinhos(bracosPosicaoAtaque);
			changeAsinhas(asasPosicaoAtaque);
			deactivateAllColiders();
			timerDead = 0;
			Gotinha.SetActive(true);
			if(!transform.rotation.Equals(Quaternion.identity))
			{
				Gotinha.transform.localPosition = new Vector3(Gotinha.transform.localPosition.x, Gotinha.transform.localPosition.y, 10);
			}

			hasStartedCustomDead = true;

			// The achievement is unlocked only when this runs before the final pass and the state
			// before the current one was ENTER_1, ATK_FRONT or BITE_FRONT.
			if(!isItLastAttack)
			{
				if(lastState.Equals(TRex.evStates.ENTER_1) || lastState.Equals(TRex.evStates.ATK_FRONT) || lastState.Equals(TRex.evStates.BITE_FRONT))
				{
					SteamAchievementsScript.instance.UnlockSteamAchievement("achievement_19");
				}
			}
		}
		else
		{
			// Later calls: once the Gotinha Animator is disabled
			// (TRexGotinha.finishTRexDeadAnimation does this), the object sinks at 400 units per
			// second; the result is true once it is fully off screen and false on every call
			// before.
			timerDead += deltaTime;
			if(!Gotinha.GetComponent<Animator>().enabled) transform.Translate((new Vector3(0,-400,0)) * Time.deltaTime);
			if(isOutOfScreen()) return true;
		}

		return false;
	}

	/// <summary>
	/// Reached through TRexHeadScript.changeRexAttackColliders; enables ColisoresB and disables
	/// whatever array was active.
	/// </summary>
	public void changeAttackPosition()
	{
		changeBracinhos(bracosPosicaoAtaque);
		changeAsinhas(asasPosicaoAtaque);
		activateColiderArray(ColisoresB);
	}

}
