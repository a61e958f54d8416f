/*
 * Fires every cannon on its own timer, stepping each through the delayShot list in turn, while
 * spinning the whole form about z at rotationSpeed degrees per second. difficultyUp speeds up both
 * the firing and the spin.
 */
using UnityEngine;

public class RaposaFirstFormScript : RaposaFormScript {
	public CannonScript[] cannons;
	public float[] delayShot;
	private int[] currentDelayShot;
	private float[] timer;
	public float rotationSpeed;
    public float divider;

	// Use this for initialization
	public void Start () {
		base.Start();


        divider = 1;
		currentDelayShot = new int[cannons.Length];
		timer = new float[cannons.Length];

		for(int i = 0; i < currentDelayShot.Length; i++) {
			// Cannons start at staggered entries: four cannons with two delays start at indices 0,
			// 1, 0, 1.
			currentDelayShot[i] = i % delayShot.Length;
			timer[i] = 0;
		}
	}
	
	// Update is called once per frame
	protected override void onEnemyUpdate(float deltaTime) {
		for(int i = 0; i < cannons.Length; i++) {
			timer[i] += deltaTime;
			if (timer[i] > delayShot[currentDelayShot[i]] / divider) {
				cannons[i].shot();
				timer[i] = 0;
				currentDelayShot[i] = (currentDelayShot[i] + 1) % delayShot.Length;
			}
		}

		this.transform.Rotate(Vector3.forward * (deltaTime * rotationSpeed));
	}

    public override void difficultyUp() {
        base.difficultyUp();

        // A divider of 1.5 turns a 1.5-second delay into 1 second. rotationSpeed doubles again on
        // every call.
        divider = 1.5f;
        rotationSpeed *= 2;
    }
}
