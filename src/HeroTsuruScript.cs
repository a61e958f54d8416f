using UnityEngine;

/// <summary>
/// Follows the hero's position every frame.
/// </summary>
public class HeroTsuruScript : EntityScript {

	public HeroScript hero;

	// Use this for initialization
	void Start () {
		base.Start ();
		// Needs a HeroScript in the scene; otherwise Update fails when it reads the hero.
		hero = HeroScript.player;
	}
	
	// Update is called once per frame
	void Update () {
		transform.position = hero.gameObject.transform.position;
	}

	public void setVisible(bool b) {
		foreach( SpriteRenderer renderer in GetComponentsInChildren<SpriteRenderer>()) {
			renderer.enabled = b;
		}
	}
}
