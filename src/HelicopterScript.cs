/*
 * Drives a flying enemy. It moves along negative local x until
 * isOnHorizontalPositionOfScreen(limitPosX) is true, then bobs up and down while firing bursts
 * aimed at the hero. After numSequenceShots successful shots it retreats along positive x.
 * changeState does the entry work for each state, updatePosition does the movement and timing each
 * frame, and a coroutine started on arrival does the bobbing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HelicopterScript : EnemyScript
{
	public enum eStates {
		evSurgindo,
		evAtacando,
		evRajada,
		evRecuando
	}
	public eStates estado;
	public int velocidadeEscalarTiro;
	private Vector3 velocidadeTiro;
	private Vector3 rotacaoTiro;
	public int numSequenceShots;
	private int shottedShots;
	public float delayShot;
	private int shotsAvailable;
	public CannonScript cannon;
	private float timer;
	private float timerAttack;
	public float delayStartAttack;
	public float limitPosX;
	public float speedx;
	private float realspeedx;
	public AudioClip helicopteroSound;

	protected override void onEnemyInit() {
		changeState(eStates.evSurgindo);
	}

	IEnumerator upAndDownCoroutine() {
		float originalY = transform.position.y;
		// Moves at 50 units per second, turning around 20 units above or below the height at
		// start; it begins by going down.
		bool isGoingUp = false;
		// Bobbing runs until the state is evRecuando with timer below delayStartAttack. Since
		// evRecuando resets timer to zero, with a positive delayStartAttack the bobbing ends on
		// the first frame of the retreat.
		while (estado != eStates.evRecuando || timer >= delayStartAttack) {
			if (isGoingUp) {
				transform.position += Vector3.up * 50 * Time.deltaTime;
				if (transform.position.y - originalY > 20) {
					isGoingUp = false;
				}
			} else {
				transform.position -= Vector3.up * 50 * Time.deltaTime;
				if (transform.position.y - originalY < -20) {
					isGoingUp = true;
				}
			}
			yield return null;
		}
	}

	protected override void onEnemyUpdate(float deltaTime) {
		updatePosition(deltaTime);
	}

	void updatePosition(float deltaTime) {
		switch (estado) {
			case eStates.evSurgindo:
				transform.Translate(new Vector3(realspeedx, 0f, 0f) * Time.deltaTime);
				if (isOnHorizontalPositionOfScreen(limitPosX)) {
					changeState(eStates.evAtacando);
					StartCoroutine(upAndDownCoroutine());
				}
				break;
			case eStates.evAtacando:
				transform.Translate(new Vector3(EnemiesScript.instance.speed, 0f, 0f) * deltaTime);
				timer += deltaTime;
				timerAttack += deltaTime;
				// timer counts from the last entry into evAtacando, so each burst waits
				// delayStartAttack, and timerAttack adds a gap of more than delayShot.
				if (timer > delayStartAttack && timerAttack > delayShot) {
					miraNoPlayer();
					changeState(eStates.evRajada);
					timerAttack = 0;
				}
				break;
			case eStates.evRajada:
				transform.Translate(new Vector3(EnemiesScript.instance.speed, 0f, 0f) * deltaTime);
				timer += deltaTime;
				// shotsAvailable drops on every attempt, even when shotSequence fires nothing, so
				// a burst has at most 3 shots. Going back to evAtacando resets timer for the next
				// wait.
				if (shotsAvailable > 0) {
					if (timer > delayShot) {
						shotSequence();
						shotsAvailable--;
						timer = 0f;
					}
				} else {
					changeState(eStates.evAtacando);
				}
				break;
			case eStates.evRecuando:
				timer += deltaTime;
				if (timer > delayStartAttack) {
					transform.Translate(new Vector3(realspeedx, 0f, 0f) * deltaTime);
				}
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// There is no check against the current state, so every call reruns the entry work, which
	/// resets timers and re-aims.
	/// </summary>
	public void changeState(eStates novoEstado) {
		estado = novoEstado;
		switch (estado) {
			case eStates.evSurgindo:
				realspeedx = -1*speedx;
				break;
			case eStates.evAtacando:
				deadCondition = DeadCondition.OUT_CAMERA;

				cannon.disableDelay();
				miraNoPlayer();
				timer = 0f;
				break;
			case eStates.evRajada:
				shotsAvailable = 3;
				break;
			case eStates.evRecuando:
				realspeedx = speedx;
				timer = 0f;
				break;
			default:
				break;
		}
	}

	void miraNoPlayer() {
		GameObject player = HeroScript.player.gameObject; //procurando o heroi
		Vector3 newPos = player.transform.position + new Vector3(player.GetComponent<EntityScript>().getEntityBounds().width/2, 0f, 0f); //Criando uma nova posicao referente a posicao do heroi e adicionando a largura da metade dele em X
		velocidadeTiro = newPos - cannon.transform.position;
		velocidadeTiro = velocidadeTiro.normalized * velocidadeEscalarTiro;
		velocidadeTiro.z = 0; // forcando a profundidade em 0

		rotacaoTiro.x = 0;
		rotacaoTiro.y = 0;
		rotacaoTiro.z = 57.295780f * Mathf.Atan2(velocidadeTiro.y, velocidadeTiro.x); //Atan2 retorna rad, em*57.295780 => retorna graus
	}

	void shotSequence()
	{
		if (shottedShots < numSequenceShots)
		{
			// Shots use a fixed speed of 550; velocidadeEscalarTiro only scales the aim vector,
			// and only its angle reaches the cannon. Only shots the cannon reports as fired count
			// toward numSequenceShots.
			if (cannon.shot(rotacaoTiro, Vector3.right * 550))
			{
				shottedShots++;
			}
		}
		else
		{
			// This runs on the first attempt after the quota is met, so the retreat begins on a
			// burst tick rather than right after the last shot.
			changeState(eStates.evRecuando);
		}
	}

	protected override void onEnemyActive() {
		base.onEnemyActive();
	}
}
