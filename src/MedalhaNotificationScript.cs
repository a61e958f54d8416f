/*
 * Notification sprite that slides from viewport y 0 up to its placed viewport position while
 * fading in. It then waits timeDelayToDisappear seconds, fades out and deactivates. Start saves
 * the placed position, moves the sprite to y 0 and makes it clear.
 */
using UnityEngine;

public class MedalhaNotificationScript : NotificationBaseScript
{
	private void Start()
	{
		this.originalPosition = new Vector2(base.GetComponent<exViewportPosition>().x, base.GetComponent<exViewportPosition>().y);
		base.GetComponent<exViewportPosition>().y = 0f;
		this.sprite = base.GetComponent<exSprite>();
		this.sprite.color = Color.clear;
	}

	private void appear()
	{
		Vector2 vector = new Vector2(base.GetComponent<exViewportPosition>().x, base.GetComponent<exViewportPosition>().y);
		// Only the y of the step is applied; the step length is deltaTime * speed in viewport
		// units.
		base.GetComponent<exViewportPosition>().y = Vector2.MoveTowards(vector, this.originalPosition, Time.deltaTime * this.speed).y;
		this.sprite.color = new Color(1f, 1f, 1f, this.sprite.color.a + Time.deltaTime * this.fadeSpeed);
		// The check uses the position from before this tick's move, so it triggers one tick after
		// arrival. Exact equality works because MoveTowards lands exactly on the target.
		if (vector.y == this.originalPosition.y)
		{
			this.willDisappear = true;
			this.sprite.color = Color.white;
		}
	}

	private void disappear()
	{
		if (this.currentTimeDelay > this.timeDelayToDisappear)
		{
			this.sprite.color = new Color(1f, 1f, 1f, this.sprite.color.a - Time.deltaTime * this.fadeSpeed);
			if (this.sprite.color.a <= 0f)
			{
				// willDisappear and currentTimeDelay are not reset here.
				base.gameObject.SetActive(false);
				return;
			}
		}
		else
		{
			this.currentTimeDelay += Time.deltaTime;
		}
	}

	private void FixedUpdate()
	{
		if (!this.willDisappear)
		{
			this.appear();
			return;
		}
		this.disappear();
	}

	public Vector2 originalPosition;

	public float speed;

	public float fadeSpeed;

	public bool willDisappear;

	public float timeDelayToDisappear;

	public float currentTimeDelay;

	private exSprite sprite;
}
