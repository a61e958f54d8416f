/*
 * Walks an enemy along its local right axis, plays its sound on the first fixed update, and fires
 * the cannon each time the timer passes timeToNextAttack.
 */
using UnityEngine;

public class SalamandraScript : EnemyScript
{
	public float speed;
	public bool randomAttackTime;
	public float minTimeBetweenAttacks;
	public float maxTimeBetweenAttacks;
	public float meanTimeBetweenAttacks;
	public float timeToNextAttack;

	public GameObject cannon;

	private float timer;

	private bool hasEntered;

	protected override void onEnemyInit(){
		// Random waits are drawn from 0 to twice the mean and clamped to [min, max]: with mean 2,
		// min 1 and max 3, a draw of 0.4 becomes 1.
		timeToNextAttack = randomAttackTime?Mathf.Clamp(Random.Range (0f, 2*meanTimeBetweenAttacks),minTimeBetweenAttacks,maxTimeBetweenAttacks):meanTimeBetweenAttacks;
		hasEntered = false;
	}

	protected override void onEnemyFixedUpdate(float deltaTime){
		if(!hasEntered){
			AudioManagerScript.instance.playAudioReplicate1(audioClip);
			hasEntered = true;
		}

		timer += deltaTime;
		transform.Translate(Vector3.right * speed * deltaTime);
		if (timer > timeToNextAttack) {
			cannon.GetComponent<CannonScript> ().shot ();
			timer = 0;
			timeToNextAttack = randomAttackTime?Mathf.Clamp(Random.Range (0f, 2*meanTimeBetweenAttacks),minTimeBetweenAttacks,maxTimeBetweenAttacks):meanTimeBetweenAttacks;

		}
	}

}
