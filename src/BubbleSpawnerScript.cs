using UnityEngine;

/// <summary>
/// Lets out a bubble every spawnRate seconds while enabled.
/// </summary>
public class BubbleSpawnerScript : MonoBehaviour
{
	public GameObject bubblePrefab;
	public float spawnRate;

	private float timer;

	void Update()
	{
		timer += Time.deltaTime;
		if (timer >= spawnRate)
		{
			timer = 0f;
			Instantiate(bubblePrefab, transform.position, Quaternion.identity);
		}
	}
}
