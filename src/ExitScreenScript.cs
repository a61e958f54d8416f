/*
 * Runs a yes/no exit confirmation that can be used from the keyboard or joystick in Update, or
 * with the mouse through the ClickDelegateScript overrides. Selecting an option recolors both
 * labels, plays a select sound and moves a selector marker. Confirming yes quits the application.
 * Confirming no, or pressing back, asks the main screen to dismiss the dialog.
 */
using UnityEngine;

public class ExitScreenScript : ClickDelegateScript {
    public MainScreenScript mainScreen;
    /// <summary>
    /// Decides what confirm does. Only selectYes and selectNo change it.
    /// </summary>
    public bool selectionIsYes;
    public exSpriteFont yes;
    public exSpriteFont no;
    public GameObject seletor;

    public AudioClip selectClip;
    public AudioClip confirmClip;
    public AudioSource menuAudioSource;

    void Update()
    {
        int joyAct = InputMenuScript.joystickHorizontalAxis();
        bool btnBack = InputMenuScript.backMenuButton();
        bool btnEnter = InputMenuScript.confirmedMenuButton();

        // Back is checked apart from the chain below, so a frame with both back and confirm runs
        // both branches.
        if (btnBack)
        {
            dissmissScreen();
        }
        if (btnEnter)
        {
            if (selectionIsYes)
            {
                exitGame();
            }
            else
            {
                dissmissScreen();
            }
        }else
        if (joyAct!=0)
        {
            if (selectionIsYes)
            {
                selectNo();
            }
            else
            {
                selectYes();
            }
        }
    }

    /// <summary>
    /// Sets both ends of each label's color gradient so the text shows one flat color. The selector
    /// sits one unit forward in z from the chosen label. The select clip plays on every call,
    /// including each mouseOver.
    /// </summary>
    public void selectYes()
    {
        no.botColor = Color.white;
        no.topColor = Color.white;
        yes.botColor = Color.yellow;
        yes.topColor = Color.yellow;
        selectionIsYes = true;

        menuAudioSource.clip = selectClip;
        menuAudioSource.Play();

        seletor.transform.position = yes.transform.position + Vector3.forward;
    }

    public void selectNo()
    {

        yes.botColor = Color.white;
        yes.topColor = Color.white;
        no.botColor = Color.yellow;
        no.topColor = Color.yellow;
        selectionIsYes = false;

        menuAudioSource.clip = selectClip;
        menuAudioSource.Play();

        seletor.transform.position = no.transform.position + Vector3.forward;
    }

    /// <summary>
    /// Hover on any object other than the two labels is ignored.
    /// </summary>
    public override void mouseOver(ClicklableObjectScript sender)
    {
        if (sender.gameObject == yes.gameObject)
        {
            selectYes();
        }
        else if (sender.gameObject == no.gameObject)
        {
            selectNo();
        }
    }

    /// <summary>
    /// Clicking acts at once, without changing the highlighted choice first.
    /// </summary>
    public override void clicked(ClicklableObjectScript sender)
    {
        if (sender.gameObject == yes.gameObject)
        {
            exitGame();
        }
        else if (sender.gameObject == no.gameObject)
        {
            dissmissScreen();
        }
    }

    void exitGame()
    {
        Debug.Log("Exit game!");
        // Application.Quit does nothing inside the editor, so the log line is the visible sign
        // there.
        Application.Quit();
    }

    void dissmissScreen()
    {
        mainScreen.dissmissExitScreen();
    }

}
