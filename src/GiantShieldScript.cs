using UnityEngine;

/// <summary>
/// A big shield that turns and grows up to maxScale when opened; called again it folds back and
/// hides itself. GotPowerUpScript grows and turns the same way.
/// </summary>
public class GiantShieldScript : MonoBehaviour {

	public GameObject[] spriteObjects;
	/// <summary>
	/// In radians per second.
	/// </summary>
	public float rotateSpeed;
	public bool isGrowing;
	public float scaleSpeed;
	public float maxScale;
	private bool isOpen;

	/// <summary>
	/// The first call opens the shield from nothing, the next one folds it back.
	/// </summary>
	public virtual void initAnimation()
	{
		isOpen = !isOpen;
		if (isOpen)
		{
			gameObject.SetActive(true);
			foreach (GameObject obj in spriteObjects)
			{
				obj.SetActive(true);
			}
			transform.localScale = new Vector3(0, 0, 1);
			isGrowing = true;
		}
		else
		{
			isGrowing = false;
		}
	}

	private void FixedUpdate()
	{
		transform.Rotate(Vector3.forward, Time.deltaTime * rotateSpeed * 57.295780f);

		if (isGrowing)
		{
			transform.localScale += new Vector3(1, 1, 0) * scaleSpeed * Time.deltaTime;
			if (transform.localScale.x > maxScale)
			{
				isGrowing = false;
			}
		}
		else if (!isOpen)
		{
			transform.localScale -= new Vector3(1, 1, 0) * scaleSpeed * Time.deltaTime;
			if (transform.localScale.x <= 0)
			{
				gameObject.SetActive(false);
			}
		}
	}
}
