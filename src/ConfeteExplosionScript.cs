/*
 * Explosion child shot whose init creates the dh list that resetShot only clears.
 */
using UnityEngine;
using System.Collections;

public class ConfeteExplosionScript : TiroFilhoScript {


	// Methods
	void Start()
	{
		base.Start();
	}

	public override void init()
	{
		base.init();
		dh = new ArrayList();

	}

	public override void resetShot()
	{
		dh.Clear();

	}
}
