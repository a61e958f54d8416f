using UnityEngine;

/// <summary>
/// One burst of a large explosion: it flies out from centralPosition for duration seconds and
/// starts again while shouldLoop is set, else it switches itself off. After limit seconds of a
/// burst it also falls with gravity.
/// </summary>
public class MegaExplosion : MonoBehaviour
{
	public float limit;
	public Vector3 centralPosition;
	public bool shouldLoop;

	public float speed;
	public float duration;
	public float gravity;

	private float timer;
	private Vector3 direction;

	void OnEnable()
	{
		restart();
	}

	void restart()
	{
		timer = 0f;
		float angle = Random.Range(0f, 360f) * Mathf.Deg2Rad;
		direction = new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0f);
		transform.position = centralPosition;
	}

	void Update()
	{
		timer += Time.deltaTime;
		Vector3 position = centralPosition + direction * speed * timer;
		if (timer > limit)
		{
			position += Vector3.down * gravity * (timer - limit) * (timer - limit) / 2f;
		}
		transform.position = position;

		if (timer >= duration)
		{
			if (shouldLoop)
			{
				restart();
			}
			else
			{
				gameObject.SetActive(false);
			}
		}
	}
}
