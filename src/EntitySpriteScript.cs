/*
 * Empty MonoBehaviour: its constructor, Start and Update do nothing.
 */
using UnityEngine;

public class EntitySpriteScript : MonoBehaviour {
	public EntitySpriteScript() {
	}

	private void Start() {
	}

	private void Update() {
	}
}
