/*
 * A spinning pop-up effect. It grows from scale 0.6 until x passes 1, holds for MAX_TIME_ON_ACTION
 * seconds, then shrinks at twice the growth rate until x reaches 0. At that point it resets to 0.6
 * and deactivates itself. initAnimation restarts the cycle.
 */
using UnityEngine;

public class GotPowerUpScript : EntityScript
{
	private void Start()
	{
		this.isGrowing = true;
		this.timeOnAction = 0f;
	}

	public virtual void initAnimation()
	{
		this.isGrowing = true;
		this.timeOnAction = 0f;
		base.gameObject.SetActive(true);
		base.transform.rotation = Quaternion.identity;
		// A Vector2 converts with z = 0, so the z scale starts at 0 and grows on its own.
		base.transform.localScale = Vector2.one * 0.6f;
	}

	private void FixedUpdate()
	{
		base.transform.Rotate(Vector3.forward * Time.deltaTime * this.rotateSpeed);
		if (this.isGrowing)
		{
			// With scaleSpeed 2, x goes from 0.6 past 1 in about 0.2 seconds.
			base.transform.localScale += Vector3.one * this.scaleSpeed * Time.deltaTime;
			if (base.transform.localScale.x > 1f)
			{
				this.isGrowing = false;
				return;
			}
		}
		else
		{
			if (this.timeOnAction <= this.MAX_TIME_ON_ACTION)
			{
				this.timeOnAction += Time.deltaTime;
				return;
			}
			if (base.transform.localScale.x > 0f)
			{
				base.transform.localScale -= Vector3.one * this.scaleSpeed * Time.deltaTime * 2f;
				return;
			}
			// The last shrink step can leave x slightly below 0 before this reset.
			this.timeOnAction = 0f;
			base.transform.localScale = Vector2.one * 0.6f;
			this.isGrowing = true;
			base.gameObject.SetActive(false);
		}
	}

	public float rotateSpeed;

	public float scaleSpeed;

	public float timeOnAction;

	public float MAX_TIME_ON_ACTION;

	public bool isGrowing;
}
