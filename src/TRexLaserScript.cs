using System.Collections;
using UnityEngine;

/// <summary>
/// Beam that unrolls along its local x up to maxLength, stays out while its owner sweeps it, and
/// rolls back on request, like BlowerScript. The hurting part is a TiroFilhoScript child holding
/// bodyCollider.
/// </summary>
public class TRexLaserScript : BaseShotScript {

	public enum TRexLaserState
	{
		NONE,
		UNROLL,
		ATTACK,
		ROLL
	}

	public TRexLaserState currentState;
	public float unfoldingSpeed;
	public float maxLength;
	public float currentLength;
	public bool isBeingShot;
	public BoxCollider bodyCollider;
	public SpriteClipperScript bodyClipper;
	public GameObject edgeObject;

	public override void init()
	{
		base.init();
		this.dh = new ArrayList();
		this.resetShot();
	}

	public override void resetShot()
	{
		base.resetShot();
		// The looping sound is registered from unroll until the beam is back in, so only then is
		// it unregistered.
		if(!this.currentState.Equals(TRexLaserState.NONE))
		{
			AudioManagerScript.instance.unregisterSound(this.audioClip);
		}
		this.isBeingShot = false;
		this.changeState(TRexLaserState.NONE);
		this.setLength(0);
	}

	public void unrollLaser()
	{
		// Unrolling again while rolling back goes on from the present length, with the sound
		// still playing.
		if(this.currentState.Equals(TRexLaserState.NONE))
		{
			AudioManagerScript.instance.playAudio(this.audioClip, true);
		}
		this.isBeingShot = true;
		this.changeState(TRexLaserState.UNROLL);
	}

	public void rollLaser()
	{
		this.isBeingShot = false;
		if(!this.currentState.Equals(TRexLaserState.NONE))
		{
			this.changeState(TRexLaserState.ROLL);
		}
	}

	/// <summary>
	/// The owner is gone: the beam is cut at once and its sound released.
	/// </summary>
	public void dieLaser()
	{
		AudioManagerScript.instance.unregisterSound(this.audioClip);
		this.isBeingShot = false;
		this.changeState(TRexLaserState.NONE);
		this.setLength(0);
	}

	protected void changeState(TRexLaserState newState)
	{
		if(!newState.Equals(this.currentState))
		{
			this.currentState = newState;
		}
	}

	protected override void onShotUpdate(float deltaTime)
	{
		switch(currentState)
		{
			case TRexLaserState.UNROLL:
				this.setLength(Mathf.MoveTowards(this.currentLength, this.maxLength, this.unfoldingSpeed * deltaTime));
				if(this.currentLength >= this.maxLength)
				{
					this.changeState(TRexLaserState.ATTACK);
				}
				break;
			case TRexLaserState.ROLL:
				this.setLength(Mathf.MoveTowards(this.currentLength, 0, this.unfoldingSpeed * deltaTime));
				if(this.currentLength <= 0)
				{
					AudioManagerScript.instance.unregisterSound(this.audioClip);
					this.changeState(TRexLaserState.NONE);
				}
				break;
		}
	}

	/// <summary>
	/// The body shows and hits from the origin to the edge; with no length the collider is off.
	/// </summary>
	private void setLength(float length)
	{
		this.currentLength = length;
		this.bodyClipper.rectBounds.width = length;
		this.edgeObject.transform.localPosition = new Vector3(length, this.edgeObject.transform.localPosition.y, this.edgeObject.transform.localPosition.z);
		this.bodyCollider.size = new Vector3(length, this.bodyCollider.size.y, this.bodyCollider.size.z);
		this.bodyCollider.center = new Vector3(length / 2, this.bodyCollider.center.y, this.bodyCollider.center.z);
		this.bodyCollider.enabled = length > 0;
	}
}
