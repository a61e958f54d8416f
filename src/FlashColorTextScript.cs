/*
 * Makes an exSpriteFont blink by swapping its bottom and top colours between the values captured
 * at Start and flashBotColor/flashTopColor while flashing is set. The original colours come back
 * once flashing is cleared.
 */
using UnityEngine;

public class FlashColorTextScript : BaseSpriteFont
{
	private void Start()
	{
		this.timePassing = 0f;
		this.colorOn = true;
		this.originalBotColor = this.spriteFont.botColor;
		this.originalTopColor = this.spriteFont.topColor;
	}

	private void FixedUpdate()
	{
		if (this.flashing)
		{
			// Each phase lasts frequency/60 seconds; frequency 6 gives 0.1 s flash and 0.1 s
			// normal. The tick that swaps does not add time.
			float num = this.frequency / 60f;
			if (this.timePassing > num)
			{
				if (this.colorOn)
				{
					this.spriteFont.botColor = this.flashBotColor;
					this.spriteFont.topColor = this.flashTopColor;
					this.colorOn = false;
				}
				else
				{
					this.spriteFont.botColor = this.originalBotColor;
					this.spriteFont.topColor = this.originalTopColor;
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
			// Flashing was stopped mid-cycle, so the originals are restored once and colorOn stops
			// further writes.
			this.spriteFont.botColor = this.originalBotColor;
			this.spriteFont.topColor = this.originalTopColor;
			this.colorOn = true;
		}
	}

	public bool flashing;

	public float frequency;

	public float timePassing;

	public bool colorOn;

	public Color originalBotColor;

	public Color originalTopColor;

	public Color flashBotColor;

	public Color flashTopColor;
}
