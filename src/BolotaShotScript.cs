/*
 * Shot that flies straight: it moves by speed each update and recycles when it leaves the screen
 * or its hp of 1 is spent. Its particles start on firing and are cleared on reset.
 */
using System.Collections;
using UnityEngine;

public class BolotaShotScript : BaseShotScript {
	public ParticleSystem particles;


	// Use this for initialization
	private void Start () {
		base.Start ();
	}

	public override void init()
	{
		base.init();
		this.hp = 1;
		this.dh = new ArrayList();
	}

	public override void onPrepareShot()
	{
		base.onPrepareShot();
		this.particles.Play();
	}

	public override void resetShot()
	{
		base.resetShot ();
		this.particles.Clear();
		this.dh.Clear();
	}

	protected override void onShotUpdate (float deltaTime)
	{
		this.transform.Translate(this.speed * deltaTime);

		if(isOutOfScreen() || this.hp <= 0)
		{
			this.onDestroyShot();
		}
	}
}
