using UnityEngine;

public class BananaScript : TiroFilhoScript {

	public Vector3 impulse;
	public float factorGravity;
	public float speedRotationFactor;

	public Quaternion originalRotation;
	public Vector3 originalLocalPosition;

	// Use this for initialization
	void Start () {
		base.Start();
	}

	public override void init() {
		base.init();
		originalLocalPosition = transform.localPosition;
		originalRotation = transform.rotation;
	}

	/// <summary>
	/// Returns to the position and rotation captured in init, with no speed or bonus, and reactivates.
	/// </summary>
	public override void resetShot() {

		transform.localPosition = originalLocalPosition;
		transform.rotation = originalRotation;

		bonusCount = 0;
		speed = Vector3.zero;
		gameObject.SetActive(true);
	}

	protected override void onShotUpdate(float deltaTime) {

		transform.Translate(this.speed * deltaTime);
		// factorGravity comes off speed.y once per update, e.g. 0.5 over 10 updates lowers it by
		// 5.
		this.speed = new Vector3(this.speed.x, this.speed.y - this.factorGravity, this.speed.z);

		// Spins faster as speed grows. It needs a child named BananaSprite.
		transform.Find("BananaSprite").Rotate (Vector3.forward, speed.magnitude * speedRotationFactor);

		// Testa se saiu da tela ou está sem HP
		if (isOutOfScreen() || hp <= 0) {

			onDestroyShot();
		}
	}

	public override void onDestroyShot() {
		base.onDestroyShot ();
	}
}
