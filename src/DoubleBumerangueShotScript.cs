/*
 * Container shot that carries BumerangueShotScript children: init collects and initializes them,
 * and preparing, resetting and firing are forwarded to each child, which receives itself as
 * shooter. On destruction it reports bonusCount minus one to the stage and returns itself to the
 * pool.
 */
using UnityEngine;

public class DoubleBumerangueShotScript : BaseShotScript {
	public BumerangueShotScript[] filhos;

	// Methods

	public override void init()
	{
		base.init();
		filhos = GetComponentsInChildren<BumerangueShotScript>();
		foreach (BumerangueShotScript filho in filhos)
		{
			filho.init();
		}
	}

	public override void onDestroyShot()
	{
		if (bonusCount > 0)
		{
			MainStageScript.instance.addBonusCount(bonusCount-1);
		}
		ProjectileManagerScript.instance.recycleProjectile(gameObject);
	}

	public override void onPrepareShot()
	{
		base.onPrepareShot();
		foreach (BumerangueShotScript filho in filhos)
		{
			filho.onPrepareShot();
		}
	}

	public override void resetShot()
	{
		foreach (BumerangueShotScript filho in filhos)
		{
			filho.resetShot();
		}
	}

	protected override void onShot(CannonScript cannon, EntityScript shooter)
	{
		foreach (BumerangueShotScript filho in filhos)
		{
			filho.setOnShot(cannon, filho.GetComponent<EntityScript>());
		}
	}

	public override void DisableColliders( ) {
		//do nothing
	}
}
