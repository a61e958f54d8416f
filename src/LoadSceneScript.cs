using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadSceneScript : MonoBehaviour {

	// Use this for initialization
	AsyncOperation load;
	void Start () {
		// Loads in the background but holds activation until a key is pressed. The switch happens
		// once loading has finished.
		load = SceneManager.LoadSceneAsync("MainScreen");
		load.allowSceneActivation = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.anyKeyDown) {
			GoToMainScreen();
		}
	}

	public void GoToMainScreen () {
		load.allowSceneActivation = true;
	}
}
