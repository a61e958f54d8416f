/*
 * Shows floating bonus text with a shadow copy. The text and shadow GUIText materials fade in
 * together while drifting upward, hold for a moment, fade out, and then the GameObject is
 * destroyed. Start and showBonus run the same setup: white and black colours at zero alpha, a
 * small downward nudge, the text copied to the shadow, the hold timer cleared and bonusSound
 * played. FixedUpdate then advances BonusState by one step per tick.
 */
using UnityEngine;
public class BonusScript : MonoBehaviour {
	
	public GameObject shadowGuiText;
	public float speed;
	private Color originalColor;
	private Color originalShadowColor;
	public float timeAppearing;

	public AudioClip bonusSound;
	
	public enum BonusState{APPEARING,APPEARED,DISAPPEARING,DISAPPEAREAD};
	public BonusState state;
	
	/// <summary>
	/// Reads and writes only this object's GUIText. The shadow receives a copy only in Start or
	/// showBonus, so change the text before calling showBonus.
	/// </summary>
	public virtual string text {
		get { return GetComponent<GUIText>().text; }
		set { GetComponent<GUIText>().text = value; }
	}
	public virtual Vector3 bonusPosition {
		get { return gameObject.transform.position; }
		set { gameObject.transform.position = value; }
	}
	
	private void initScript()
	{
	}
	
	// Use this for initialization
	void Start () 
	{
		originalColor = new Color(1,1,1,1);
		gameObject.GetComponent<GUIText>().material.color = originalColor;
		// The opaque colour is replaced at once with a zero-alpha copy. originalColor keeps full
		// alpha so that later frames can rebuild the colour from its RGB and vary only alpha.
		gameObject.GetComponent<GUIText>().material.color = new Color(originalColor.r,originalColor.g,originalColor.b,0);
		
		originalShadowColor = new Color(0,0,0,1);
		shadowGuiText.GetComponent<GUIText>().material.color = originalShadowColor;
		shadowGuiText.GetComponent<GUIText>().material.color = new Color(originalShadowColor.r,originalShadowColor.g,originalShadowColor.b,0);
		
		state = BonusState.APPEARING;
		gameObject.transform.Translate(Vector3.down*0.06f);
		
		shadowGuiText.GetComponent<GUIText>().text = GetComponent<GUIText>().text;
		
		timeAppearing = 0;
		state = BonusState.APPEARING;
		AudioManagerScript.instance.playAudio(bonusSound, false);
	}
	
	void FixedUpdate() 
	{
		switch(state)
		{
			case BonusState.APPEARING:
				// Alpha rises by speed per second. For example, with speed 2 it reaches 1 in 0.5
				// s, and the text rises 0.25 units in that time.
				gameObject.GetComponent<GUIText>().material.color = new Color(originalColor.r,originalColor.g,originalColor.b,gameObject.GetComponent<GUIText>().material.color.a+Time.deltaTime*speed);
				shadowGuiText.GetComponent<GUIText>().material.color = new Color(originalShadowColor.r,originalShadowColor.g,originalShadowColor.b,shadowGuiText.GetComponent<GUIText>().material.color.a+Time.deltaTime*speed);
				gameObject.transform.Translate(Vector3.up*0.5f*Time.deltaTime);
				
				// Only the main text's alpha decides the transition; the shadow's alpha moves in
				// step because both start at 0 and change by the same amount.
				if(gameObject.GetComponent<GUIText>().material.color.a>=1)
				{
					state = BonusState.APPEARED;
					AudioManagerScript.instance.playAudio(bonusSound, false);
				}
				break;
			
			case BonusState.APPEARED:
				timeAppearing += Time.deltaTime;
				// APPEARED holds the text fully visible for 1.5 s, counted in timeAppearing.
				if(timeAppearing > 1.5f) state = BonusState.DISAPPEARING;
				break;
				
			case BonusState.DISAPPEARING:
				
				// Fades at 0.6 of the fade-in rate. For example, with speed 2 going from alpha 1
				// to 0 takes about 0.83 s.
				gameObject.GetComponent<GUIText>().material.color = new Color(originalColor.r,originalColor.g,originalColor.b,gameObject.GetComponent<GUIText>().material.color.a-Time.deltaTime*speed*0.6f);
				shadowGuiText.GetComponent<GUIText>().material.color = new Color(originalShadowColor.r,originalShadowColor.g,originalShadowColor.b,shadowGuiText.GetComponent<GUIText>().material.color.a-Time.deltaTime*speed*0.6f);
				
				if(gameObject.GetComponent<GUIText>().material.color.a<=0)
					state = BonusState.DISAPPEAREAD;
				
				break;
				
				
			// Reached one tick after alpha drops to zero or below, so the destroy happens on the
			// following FixedUpdate.
			case BonusState.DISAPPEAREAD:
				GameObject.Destroy(gameObject);
				break;
		}
		
	}
	
	
	/// <summary>
	/// Restarts the whole appear sequence on demand. Each call moves the text another 0.06 down
	/// from wherever it currently is.
	/// </summary>
	public virtual void showBonus()
	{		
		originalColor = new Color(1,1,1,1);
		gameObject.GetComponent<GUIText>().material.color = originalColor;
		gameObject.GetComponent<GUIText>().material.color = new Color(originalColor.r,originalColor.g,originalColor.b,0);
		
		originalShadowColor = new Color(0,0,0,1);
		shadowGuiText.GetComponent<GUIText>().material.color = originalShadowColor;
		shadowGuiText.GetComponent<GUIText>().material.color = new Color(originalShadowColor.r,originalShadowColor.g,originalShadowColor.b,0);
		
		state = BonusState.APPEARING;
		gameObject.transform.Translate(Vector3.down*0.06f);
		
		shadowGuiText.GetComponent<GUIText>().text = GetComponent<GUIText>().text;
		
		timeAppearing = 0;
		state = BonusState.APPEARING;
		AudioManagerScript.instance.playAudio(bonusSound, false);
	}
}
