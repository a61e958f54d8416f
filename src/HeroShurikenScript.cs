/*
 * Acts as a hero shuriken that flies in a straight line while its child sprite spins, and ends
 * when it leaves the screen or runs out of hp.
 */
using UnityEngine;


public class HeroShurikenScript : TiroFilhoScript 
{
	public float	rotationSpeed;
	public GameObject 	child;
	
	public Vector3 	originalLocalPosition;
	private Quaternion	originalRotation;
		
	// Use this for initialization
	private void Start () 
	{
		base.Start();
	}
	
	
	// override
	public override void init ()
	{
		base.init();
		
		// Both values are captured at init. resetShot restores the rotation but places the shot at
		// local zero rather than at this position.
		originalLocalPosition = transform.localPosition;
		originalRotation = transform.rotation;
		hasChildrenSprite = true;
	}
	
	public override void resetShot()
	{
		transform.localPosition = Vector3.zero;
		transform.rotation = originalRotation;
		
		bonusCount = 0;
		
		gameObject.SetActive(true);
	}	
	
	protected override void onShotUpdate(float deltaTime)
	{
		// Only the child spins, so the direction of travel set by this transform stays fixed.
		// rotationSpeed is converted from radians to degrees.
		child.transform.Rotate(Vector3.back*deltaTime*rotationSpeed*Mathf.Rad2Deg);
		
		// Translate works in local space, so speed follows the shot's own rotation.
		transform.Translate(speed*deltaTime);
		
		if(isOutOfScreen() || hp <= 0)
		{
			onDestroyShot();
		}	
	}
	
	public override void onDestroyShot() 
	{
		base.onDestroyShot();
	}
	
}
