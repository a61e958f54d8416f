/*
 * Plays a movie texture with its audio. When any key is pressed or the movie stops, a coroutine
 * fades the picture to black and the sound to silence, then loads the main screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class IntroVideoScript : MonoBehaviour
{
		public bool isVideoStopped;
		MovieTexture movie;

		// Use this for initialization
		void Start ()
		{
				GUITexture texture = GetComponent<GUITexture> ();
				movie = texture.texture as MovieTexture;
				//start video
				movie.Play ();
				GetComponent<AudioSource> ().Play ();
		}

		IEnumerator fadeVideoCoroutine ()
		{
				GUITexture renderer = GetComponent<GUITexture> ();
		
				float t = 0.0f;

				// t rises by half of deltaTime per frame, so it reaches 1 in about two seconds;
				// MoveTowards clamps it at exactly 1, which ends the loop.
				while (t != 1) {
						t = Mathf.MoveTowards (t, 1f, Time.deltaTime * 0.5f);

						renderer.color = Color.Lerp (renderer.color, Color.black, t); 

						GetComponent<AudioSource> ().volume = 1 - t;
						yield return null;
				}

				//change to the menu scene
				SceneManager.LoadScene ("MainScreen");	
		}
	
		// Update is called once per frame
		void Update ()
		{
				//stop video when touch
				if (Input.anyKeyDown && !isVideoStopped) {
						// Setting the flag before starting the coroutine means the fade is started
						// only once.
						isVideoStopped = true;
						StartCoroutine (fadeVideoCoroutine ());
				} else if (!isVideoStopped && !movie.isPlaying) {
						isVideoStopped = true;
						StartCoroutine (fadeVideoCoroutine ());
				}
		}
}
