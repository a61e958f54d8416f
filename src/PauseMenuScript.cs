using UnityEngine;

public class PauseMenuScript : ClickDelegateScript {

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// The sender must have an Animator with states named "ScaleUp" and "ScaleDown".
    /// </summary>
    public override void mouseOver(ClicklableObjectScript sender) {
        sender.GetComponent<Animator>().Play("ScaleUp");
    }

    public override void mouseOut(ClicklableObjectScript sender) {
        sender.GetComponent<Animator>().Play("ScaleDown");
    }
}
