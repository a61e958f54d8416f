using UnityEngine;

/// <summary>
/// Holds three shuriken children fired together, each flying along its own rotation like the
/// single shuriken (or, in TripleMasterShurikenScript, stopping and spinning on its first hit like
/// the master shuriken). It is recycled when its last child ends.
/// </summary>
public class TripleHeroShuriken : BaseShotScript {
	public TiroFilhoScript[] filhos;

	public override void init()
	{
		base.init();
		filhos = GetComponentsInChildren<TiroFilhoScript>();
		foreach (TiroFilhoScript filho in filhos)
		{
			filho.init();
		}
	}

	public override void onPrepareShot()
	{
		base.onPrepareShot();
		foreach (TiroFilhoScript filho in filhos)
		{
			filho.onPrepareShot();
		}
	}

	public override void resetShot()
	{
		foreach (TiroFilhoScript filho in filhos)
		{
			filho.resetShot();
		}
	}
}
