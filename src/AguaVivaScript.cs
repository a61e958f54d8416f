/*
 * Moves a jellyfish enemy: each physics step it drifts along world x at a quarter of the shared
 * enemy speed, travels and spins by its own speed and rotationSpeed, and swings each tentacle at a
 * random speed of 6 to 20 that is re-rolled at every reversal.
 */
using UnityEngine;

public class AguaVivaScript : EnemyScript
{
	public float speed;
	public float rotationSpeed;
	public GameObject[] tentacles;
	private float[] rotationSpeedTentacles;
	public float turnAngle;

	protected override void onEnemyInit()
	{
        rotationSpeedTentacles = new float[tentacles.Length];
        for (int i = 0; i < tentacles.Length; i++)
        {
			rotationSpeedTentacles[i] = Mathf.Sign(UnityEngine.Random.Range(-10f, 10f)) * getNonZeroRotationSpeed();
        }
	}

	protected override void onEnemyFixedUpdate(float deltaTime)
	{
		transform.position += new Vector3(EnemiesScript.instance.speed / 4, 0, 0) * deltaTime;

		for (int i = 0; i < tentacles.Length; i++)
		{
			// Angles above 270 are shifted down by 360, so 350 reads as -10 and can be compared
			// against plus or minus turnAngle.
			float tentacleRotation = getDesiredAngle(tentacles[i].transform.localRotation.eulerAngles.z);
			// A tentacle reverses only when it is past a limit and still moving outward, so it is
			// not flipped again on every step while beyond the limit.
			if (tentacleRotation > turnAngle && rotationSpeedTentacles[i] > 0 ||
				tentacleRotation < -turnAngle && rotationSpeedTentacles[i] < 0)
			{
				rotationSpeedTentacles[i] = -Mathf.Sign(rotationSpeedTentacles[i]) * getNonZeroRotationSpeed();
			}
			tentacles[i].transform.Rotate(Vector3.forward, rotationSpeedTentacles[i] * deltaTime);
		}

		transform.Translate(Vector3.right * speed * deltaTime);
		transform.Rotate(Vector3.forward, rotationSpeed * deltaTime);
	}

	private float getDesiredAngle(float angle)
	{
		if (angle > 270)
		{
			return angle - 360;
		}
		return angle;
	}

	private float getNonZeroRotationSpeed()
	{
		float velocityValueMagnitude = UnityEngine.Random.Range(6f, 20f);
		return velocityValueMagnitude;
	}
}
