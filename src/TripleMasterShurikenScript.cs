using UnityEngine;

/// <summary>
/// Charged form of the triple shuriken: three master shuriken children fired together, each
/// stopping and spinning on its first hit. It is recycled when its last child ends.
/// </summary>
public class TripleMasterShurikenScript : BaseShotScript {
	public MasterShurikenScript[] filhos;

	public override void init()
	{
		base.init();
		filhos = GetComponentsInChildren<MasterShurikenScript>();
		foreach (MasterShurikenScript filho in filhos)
		{
			filho.init();
		}
	}

	public override void onPrepareShot()
	{
		base.onPrepareShot();
		foreach (MasterShurikenScript filho in filhos)
		{
			filho.onPrepareShot();
		}
	}

	public override void resetShot()
	{
		foreach (MasterShurikenScript filho in filhos)
		{
			filho.resetShot();
		}
	}
}
