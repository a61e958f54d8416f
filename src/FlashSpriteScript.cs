/*
 * Blinks a sprite between the colour it had at Start and flashColor while flashing is set, and
 * restores the original colour once flashing is cleared.
 */
using UnityEngine;

public class FlashSpriteScript : BaseSprite
{
	private void Start()
	{
		this.timePassing = 0f;
		this.colorOn = true;
		this.originalColor = this.sprite.color;
	}

	private void FixedUpdate()
	{
		if (this.flashing)
		{
			// Each phase lasts frequency/60 seconds; frequency 3 swaps every 0.05 s.
			float num = this.frequency / 60f;
			if (this.timePassing > num)
			{
				if (this.colorOn)
				{
					this.sprite.color = this.flashColor;
					this.colorOn = false;
				}
				else
				{
					this.sprite.color = this.originalColor;
					this.colorOn = true;
				}
				this.timePassing = 0f;
				return;
			}
			this.timePassing += Time.deltaTime;
			return;
		}
		else if (!this.colorOn)
		{
			this.sprite.color = this.originalColor;
			this.colorOn = true;
		}
	}

	public bool flashing;

	public float frequency;

	public float timePassing;

	public bool colorOn;

	public Color originalColor;

	public Color flashColor;
}
