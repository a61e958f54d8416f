/*
 * Moves along dir at speed each frame and returns itself to its pool once isOverScreen is true.
 */
using UnityEngine;

public class FlyingTsuruScript : EntityScript {

	public float speed;
	public Vector3 dir;
	public FlyingTsuruPoolScript pool;

	void Update()
	{
		this.transform.Translate(dir * speed * Time.deltaTime);

		if(this.isOverScreen() && pool != null)
		{
			pool.freeTsuru(this);
			this.gameObject.SetActive(false);
		}
	}
}
