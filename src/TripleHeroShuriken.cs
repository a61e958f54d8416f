using UnityEngine;

/// <summary>
/// Holds three shuriken children fired together, each flying along its own rotation like the
/// single shuriken. It is recycled when its last child ends.
/// </summary>
public class TripleHeroShuriken : BaseShotScript {
	public HeroShurikenScript[] filhos;

	public override void init()
	{
		base.init();
		filhos = GetComponentsInChildren<HeroShurikenScript>();
		foreach (HeroShurikenScript filho in filhos)
		{
			filho.init();
		}
	}

	public override void onPrepareShot()
	{
		base.onPrepareShot();
		foreach (HeroShurikenScript filho in filhos)
		{
			filho.onPrepareShot();
		}
	}

	public override void resetShot()
	{
		foreach (HeroShurikenScript filho in filhos)
		{
			filho.resetShot();
		}
	}
}
