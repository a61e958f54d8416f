/*
 * While on screen, moves the enemy left and sets it on a cosine wave of its x position, tilted by
 * up to 45 degrees along the slope; off screen it does nothing.
 */
using UnityEngine;

public class WaveEnemyScript : EnemyScript
{

	public float amplitude;
	public float height;
	public float waveLength;
	public float upperHeight;
	public float speed;

	protected override void onEnemyInit()
	{

	}
	
	protected override void onEnemyFixedUpdate(float deltaTime)
	{
		if(!this.isOutOfScreen())
		{
			transform.localPosition += Vector3.left * speed * Time.deltaTime;
			float yPos = Mathf.Cos(transform.localPosition.x * waveLength);
			float angle = -Mathf.Sin(transform.localPosition.x * waveLength);
			if(yPos > 0.5)
			{
			}
			else if(yPos < -0.5)
			{
			}
			transform.eulerAngles = new Vector3(0f,0f,angle*45f);
			// Maps cos from -1..1 to 0..amplitude*height, rounds it, then subtracts upperHeight.
			yPos += 1; yPos *= 0.5f; yPos *= amplitude; yPos *= height;
			yPos = Mathf.Round(yPos);
			transform.localPosition = new Vector3(transform.localPosition.x,yPos - upperHeight, transform.localPosition.z);
		}
	}
}
