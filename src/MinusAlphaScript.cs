using UnityEngine;

/// <summary>
/// Sets every child exSprite to white with the given alpha each frame, so any tint the children had
/// is replaced.
/// </summary>
public class MinusAlphaScript : MonoBehaviour {

	public float alpha;

	private exSprite[] sprites;

	// Use this for initialization
	void Start () {
		// Children are collected once; sprites added under this object after Start are not faded.
		sprites = GetComponentsInChildren<exSprite>();
	}
	
	// Update is called once per frame
	void Update () {
		foreach (exSprite sprite in sprites) {
			sprite.color = new Color(1f,1f,1f,alpha);
		}
	}
}
