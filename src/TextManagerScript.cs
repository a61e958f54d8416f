/*
 * Steps through lines of text shown on a FadeTextScript. readyToNextLine returns true on its first
 * call, and after that only once the current text has finished fading. printNextLine then
 * advances, shows the line and returns its index, or -1 once past the end. currentLine starts at
 * -1 so the first print shows lines[0].
 */
using UnityEngine;

public class TextManagerScript : MonoBehaviour {
	
	public int currentLine = -1;
	public string[] lines;
	
	public GameObject textObject;
	
	private FadeTextScript fadeText;

    private bool hasStarted;

	// Use this for initialization
	protected void Start () {
		fadeText = textObject.GetComponent<FadeTextScript>();
        hasStarted = false;
	}
	
	public int printNextLine() {
        currentLine++;
        if (currentLine < lines.Length)
        {
            fadeText.SetText(lines[currentLine]);
            fadeText.Reset();
            return currentLine;
        }
        else
        {
            return -1;
        }
    }

    public bool readyToNextLine()
    {
        if (currentLine >= lines.Length)
        {
            return false;
        }
        if (!hasStarted)
        {
            hasStarted = true;
            return true;
        }
        return fadeText.hasEndedCurrentText();
    }
}
