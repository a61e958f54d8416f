/*
 * Once this entity reaches horizontal screen position startLaunch, it activates the objectsList
 * entries one at a time, every timeBetweenLaunch seconds. Each one is moved under this object's
 * parent.
 */
using UnityEngine;

public class PlanetDefendersScript : EntityScript
{
	private void Start()
	{
		this.currentObject = 0;
		this.hasStarted = false;
	}

	private void Update()
	{
		// The timer runs before launching starts too, so the first launch can happen on the first
		// tick after the start position is reached.
		this.timer += Time.deltaTime;
		if (this.hasStarted)
		{
			if (this.timer > this.timeBetweenLaunch && this.currentObject < this.objectsList.Length)
			{
				// A null entry still uses up its slot and a full interval.
				if (this.objectsList[this.currentObject] != null)
				{
					this.objectsList[this.currentObject].GetComponent<EnemyScript>().setEnemyActive();
					this.objectsList[this.currentObject].transform.parent = base.transform.parent;
				}
				this.currentObject++;
				this.timer = 0f;
				return;
			}
		}
		else if (this.isOnHorizontalPositionOfScreen(this.startLaunch))
		{
			this.hasStarted = true;
		}
	}

	public GameObject[] objectsList;

	public float timeBetweenLaunch;

	public float startLaunch;

	public float timer;

	private int currentObject;

	private bool hasStarted;
}
