/*
 * Flame shot that attaches to its shooter and pulses between a small and a big flame. Each shot
 * update grows or shrinks the flame sprite's scale and the box collider at matched rates until
 * they reach their limits. A timer then holds that size before the state flips. Entering the big
 * flame adds 0.2 lightness and leaving it removes 0.2. isLighting records when that removal is
 * still due, so destroying the shot can undo it. init must run before updates, because it sets the
 * collider limits and rates.
 */
using UnityEngine;
using System.Collections;

public class MulaFireScript : FireScript {

	public enum MulaState {NONE, BIGFLAME, SMALLFLAME};
	public MulaState currentState; 
	public GameObject flameSprite;
	public Vector3 minColliderSize, maxColliderSize;
	public float minSize, maxSize;
	public Vector2 factorGrowthCollider;
	public float factorGrowth;
	public float timeBigFlame;
	public float timeSmallFlame;
	private BoxCollider boxcollider;
	public bool isLighting;

	private void Start () {
		base.Start ();
		hp = 1;
		changeState (MulaState.SMALLFLAME);
		isLighting = false;
		anim = GetComponentInChildren<Animator> ();
	}

	public override void init () {
		boxcollider = GetComponent<BoxCollider> ();
		if (boxcollider != null) {
			minColliderSize = boxcollider.size;
			// The maximum collider size scales the starting size by maxSize / minSize. For
			// example, size (65, 70) with minSize 0.5 and maxSize 1 gives (130, 140).
			maxColliderSize = minColliderSize * (1 / minSize) * maxSize;
			// The collider rate is its size range divided by the time the sprite needs to cover
			// its own range, so both reach their limits together. With the numbers above and
			// factorGrowth 0.25, the sprite needs 2 seconds and the collider grows 32.5 and 35 per
			// second.
			factorGrowthCollider = new Vector2 ((maxColliderSize.x - minColliderSize.x) / ((maxSize - minSize) / factorGrowth), 
				(maxColliderSize.y - minColliderSize.y) / ((maxSize - minSize) / factorGrowth));
		}
		dh = new System.Collections.ArrayList ();
		anim = GetComponentInChildren<Animator> ();
	}

	protected override void onShot (CannonScript cannon, EntityScript shooter) {
        AudioManagerScript.instance.playAudio(audioClip, true);
		// Parenting to the shooter and copying the cannon's local position and rotation keeps the
		// flame on the cannon as the shooter moves.
		transform.parent = shooter.gameObject.transform;
		transform.localPosition = cannon.transform.localPosition; 
		transform.localRotation = cannon.transform.localRotation; 
		// A MulaSemCabecaScript shooter receives a reference to this flame, and this flame's
		// animator bool "big" is set.
		if (shooter is MulaSemCabecaScript) {
            MulaSemCabecaScript MSCS = shooter.gameObject.GetComponent<MulaSemCabecaScript>();
            MSCS.flame = gameObject;
            if (!anim.GetBool("big")) {
                anim.SetBool("big", true);
            }
		}
	}

	private void changeState (MulaState newState) {
		if (!currentState.Equals (newState)) {
		 	currentState = newState;
			switch (currentState) {
			case MulaState.BIGFLAME:
				timer = 0;
				break;
			case MulaState.SMALLFLAME:
				timer = 0;
				break;
			}
		}
	}

	private void updateState (float deltaTime) {
		switch (currentState) {
		case MulaState.NONE:
			break;
		case MulaState.BIGFLAME:			
			// Growth stops as soon as either x or y reaches maxSize; from then on the timer counts
			// the hold at full size.
			if (flameSprite.transform.localScale.x < maxSize && flameSprite.transform.localScale.y < maxSize) {
				flameSprite.transform.localScale = new Vector3( Mathf.Clamp(flameSprite.transform.localScale.x + factorGrowth * deltaTime, minSize, maxSize),
				                                               Mathf.Clamp(flameSprite.transform.localScale.y + factorGrowth * deltaTime, minSize, maxSize),
				                                               Mathf.Clamp(flameSprite.transform.localScale.z + factorGrowth * deltaTime, minSize, maxSize));
				if (boxcollider != null) {
					boxcollider.size = new Vector3(Mathf.Clamp(boxcollider.size.x + factorGrowthCollider.x * deltaTime, minColliderSize.x, maxColliderSize.x),
					                               					Mathf.Clamp(boxcollider.size.y + factorGrowthCollider.y * deltaTime, minColliderSize.y, maxColliderSize.y),
					                               					20);
					
				adjustCenterofBoxCollider(boxcollider);
				}
			} else {
				timer += deltaTime;
				if(timer > timeBigFlame){
					addLightness(-0.2f);
					isLighting = false;
					changeState(MulaState.SMALLFLAME);
				}
			}
			break;
		case MulaState.SMALLFLAME:
			
			if (flameSprite.transform.localScale.x > minSize && flameSprite.transform.localScale.y > minSize) {
				flameSprite.transform.localScale = new Vector3( Mathf.Clamp(flameSprite.transform.localScale.x - factorGrowth * deltaTime, minSize, maxSize),
				                                               Mathf.Clamp(flameSprite.transform.localScale.y - factorGrowth * deltaTime, minSize, maxSize),
				                                               Mathf.Clamp(flameSprite.transform.localScale.z - factorGrowth * deltaTime, minSize, maxSize));
				if (boxcollider != null) {
					boxcollider.size = new Vector3(Mathf.Clamp(boxcollider.size.x - factorGrowthCollider.x * deltaTime, minColliderSize.x, maxColliderSize.x),
					                               Mathf.Clamp(boxcollider.size.y - factorGrowthCollider.y * deltaTime, minColliderSize.y, maxColliderSize.y),
					                               20);

					adjustCenterofBoxCollider(boxcollider);
				}
			} else {
				timer += deltaTime;
				if(timer > timeSmallFlame){
					// This is paired with the -0.2 applied when the big flame ends, or when the
					// shot is destroyed while isLighting is set.
					addLightness(0.2f);
					isLighting = true;
					changeState(MulaState.BIGFLAME);
				}
			}
			break;
		}
	}
	private void adjustCenterofBoxCollider(BoxCollider boxcollider) {

		// Centering at half the height keeps the box's bottom at local y 0, so the box extends
		// upward as it grows. The Vector2 becomes a center with z 0.
		Vector2 newOffset = new Vector2 (0, boxcollider.size.y / 2.0f);
		boxcollider.center = newOffset;

	}

	public override void onPrepareShot () {
		base.onPrepareShot ();
	}

	protected override void onShotUpdate (float deltaTime) {
		updateState (deltaTime);
		flare.transform.position = new Vector3 (flare.transform.position.x, flare.transform.position.y, transform.position.z - 3);
	}

	public override void resetShot () {
		base.resetShot ();
		flameSprite.transform.localScale = Vector3.one * 0.5f;
		boxcollider.center = new Vector3 (0, 35, 0);
		boxcollider.size = new Vector3 (65, 70, 20);
		// The state is assigned directly rather than through changeState, so this method does not
		// clear the timer. The center of 35 is half of the height 70, matching
		// adjustCenterofBoxCollider.
		currentState = MulaState.SMALLFLAME;
	}

	public override void onDestroyShot () {
		base.onDestroyShot ();
		if (isLighting) {
			addLightness (-0.2f);
		}
	}
}
