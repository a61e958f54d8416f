/*
 * Moves an enemy right in local space, can snap it once to the player's height, fires bursts from
 * its cannon past a screen position, and can spin it about its x axis in timed cycles.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class Andorinha2 : EnemyScript
{
	
	public float speed;
	public bool rastreador;
	public float desvioRastreador;
	public float delayRajada;

	public float qtdeShotsRajada;
	private float lastRaj;
	private float currentShotsRajada;

	public bool shouldRotate;
	public float speedRotation;
	private float timerRotation;
	private bool isRotating;

	public CannonScript cannon;

	protected override void onEnemyActive()
	{
		delayRajada = 1;
		currentShotsRajada = qtdeShotsRajada;
		timerRotation = 0;
		isRotating = true;
	}

	protected override void onEnemyFixedUpdate(float deltaTime)
	{
		// The snap happens at most once, because rastreador is cleared right after, and only once
		// the enemy is not on the right of the screen.
		if (rastreador && !isOnTheRightOfScreen())
        {
            transform.position = new Vector3(transform.position.x, HeroScript.player.transform.position.y + desvioRastreador, transform.position.z);
            rastreador = false;
        }
		transform.Translate(Vector3.right * speed * deltaTime);
		// The burst count rises only when the cannon accepts a shot, and it resets once
		// delayRajada seconds pass after the last counted shot.
		if (currentShotsRajada < qtdeShotsRajada &&
			isOnHorizontalPositionOfScreen(0.7f) &&
			cannon.shotWithSpeed(Vector3.right * 550))
		{
			currentShotsRajada++;
			lastRaj = Time.time;
		}
		if (Time.time - lastRaj > delayRajada)
		{
			currentShotsRajada = 0;
		}

		if(shouldRotate)
        {
            timerRotation += deltaTime;
            if (isRotating)
            {
                transform.Rotate(Vector3.right, speedRotation * deltaTime);
                // A spin lasts 360/speedRotation seconds, e.g. 4 s at 90 degrees per second, and
                // the pause after it lasts 2.5 times that, 10 s.
                if (timerRotation > 360 / speedRotation)
                {
                    timerRotation = 0;
                    isRotating = false;
					transform.rotation = Quaternion.identity;
                }
            }
            else if (timerRotation > (360 / speedRotation) * 2.5)
            {
                timerRotation = 0;
                isRotating = true;
            }
        }
	}
}
