/*
 * Moves an object up with speed acceleration and takes 10 off its speed each frame. Once it is
 * below y = −500 while falling, it jumps again. It faces 270° while rising and 90° otherwise.
 */
using UnityEngine;

public class JumperScript : MonoBehaviour
{
	public float acceleration;
	public float currentSpeed;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (transform.position.y < -500f && currentSpeed < 0) {
			jump();
		} else {
			transform.position += Vector3.up * currentSpeed * Time.deltaTime;
			currentSpeed -= 10;	
		}
		if (currentSpeed > 0) {
			transform.eulerAngles = new Vector3(0f,0f, 270f);
		} else {
			transform.eulerAngles = new Vector3(0f,0f, 90f);
		}
	}

	public void jump() {
		currentSpeed = acceleration;
	}
}
