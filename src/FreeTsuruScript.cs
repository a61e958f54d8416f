/*
 * A moving sprite released from a pool. Free gives it a random colour, a random facing and a tilt,
 * and EndingFree copies the pool's rotation and adds a random offset within the pool's min/max.
 * While isFree is set, FixedUpdate moves it along its local right at speed. It returns to its pool
 * once it has been on screen and then leaves it.
 */
using System;
using UnityEngine;

public class FreeTsuruScript : EntityScript
{
	private void Start()
	{
		base.Start();
		this.canBeDestroyed = false;
	}

	private void FixedUpdate()
	{
		base.FixedUpdate();
		if (this.isFree)
		{
			// canBeDestroyed becomes true only after the object has been seen on screen, so one
			// that starts off screen is not recycled at once. With no pool set, the shared
			// FreeTsuruPoolScript takes it back.
			if (this.canBeDestroyed && this.isOutOfScreen())
			{
				if (this.pool == null)
				{
					FreeTsuruPoolScript.instance.Recycle(this);
				}
				else
				{
					this.pool.GetComponent<EndingTsuruPoolScript>().Recycle(this);
				}
			}
			// The move is in local space, so the rotation chosen in Free decides the direction; a
			// 180° Y flip sends it the other way.
			base.transform.Translate(Vector3.right * this.speed * Time.fixedDeltaTime);
		}
		if (!this.canBeDestroyed && !this.isOutOfScreen())
		{
			this.canBeDestroyed = true;
		}
	}

	public void Free()
	{
		base.transform.parent = null;
		base.GetComponent<SpriteRenderer>().color = new Color(UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value);
		base.transform.rotation = Quaternion.identity;
		// About a 70% chance of facing the other way.
		if (UnityEngine.Random.value > 0.3f)
		{
			base.transform.Rotate(Vector3.up, 180f);
		}
		// The tilt is uniform between -60 and +60 degrees.
		base.transform.Rotate(Vector3.forward, -60f + UnityEngine.Random.value * 120f);
		this.isFree = true;
	}

	public void EndingFree()
	{
		base.transform.parent = null;
		base.GetComponent<SpriteRenderer>().color = new Color(UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value);
		// EndingFree requires pool to be set and to carry an EndingTsuruPoolScript.
		base.transform.rotation = this.pool.transform.rotation;
		EndingTsuruPoolScript component = this.pool.GetComponent<EndingTsuruPoolScript>();
		base.transform.position += new Vector3(UnityEngine.Random.Range(component.minOffset.x, component.maxOffset.x), UnityEngine.Random.Range(component.minOffset.y, component.maxOffset.y), 0f);
		this.isFree = true;
	}

	protected override void postSyncShadow()
	{
		Vector3 eulerAngles = base.transform.rotation.eulerAngles;
		// When the object faces backwards, all three coordinates of the shadow's position are
		// negated.
		if (Mathf.Approximately(eulerAngles.y, 180f))
		{
			this.shadowObject.transform.position *= -1f;
		}
	}

	public float speed;

	public bool isFree;

	public bool canBeDestroyed;

	public GameObject pool;
}
