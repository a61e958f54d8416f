/*
 * Animates two letterbox bars by their vertical scale, growing them to 0.2 or shrinking them to 0
 * depending on fadeOut. When willHideAutomatic is on, fadeOut is set after timeToHide.
 */
using UnityEngine;

public class WidescreenBordersScript : MonoBehaviour {
	public GameObject upperBorder;
	public GameObject bottomBorder;
	public bool fadeOut;
	public float speed;

	public bool willHideAutomatic;
	public float timeToHide;
	public float currentTime;

	// Use this for initialization
	void Start () {
		// A zero speed would freeze the bars, so it defaults to 1.
		speed = speed == 0 ? 1 : speed;
		upperBorder.transform.localScale = new Vector3(1, 0, 1);
		bottomBorder.transform.localScale = new Vector3(1, 0, 1);
	}
	
	void FixedUpdate () {
		if (willHideAutomatic)
		{
			if (currentTime > timeToHide)
			{
				fadeOut = true;
			}
			else
			{
				currentTime += Time.deltaTime;
			}
		}

		if (fadeOut)
		{
			// Only the upper bar is tested and the bottom bar changes in step with it; both snap
			// exactly to the limit once it is passed.
			if (upperBorder.transform.localScale.y > 0)
			{
				upperBorder.transform.localScale -= Vector3.up * Time.deltaTime * speed;
				bottomBorder.transform.localScale -= Vector3.up * Time.deltaTime * speed;
			}
			else
			{
				upperBorder.transform.localScale = new Vector3(1, 0, 1);
				bottomBorder.transform.localScale = new Vector3(1, 0, 1);
			}
		}
		else
		{
			if (upperBorder.transform.localScale.y < 0.2f)
			{
				upperBorder.transform.localScale += Vector3.up * Time.deltaTime * speed;
				bottomBorder.transform.localScale += Vector3.up * Time.deltaTime * speed;
			}
			else
			{
				upperBorder.transform.localScale = new Vector3(1, 0.2f, 1);
				bottomBorder.transform.localScale = new Vector3(1, 0.2f, 1);
			}
		}
	}
}
