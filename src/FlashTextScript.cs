/*
 * Blinks an exSpriteFont between fully clear and white text with a black shadow while flashing is
 * set. On stopping it always sets white and black, not the colours the text had before.
 */
using UnityEngine;

public class FlashTextScript : BaseSpriteFont
{
	private void Start()
	{
		this.timePassing = 0f;
		this.colorOn = true;
	}

	private void FixedUpdate()
	{
		if (this.flashing)
		{
			// Each phase lasts frequency/60 seconds; on the swapping tick the timer resets instead
			// of advancing.
			float num = this.frequency / 60f;
			if (this.timePassing > num)
			{
				if (this.colorOn)
				{
					this.spriteFont.botColor = Color.clear;
					this.spriteFont.topColor = Color.clear;
					this.spriteFont.shadowColor = Color.clear;
					this.colorOn = false;
				}
				else
				{
					this.spriteFont.botColor = Color.white;
					this.spriteFont.topColor = Color.white;
					this.spriteFont.shadowColor = Color.black;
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
			this.spriteFont.botColor = Color.white;
			this.spriteFont.topColor = Color.white;
			this.spriteFont.shadowColor = Color.black;
			this.colorOn = true;
		}
	}

	public bool flashing;

	public float frequency;

	public float timePassing;

	public bool colorOn;
}
