/*
 * Counts a displayed integer toward valor at speed units per second. continuosValue accumulates
 * fractional progress and its floor is shown. setNow jumps straight to valor, and an optional
 * shadow object mirrors every shown value through setNow.
 */
using UnityEngine;

public class NumberTextScript : MonoBehaviour {
	public int valor;
	public int currentValue;
	public string format;
	/// <summary>
	/// Fractional counterpart of currentValue, so slow speeds still advance across frames.
	/// </summary>
	public float continuosValue;

	public float speed;

	public bool hasShadow;
	public GameObject shadow;

	void Start()
	{
		continuosValue = this.valor;
		currentValue = this.valor;
		this.setNewText( this.valor );
	}

	public virtual void setNewText(int newValue)
	{
		if ( format != "")
		{
			this.GetComponent<GUIText>().text = string.Format("{0:000}", newValue);
			if ( this.hasShadow ) {
				// The shadow receives the already displayed value and jumps to it directly, so it
				// never animates on its own.
				shadow.GetComponent<NumberTextScript>().valor = newValue; 
				shadow.GetComponent<NumberTextScript>().setNow();


			}
		}
		else
		{
			this.GetComponent<GUIText>().text = "" + newValue.ToString() ;
			if ( this.hasShadow ) {
				shadow.GetComponent<NumberTextScript>().valor = newValue; 
				shadow.GetComponent<NumberTextScript>().setNow();
			}
			
		}
	}

	public void FixedUpdate()
	{
		if ( this.currentValue != this.valor )
		{
			if (this.valor > this.currentValue )
			{
				// Inside FixedUpdate, Time.deltaTime is the fixed step. Example: speed 50 with a
				// 0.02 step adds 1 per call, so 10 reaches 20 in ten calls.
				this.continuosValue = Mathf.Min(this.continuosValue + Time.deltaTime*speed, this.valor);
			}
			else if ( this.valor < this.currentValue )
			{
				this.continuosValue = Mathf.Max(this.continuosValue - Time.deltaTime*speed, this.valor);
			}

			// The step is clamped at valor, so floor never passes it in either direction.
			this.currentValue = Mathf.FloorToInt(this.continuosValue);
			this.setNewText (this.currentValue);
		}
		else
		{
			// Resynchronizes the accumulator once the target is reached, so a later change starts
			// from the exact value.
			this.continuosValue = this.valor;
		}

	}

	public  void setNow()
	{
		this.currentValue = this.valor;
		this.continuosValue = this.valor;
		this.setNewText(this.valor);
	}
	public bool isChanging()
	{
		return this.valor != this.currentValue;
	}
		
}
