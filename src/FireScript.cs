/*
 * Acts as a flame shot that darkens the scene lighting while it exists, and either travels freely
 * or rides on its shooter. The FOLLOWSHOOTER variant is parented to the shooter at the cannon's
 * local pose and never ends itself in onShotUpdate. The default variant ends when it leaves the
 * screen, loses its hp or outlives lifetime, and gives back the lighting it took.
 */
using UnityEngine;

public class FireScript : BaseShotScript 
{
	public enum eVariations
	{
		DEFAULT,
		FOLLOWSHOOTER
	}
	
	public eVariations 		eVariation;
	public float 			timer;
	public Animator 		anim;
	
	public float 			lightness;
	public GameObject 		flare;

	private void Start () 
	{
		base.Start();
		
		hp = 1;
		anim = GetComponent<Animator>();
	}
	
	protected override void onShot(CannonScript cannon, EntityScript shooter)
	{
		AudioManagerScript.instance.playAudio(audioClip, true);
		
		if(eVariation.Equals(FireScript.eVariations.FOLLOWSHOOTER))
		{
			// Reparenting makes the flame move with the shooter. The cannon's local position and
			// rotation are copied so the flame sits where the cannon does.
			transform.parent = shooter.gameObject.transform;
			transform.localPosition = cannon.transform.localPosition;
			transform.localRotation = cannon.transform.localRotation;
			
			if(shooter is MulaSemCabecaScript)
			{
				MulaSemCabecaScript mula = shooter.gameObject.GetComponent<MulaSemCabecaScript>();
				// A MulaSemCabecaScript shooter keeps a reference to its flame object.
				mula.flame = gameObject;
			}
		}
		
		addLightness(lightness);
	}
	public override void onPrepareShot()
	{
		base.onPrepareShot();
	}
	
	protected override void onShotUpdate(float deltaTime)
	{
		timer += deltaTime;
		
		if(!eVariation.Equals(FireScript.eVariations.FOLLOWSHOOTER))
		{
			if(isOutOfScreen() || hp <= 0 || timer > lifetime)
			{
				// Passing the negative amount raises the light factor by what onShot lowered it.
				addLightness(-lightness);
				onDestroyShot();
			}
		}

		// The flare keeps its x and y but stays 3 units below the flame on z.
		flare.transform.position = new Vector3(flare.transform.position.x, 
			                                   flare.transform.position.y, 
			                                   transform.position.z -3);
	}
	
	public void addLightness(float factor)
	{
		if(LightManagerScript.instance != null)
		{
			// The factor is lowered by the given amount and clamped to 0..0.75. For example, 0.5
			// with lightness 0.2 gives 0.3. Because of the clamp, restoring does not always return
			// the earlier value.
			LightManagerScript.instance.factor =
					Mathf.Clamp(LightManagerScript.instance.factor - factor, 0, 0.75f);
		}
	}
	
	public override void resetShot()
	{
		timer = 0;
		
		base.resetShot();
		
		// The "big" animator flag is cleared so a recycled flame starts without it.
		if(anim.GetBool("big"))
		{
			anim.SetBool("big", false);
		}
		
		// Unregisters the looping audio started in onShot.
		AudioManagerScript.instance.unregisterSound(audioClip);
	}
}
