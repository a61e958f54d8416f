/*
 * Moves an obstacle right in local space on each update, with a one-time snap to the player's
 * height plus the offset, and an optional spin-and-pause cycle about its x axis, but no shooting.
 */
using UnityEngine;

public class Barreira : EnemyScript 
{
	public float speed;
	public bool rastreador;
	public float desvioRastreador;

	public bool shouldRotate;
	public float speedRotation;
	private float timerRotation;
	private bool isRotating;
	

	protected override void onEnemyInit()
	{
		isRotating = true;
	}

	protected override void onEnemyUpdate(float deltaTime)
	{
		if (rastreador && !isOnTheRightOfScreen()){
            transform.position = new Vector3(transform.position.x, HeroScript.player.transform.position.y + desvioRastreador, transform.position.z);
            rastreador = false;
        }
		transform.Translate(Vector3.right * speed * deltaTime);

		if(shouldRotate)
        {
            timerRotation += deltaTime;
            if (isRotating)
            {
                transform.Rotate(Vector3.right, speedRotation * deltaTime);
                // A spin lasts 360/speedRotation seconds and the pause after it 2.5 times that;
                // timerRotation restarts at zero on each switch, so the two phases alternate.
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
