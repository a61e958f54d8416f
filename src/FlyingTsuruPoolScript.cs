/*
 * Spawns a stream of flying tsurus from a fixed-size pool, up to numTsuruToFly. Each gets a random
 * hue, a random depth and an offset along offsetDir. Each tsuru holds a reference to this pool and
 * hands itself back through freeTsuru, which recycles it and updates the count on totalLabel.
 */
using UnityEngine;

public class FlyingTsuruPoolScript : MonoBehaviour {

	public GameObject tsuruPrefab;
	public exSpriteFont totalLabel;
	public WishScreenCountScript wishScreenCount;

	private int _spawnedTsurus;
	public int maxTsuru;
	public int numTsuruToFly;

	public Vector3 initialAngle;
	public Vector3 initialDir;
	public Vector3 offsetDir;
	public float spawnRate;
	public float maxRandomOffset;

	private PoolObject<FlyingTsuruScript> _poolTsurus;

	private float _lastSpawnTime;
	private float _currentSpawn;


	private int _goneTsuru;

	void Start()
	{
		_poolTsurus = new PoolObject<FlyingTsuruScript>(maxTsuru, createTsuru);
		this.transform.parent = null;
		// A zero count falls back to the total from the end-stage screen, if one exists.
		if (numTsuruToFly == 0)
		{
			EndStageScreenScript endStageScreen = FindObjectOfType<EndStageScreenScript>();
			if (endStageScreen)
			{
				numTsuruToFly = endStageScreen.lastSession.totalCounts;
			}
		}
	}

	FlyingTsuruScript createTsuru()
	{
		// Created far off-screen and inactive; Update activates it when it is acquired.
		GameObject tsuru =  Instantiate(tsuruPrefab, Vector3.one * -100000, Quaternion.identity) as GameObject;
		FlyingTsuruScript tsuruScript = tsuru.GetComponent<FlyingTsuruScript>();
		tsuru.transform.parent = this.transform;
		tsuru.gameObject.SetActive(false);
		return tsuruScript;
	}

	public void freeTsuru(FlyingTsuruScript tsuru)
	{
		_poolTsurus.recycleObject(tsuru);
		_goneTsuru ++;
		if (totalLabel != null)
		{
			totalLabel.text = string.Empty + _goneTsuru;
		}
	}

	// Update is called once per frame
	void Update () 
	{
		if (_poolTsurus == null)
		{
			return;
		}

		
		
		if(_poolTsurus.hasAvailableObjects() && Time.time - _lastSpawnTime >=  spawnRate && _spawnedTsurus < numTsuruToFly)
		{
			FlyingTsuruScript tsuru = _poolTsurus.aquireObject();
			if(tsuru != null)
			{
				// Speeds up spawning after the first 20 and slows it twentyfold once 20 remain;
				// with spawnRate 0.5 and 100 tsurus the interval becomes 0.1, then 2.
				if (_spawnedTsurus == 20)
				{
					spawnRate /= 5;
				}
				
				tsuru.gameObject.SetActive(true);
				
				Color newColor = EntityScript.getColorForRadomHue(0.8f, 0.8f);
				tsuru.spriteRenderer.color = newColor;
				
				float x = Random.Range(0, maxRandomOffset);
				float y = Random.Range(0, maxRandomOffset);
				float circRadius = Mathf.Sqrt(maxRandomOffset * maxRandomOffset + maxRandomOffset * maxRandomOffset);
				
				// With maxRandomOffset 2 the radius is about 2.83, so dist lies between about
				// -1.41 and 1.41, spreading tsurus both ways along offsetDir.
				float dist = Mathf.Sqrt(x * x + y * y) - circRadius * 0.5f;
				
				tsuru.dir = initialDir;

				tsuru.transform.position = transform.position + Vector3.forward * Random.RandomRange(-1f, 1f);
				tsuru.transform.eulerAngles = transform.eulerAngles;

				tsuru.transform.Translate(offsetDir * dist);
				
				tsuru.pool = this;
				
				_lastSpawnTime = Time.time;
				_spawnedTsurus++;

				if (numTsuruToFly - _spawnedTsurus == 20)
				{
					spawnRate *= 20;
				}
			}
		}	
	
	}
}
