using UnityEngine;

/// <summary>
/// The dragon fight's background: magma rises from below the screen and two walls close in from
/// the sides; setImminentEruption shakes the whole background.
/// </summary>
public class CaveBossBackgroundScript : MonoBehaviour {

	public GameObject magma, wallLeft, wallRight;
	public Vector3 magmaDownPosition = new Vector3 (0, -500, 0);
	public Vector3 magmaUpPosition = new Vector3 (0, -260, 0);
	public Vector3 wallLeftPosition = new Vector3 (-556, 0, 0);
	public Vector3 wallRightPosition = new Vector3 (556, 0, 0);
	public float wallsOutDistance = 300.0f;
	public float speedMagma = 20.0f;
	public float speedWalls = 60.0f;
	public float shakeIntensity = 4.0f;

	public bool isShaking;
	bool isRisingMagma;
	bool isRisingWalls;
	Vector3 shakeCenter;

	/// <summary>
	/// Puts the magma under the screen and the walls out at the sides.
	/// </summary>
	public void setInitialPosition() {
		magma.transform.localPosition = magmaDownPosition;
		wallLeft.transform.localPosition = new Vector3 (wallLeftPosition.x - wallsOutDistance, wallLeftPosition.y, wallLeftPosition.z);
		wallRight.transform.localPosition = new Vector3 (wallRightPosition.x + wallsOutDistance, wallRightPosition.y, wallRightPosition.z);
	}

	public void riseMagma() {
		isRisingMagma = true;
	}

	public void riseMagmaNow() {
		magma.transform.localPosition = magmaUpPosition;
		isRisingMagma = false;
	}

	public void riseWalls() {
		isRisingWalls = true;
	}

	/// <summary>
	/// Starts the shaking; it goes on for the rest of the fight.
	/// </summary>
	public void setImminentEruption() {
		shakeCenter = transform.localPosition;
		isShaking = true;
	}

	void Update () {
		if (isRisingMagma) {
			magma.transform.localPosition = Vector3.MoveTowards (magma.transform.localPosition, magmaUpPosition, speedMagma * Time.deltaTime);
			if (magma.transform.localPosition == magmaUpPosition) {
				isRisingMagma = false;
			}
		}

		if (isRisingWalls) {
			wallLeft.transform.localPosition = Vector3.MoveTowards (wallLeft.transform.localPosition, wallLeftPosition, speedWalls * Time.deltaTime);
			wallRight.transform.localPosition = Vector3.MoveTowards (wallRight.transform.localPosition, wallRightPosition, speedWalls * Time.deltaTime);
			if (wallLeft.transform.localPosition == wallLeftPosition && wallRight.transform.localPosition == wallRightPosition) {
				isRisingWalls = false;
			}
		}

		if (isShaking) {
			transform.localPosition = shakeCenter + new Vector3 (Random.Range (-shakeIntensity, shakeIntensity), Random.Range (-shakeIntensity, shakeIntensity), 0);
		}
	}
}
