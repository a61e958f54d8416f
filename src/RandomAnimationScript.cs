/*
 * Moves the object along world x at speed, reversing direction and clamping to the edge when it
 * goes past viewport x 1.5 or below -0.5.
 */
using UnityEngine;

public class RandomAnimationScript : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
		Vector3 vector = Camera.main.WorldToViewportPoint(base.transform.position);
		if (vector.x > 1.5)
		{
			// The object snaps back to the world x of viewport 1.5 so it does not reverse again on
			// the next frame.
			base.transform.position = new Vector3(Camera.main.ViewportToWorldPoint(Vector3.one * 1.5f).x, base.transform.position.y, base.transform.position.z);
			this.speed *= -1f;
		}
		else if (vector.x < -0.5)
		{
			base.transform.position = new Vector3(Camera.main.ViewportToWorldPoint(-Vector3.one * 0.5f).x, base.transform.position.y, base.transform.position.z);
			this.speed *= -1f;
		}
		// A positive speed moves it left.
		base.transform.position += Vector3.left * Time.deltaTime * this.speed;
	}

	public float speed;
}
