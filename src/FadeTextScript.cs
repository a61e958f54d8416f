/*
 * Drives an exSpriteFont's bottom, top and outline alpha through the ordered fade steps in
 * scriptFade. Start and Reset read the current step, set the alpha to 0 for a fade-in or 1 for a
 * fade-out, and seed fadeFactor from that alpha. After timeToStart has passed delay, FixedUpdate
 * moves fadeFactor by deltaTime * speed each tick and writes it into all three colours. Once a
 * step reaches its end, the script holds for waitTime and then advances currentFade. When every
 * step is used, hasEndedCurrentText turns true and, if willAutoDestroy is set, destroyMe is
 * called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class FadeTextScript : FadeInOutScript
{
	private void Start()
	{
		this.spriteFont = base.GetComponent<exSpriteFont>();
		// scriptFade must hold at least one step, or indexing element 0 throws.
		this.fadeType = this.scriptFade[this.currentFade];
		// The RGB taken from botColor is reused for topColor as well, so any separate top tint is
		// replaced here.
		this.fadeColor = this.spriteFont.botColor;
		switch (this.fadeType)
		{
		case FadeInOutScript.FadeType.FADE_IN:
			this.spriteFont.botColor = new Color(this.fadeColor.r, this.fadeColor.g, this.fadeColor.b, 0f);
			this.spriteFont.topColor = new Color(this.fadeColor.r, this.fadeColor.g, this.fadeColor.b, 0f);
			this.spriteFont.outlineColor = new Color(this.spriteFont.outlineColor.r, this.spriteFont.outlineColor.g, this.spriteFont.outlineColor.b, 0f);
			break;
		case FadeInOutScript.FadeType.FADE_OUT:
			this.spriteFont.botColor = new Color(this.fadeColor.r, this.fadeColor.g, this.fadeColor.b, 1f);
			this.spriteFont.topColor = new Color(this.fadeColor.r, this.fadeColor.g, this.fadeColor.b, 1f);
			this.spriteFont.outlineColor = new Color(this.spriteFont.outlineColor.r, this.spriteFont.outlineColor.g, this.spriteFont.outlineColor.b, 1f);
			break;
		}
		// A zero speed would never finish a fade; the 0.15 default makes a full 0 to 1 fade take
		// about 6.7 seconds.
		if (this.speed == 0f)
		{
			this.speed = 0.15f;
		}
		// This is 0 or 1 for the two fade types; any other type keeps the alpha botColor already
		// had.
		this.fadeFactor = this.spriteFont.botColor.a;
	}

	private void FixedUpdate()
	{
		// There is no return here, so the rest of the tick still runs after destroyMe.
		if (this.currentFade >= this.scriptFade.Length && this.willAutoDestroy)
		{
			this.destroyMe();
		}
		// timeToStart is cleared only in Reset, so the delay applies once before the first step,
		// not before each step.
		if (this.timeToStart < this.delay)
		{
			this.timeToStart += Time.deltaTime;
			return;
		}
		switch (this.fadeType)
		{
		case FadeInOutScript.FadeType.FADE_IN:
			if (!this.hasEndFade)
			{
				this.spriteFont.botColor = new Color(this.fadeColor.r, this.fadeColor.g, this.fadeColor.b, this.fadeFactor);
				this.spriteFont.topColor = new Color(this.fadeColor.r, this.fadeColor.g, this.fadeColor.b, this.fadeFactor);
				this.spriteFont.outlineColor = new Color(this.spriteFont.outlineColor.r, this.spriteFont.outlineColor.g, this.spriteFont.outlineColor.b, this.fadeFactor);
				// fadeFactor keeps rising while the wait runs, so a following FADE_OUT counts down
				// from above 1. For example, speed 0.15 over a 1 s wait adds 0.15.
				this.fadeFactor += Time.deltaTime * this.speed;
				if (this.fadeFactor >= 1f)
				{
					// The comparison is strict, so even a zero wait needs one extra tick before
					// advancing.
					if (this.timerWait > this.waitTime)
					{
						this.currentFade++;
						this.timerWait = 0f;
						// Past the last step, fadeType stays on the final entry and the counter
						// alone signals completion.
						if (this.currentFade < this.scriptFade.Length)
						{
							this.fadeType = this.scriptFade[this.currentFade];
							return;
						}
					}
					else
					{
						this.timerWait += Time.deltaTime;
					}
				}
				return;
			}
			// With hasEndFade set, neither fade branch changes anything.
			break;
		case FadeInOutScript.FadeType.FADE_OUT:
			if (!this.hasEndFade)
			{
				this.spriteFont.botColor = new Color(this.fadeColor.r, this.fadeColor.g, this.fadeColor.b, this.fadeFactor);
				this.spriteFont.topColor = new Color(this.fadeColor.r, this.fadeColor.g, this.fadeColor.b, this.fadeFactor);
				this.spriteFont.outlineColor = new Color(this.spriteFont.outlineColor.r, this.spriteFont.outlineColor.g, this.spriteFont.outlineColor.b, this.fadeFactor);
				this.fadeFactor -= Time.deltaTime * this.speed;
				if (this.fadeFactor <= 0f)
				{
					if (this.timerWait > this.waitTime)
					{
						this.currentFade++;
						this.timerWait = 0f;
						if (this.currentFade < this.scriptFade.Length)
						{
							this.fadeType = this.scriptFade[this.currentFade];
						}
					}
					else
					{
						this.timerWait += Time.deltaTime;
					}
				}
			}
			break;
		default:
			return;
		}
	}

	/// <summary>
	/// Restarts the sequence from the first step and re-arms the start delay. The RGB is re-read
	/// from botColor, whose colour is unchanged except for alpha. timerWait is not cleared.
	/// </summary>
	public void Reset()
	{
		this.currentFade = 0;
		this.fadeType = this.scriptFade[this.currentFade];
		this.fadeColor = this.spriteFont.botColor;
		switch (this.fadeType)
		{
		case FadeInOutScript.FadeType.FADE_IN:
			this.spriteFont.botColor = new Color(this.fadeColor.r, this.fadeColor.g, this.fadeColor.b, 0f);
			this.spriteFont.topColor = new Color(this.fadeColor.r, this.fadeColor.g, this.fadeColor.b, 0f);
			this.spriteFont.outlineColor = new Color(this.spriteFont.outlineColor.r, this.spriteFont.outlineColor.g, this.spriteFont.outlineColor.b, 0f);
			break;
		case FadeInOutScript.FadeType.FADE_OUT:
			this.spriteFont.botColor = new Color(this.fadeColor.r, this.fadeColor.g, this.fadeColor.b, 1f);
			this.spriteFont.topColor = new Color(this.fadeColor.r, this.fadeColor.g, this.fadeColor.b, 1f);
			this.spriteFont.outlineColor = new Color(this.spriteFont.outlineColor.r, this.spriteFont.outlineColor.g, this.spriteFont.outlineColor.b, 1f);
			break;
		}
		if (this.speed == 0f)
		{
			this.speed = 0.15f;
		}
		this.fadeFactor = this.spriteFont.botColor.a;
		this.timeToStart = 0f;
	}

	/// <summary>
	/// Changes only the text; the fade position and colours are left as they are.
	/// </summary>
	public void SetText(string text)
	{
		this.spriteFont.text = text;
	}

	public bool hasEndedCurrentText()
	{
		// True once currentFade has moved past the last index of scriptFade.
		return this.currentFade >= this.scriptFade.Length;
	}

	/// <summary>
	/// The last step, and anything beyond it, has no wait. For scriptFade {FADE_IN, FADE_OUT}, step
	/// 0 waits waitTimeBetweenFades[0] and step 1 waits 0. The array therefore needs at least
	/// scriptFade.Length - 1 entries.
	/// </summary>
	private float waitTime
	{
		get
		{
			if (this.currentFade >= this.scriptFade.Length - 1)
			{
				return 0f;
			}
			return this.waitTimeBetweenFades[this.currentFade];
		}
	}

	public exSpriteFont spriteFont;

	public FadeInOutScript.FadeType[] scriptFade;

	/// <summary>
	/// Index into scriptFade for the step now running; it equals the array length once all steps
	/// are done.
	/// </summary>
	private int currentFade;

	public float[] waitTimeBetweenFades;

	/// <summary>
	/// Seconds spent at the end of the current step; it is zeroed whenever a step advances.
	/// </summary>
	private float timerWait;
}
