/*
 * Runs the in-game pause menu as a state machine over PauseState. Two input paths drive it: Update
 * polls keyboard and joystick, and clickable sprites call clicked and mouseOver. showPause freezes
 * the game by setting Time.timeScale to 0, pauses audio that is playing and opens the menu on
 * Resume, and endPause undoes all of that. Each set...Selected method highlights one entry, plays
 * the cursor sound and restarts buttonTimer, which blocks confirm until it runs out in unscaled
 * time. Restart and Quit open a yes/no dialog whose selector moves between two viewport x
 * positions, and Config opens a separate dialog.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseScript : ClickDelegateScript
{
    /// <summary>
    /// Seconds of unscaled time that restartCoroutine waits before restarting the stage, so with
    /// 0.5 the restart comes about half a second after confirming.
    /// </summary>
    private const float FADE_FACTOR = 0.5f;

    /// <summary>
    /// Compared by reference with the sender in clicked and mouseOver to find which sprite was
    /// clicked or hovered; pauseButton is the only one that acts while the menu is closed.
    /// </summary>
    public ClicklableSpriteScript pauseButton;
    public ClicklableSpriteScript resumeButton;
    public ClicklableSpriteScript restartButton;
    public ClicklableSpriteScript configButton;
    public ClicklableSpriteScript quitButton;
    public ClicklableSpriteScript okRestartButton;
    public ClicklableSpriteScript cancelRestartButton;
    public ClicklableSpriteScript okQuitButton;
    public ClicklableSpriteScript cancelQuitButton;

    /// <summary>
    /// The selected entry's label has its top and bottom colors set to yellow, and every other
    /// label is set to white.
    /// </summary>
    public exSpriteFont resumeLabel;
    public exSpriteFont restartLabel;
    public exSpriteFont configLabel;
    public exSpriteFont quitLabel;



    public GameObject restartDialog;

    public GameObject configDialog;

    public GameObject quitDialog;

    public GameObject creditsObj;
    /// <summary>
    /// Shows the hero's credit count, written once in Start.
    /// </summary>
    public exSpriteFont creditsNumber;
	public exSpriteFont creditsShadowNumber;

    /// <summary>
    /// Both bars play EnterBar when the main list is shown and OutBar when a dialog opens or the
    /// menu closes.
    /// </summary>
    public GameObject minorBar;
    public GameObject majorBar;

    public GameObject menu;

    public AudioClip cursorAudio;
    public AudioClip confirmAudio;

    public bool isConfirmQuit = false;



	/// <summary>
	/// True while the pause menu is open; Update reads menu input only when it is set, and
	/// showPause does nothing while it is set.
	/// </summary>
	public bool show;
    /// <summary>
    /// Current selection; NONE while the menu is closed, and endPause sets it back to NONE.
    /// </summary>
    public PauseState state;
	/// <summary>
	/// Time scale in effect before pausing, restored by endPause so the game resumes at whatever
	/// rate it ran at before.
	/// </summary>
	private float oldTimeScale;

    public GameObject pauseGui;

    /// <summary>
    /// Selector shown only in the restart and quit dialogs; its x is set to YES_VIEWPORT_X or
    /// NO_VIEWPORT_X to sit under the highlighted choice.
    /// </summary>
    public exViewportPosition seletorViewport;

    private const float NO_VIEWPORT_X = 0.65f;
    private const float YES_VIEWPORT_X = 0.35f;

    /// <summary>
    /// Seconds of unscaled time after each selection change during which confirm, and
    /// Cancelar-to-close, are ignored. With 0.2 at 60 frames per second, about 12 frames pass
    /// before confirm works again.
    /// </summary>
    public float buttonLatency;
    private float buttonTimer;

    /// <summary>
    /// AudioSources that showPause paused, so that endPause resumes only those and leaves sources
    /// that were already stopped alone.
    /// </summary>
    private ArrayList audiosToResume;

    // Use this for initialization
    void Start()
    {
        // The menu starts closed, and the selector stays hidden until a yes/no dialog opens.
        this.show = false;
        if (seletorViewport)
        {
            seletorViewport.gameObject.SetActive(false);
        }
        audiosToResume = new ArrayList(20);
        // "{0:00}" pads the value to two digits, so 7 credits show as 07.
        creditsNumber.text = string.Format("{0:00}", MainStageScript.instance.getHeroCredits());
    }

    void FixedUpdate()
    {
    }
    void Update()
    {

        // Start toggles the menu, except that while the config dialog is open it closes only that
        // dialog and the menu stays open.
        if (Input.GetButtonUp("Start"))
        {
            if (!this.show)
            {
                InputMenuScript.resetControls();
                showPause();
            }
            else
            {
                if (state == PauseState.ON_CONFIG)
                    cancelConfig();
                else
                    endPause();
            }
        }
        else if (Input.GetButtonUp("Cancelar") && this.show)
        {
            // Closing config first sets state to CONFIG_SELECTED, so the switch then falls to
            // default. There buttonTimer was just reset to buttonLatency, so the same press does
            // not also close the menu, as long as buttonLatency is positive.
            if (state == PauseState.ON_CONFIG)
                cancelConfig();

            // Cancelar in a yes/no dialog closes that dialog and returns to its menu entry; in any
            // other state it closes the menu once buttonTimer has run out.
            switch (state)
            {
                case PauseState.CANCEL_RESTART_SELECTED:
                    cancelRestart();
                    break;
                case PauseState.OK_RESTART_SELECTED:
                    cancelRestart();
                    break;
                case PauseState.CANCEL_QUIT_SELECTED:
                    cancelQuit();
                    break;
                case PauseState.OK_QUIT_SELECTED:
                    cancelQuit();
                    break;
                default:
                    if (buttonTimer <= 0)
                        endPause();
                    break;
            }
        }
        else if (this.show)
        {
            int verticalAxis = 0;
            bool horizontalAxis = false;
            
            // Joystick axes are ignored while the config dialog is open, so then only key presses
            // reach the switch below, and ON_CONFIG has no case in it.
            if(state != PauseState.ON_CONFIG)
            {
                verticalAxis = InputMenuScript.joystickVerticalAxis();
                horizontalAxis = InputMenuScript.joystickHorizontalAxis() != 0;
            }

            bool upArrow = Input.GetKeyDown(KeyCode.UpArrow) || verticalAxis>0;
            bool downArrow = Input.GetKeyDown(KeyCode.DownArrow) || verticalAxis < 0;
            // Left and right do the same thing, toggling between a dialog's two choices.
            bool sideArrow = Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.LeftArrow) || horizontalAxis;
            bool confirmButton = InputMenuScript.confirmedMenuButton();


            // Counted with unscaled time because Time.timeScale is 0 while paused, and scaled
            // delta time would leave the timer stuck. Decrementing before the checks lets confirm
            // work on the same frame the timer crosses zero.
            if (buttonTimer > 0)
                buttonTimer -= Time.unscaledDeltaTime;

            // The confirm sound plays here for any state, before the switch decides what the press
            // does.
            if (confirmButton && buttonTimer <= 0)
            {
                this.GetComponent<AudioSource>().clip = confirmAudio;
                this.GetComponent<AudioSource>().Play();
            }

            // The four main entries form a cycle of Resume, Restart, Config and Quit: up from
            // Resume wraps to Quit and down from Quit wraps to Resume. Each set call does nothing
            // when its entry is already selected.
            switch (state)
            {

                case PauseState.RESUME_SELECTED:
                    if (upArrow)
                        setQuitSelected();
                    else if (downArrow)
                        setRestartSelected();
                    else if (confirmButton && buttonTimer <= 0)
                        endPause();
                    break;
                case PauseState.RESTART_SELECTED:
                    if (upArrow)
                        setResumeSelected();
                    else if (downArrow)
                        setConfigSelected();
                    else if (confirmButton && buttonTimer <= 0)
                        showRestartDialog();
                    break;
                // Dialogs open with Cancel selected, so choosing OK needs a side press first.
                case PauseState.OK_RESTART_SELECTED:
                    if (sideArrow)
                        setCancelRestartSelected();
                    else if (confirmButton && buttonTimer <= 0)
                        confirmRestart();
                    break;
                case PauseState.CANCEL_RESTART_SELECTED:
                    if (sideArrow)
                        setOkRestartSelected();
                    else if (confirmButton && buttonTimer <= 0)
                        cancelRestart();
                    break;

                case PauseState.CONFIG_SELECTED:
                    if (upArrow)
                        setRestartSelected();
                    else if (downArrow)
                        setQuitSelected();
                    else if (confirmButton && buttonTimer <= 0)
                        showConfigDialog();
                    break;
                case PauseState.QUIT_SELECTED:
                    if (upArrow)
                        setConfigSelected();
                    else if (downArrow)
                        setResumeSelected();
                    else if (confirmButton && buttonTimer <= 0)
                        showQuitDialog();
                    break;

                // In the quit dialog the back-menu button also cancels, on top of the Cancelar
                // handling above.
                case PauseState.CANCEL_QUIT_SELECTED:
                    if (sideArrow)
                        setOkQuitSelected();
                    else if (confirmButton && buttonTimer <= 0)
                        cancelQuit();
                    else if(InputMenuScript.backMenuButton() && buttonTimer <= 0)
                        cancelQuit();
                    break;
                case PauseState.OK_QUIT_SELECTED:
                    if (sideArrow)
                        setCancelQuitSelected();
                    else if (confirmButton && buttonTimer <= 0)
                        quitGame();
                    else if (InputMenuScript.backMenuButton() && buttonTimer <= 0)
                        cancelQuit();
                    break;

            }





        }
    }

    /// <summary>
    /// The show guard keeps a second call while the menu is open from overwriting oldTimeScale with
    /// 0.
    /// </summary>
    public void showPause()
    {
        if (!this.show)
        {
            this.oldTimeScale = Time.timeScale;
            Time.timeScale = 0;
            // Scales go back to 1 before setResumeSelected runs, so unselectAll plays no ScaleDown
            // on buttons that are already at rest.
            this.setupButtons();
            this.GetComponent<AudioSource>().clip = this.confirmAudio;
            this.GetComponent<AudioSource>().Play();

            pauseGui.SetActive(true);

            // After a previous endPause the state is NONE, so the early return in
            // setResumeSelected does not fire and Resume gets highlighted.
            setResumeSelected();

            majorBar.GetComponent<Animator>().Play("EnterBar");
            minorBar.GetComponent<Animator>().Play("EnterBar");

            this.show = true;

            // Pauses every AudioSource that is playing and not tagged NoPause, and records each
            // one for endPause.
            AudioSource[] sourcesArray = FindObjectsOfType<AudioSource>();
            audiosToResume.Clear();
            for (int i = 0; i < sourcesArray.Length; i++)
            {

                AudioSource source = sourcesArray[i];
                if (source != null && source.isPlaying && source.tag != "NoPause")
                {
                    audiosToResume.Add(source);
                    source.Pause();
                }
            }

            // The pause flag is set on HeroScript.player only when there is one.
            if (HeroScript.player)
            {
                HeroScript.player.isGamePause = true;
            }



            Cursor.visible = true;
        }
    }

    /// <summary>
    /// Works from any state, including with a dialog open, because it hides all three dialogs and
    /// the selector.
    /// </summary>
    public void endPause()
    {
        if (HeroScript.player)
        {
            HeroScript.player.isGamePause = false;
        }

        // Time scale is restored before deactivateCoroutine starts, because WaitForSeconds counts
        // scaled time and would never finish while timeScale stayed 0.
        Time.timeScale = oldTimeScale;
        this.show = false;
        this.setupButtons();

        majorBar.GetComponent<Animator>().Play("OutBar");
        minorBar.GetComponent<Animator>().Play("OutBar");
        this.restartDialog.SetActive(false);
        this.quitDialog.SetActive(false);
        this.configDialog.SetActive(false);
        this.seletorViewport.gameObject.SetActive(false);


        // pauseGui is hidden 0.18 seconds later rather than now, so the OutBar animations started
        // above run while it is still active.
        StartCoroutine(deactivateCoroutine());


        this.GetComponent<AudioSource>().clip = this.confirmAudio;
        this.GetComponent<AudioSource>().Play();
        this.state = PauseState.NONE;

        // Only sources paused by showPause are resumed; the null check skips any that were
        // destroyed while the game was paused.
        for (int i = 0; i < audiosToResume.Count; i++)
        {
            AudioSource source = audiosToResume[i] as AudioSource;
            if (source != null)
            {
                source.UnPause();
            }
        }

        Cursor.visible = false;
    }





    /// <summary>
    /// Clears the other main entries, scales this button up and colors its label. The early return
    /// stops a held direction or repeated hover from replaying the cursor sound and the animation.
    /// </summary>
    public void setResumeSelected()
    {
        if (state == PauseState.RESUME_SELECTED)
            return;
        this.unselectAll();

        resumeButton.GetComponent<Animator>().Play("ScaleUp");

        this.state = PauseState.RESUME_SELECTED;
        resumeLabel.botColor = Color.yellow;
        resumeLabel.topColor = Color.yellow;

        GetComponent<AudioSource>().clip = cursorAudio;
        GetComponent<AudioSource>().Play();
        buttonTimer = buttonLatency;
    }

    /// <summary>
    /// Same steps as setResumeSelected, applied to Restart.
    /// </summary>
    public void setRestartSelected()
    {
        if (state == PauseState.RESTART_SELECTED)
            return;
        this.unselectAll();

        restartButton.GetComponent<Animator>().Play("ScaleUp");

        this.state = PauseState.RESTART_SELECTED;
        restartLabel.botColor = Color.yellow;
        restartLabel.topColor = Color.yellow;

        GetComponent<AudioSource>().clip = cursorAudio;
        GetComponent<AudioSource>().Play();
        buttonTimer = buttonLatency;
    }

    /// <summary>
    /// Plays OutBar to hide the main list, then shows the dialog with Cancel preselected. No
    /// main-list state equals CANCEL_RESTART_SELECTED, so the guard in setCancelRestartSelected
    /// never skips this call.
    /// </summary>
    public void showRestartDialog()
    {
        this.restartDialog.SetActive(true);
        this.seletorViewport.gameObject.SetActive(true);
        majorBar.GetComponent<Animator>().Play("OutBar");
        minorBar.GetComponent<Animator>().Play("OutBar");
        setCancelRestartSelected();
    }

    /// <summary>
    /// Moves the selector to NO_VIEWPORT_X and swaps the two label colors; each label is the
    /// exSpriteFont on the button's own object.
    /// </summary>
    public void setCancelRestartSelected()
    {
        if (state == PauseState.CANCEL_RESTART_SELECTED)
            return;


        this.state = PauseState.CANCEL_RESTART_SELECTED;
        this.seletorViewport.x = NO_VIEWPORT_X;

        okRestartButton.GetComponent<exSpriteFont>().botColor = Color.white;
        okRestartButton.GetComponent<exSpriteFont>().topColor = Color.white;

        cancelRestartButton.GetComponent<exSpriteFont>().botColor = Color.yellow;
        cancelRestartButton.GetComponent<exSpriteFont>().topColor = Color.yellow;


        GetComponent<AudioSource>().clip = cursorAudio;
        GetComponent<AudioSource>().Play();
        buttonTimer = buttonLatency;
    }

    /// <summary>
    /// Mirror of setCancelRestartSelected, with the selector at YES_VIEWPORT_X.
    /// </summary>
    public void setOkRestartSelected()
    {
        if (state == PauseState.OK_RESTART_SELECTED)
            return;

        this.state = PauseState.OK_RESTART_SELECTED;
        this.seletorViewport.x = YES_VIEWPORT_X;

        okRestartButton.GetComponent<exSpriteFont>().botColor = Color.yellow;
        okRestartButton.GetComponent<exSpriteFont>().topColor = Color.yellow;

        cancelRestartButton.GetComponent<exSpriteFont>().botColor = Color.white;
        cancelRestartButton.GetComponent<exSpriteFont>().topColor = Color.white;


        GetComponent<AudioSource>().clip = cursorAudio;
        GetComponent<AudioSource>().Play();
        buttonTimer = buttonLatency;
    }

    /// <summary>
    /// The restart itself is delayed through restartCoroutine; this method does not change the menu
    /// state.
    /// </summary>
    public void confirmRestart()
    {
        this.GetComponent<AudioSource>().clip = this.confirmAudio;
        this.GetComponent<AudioSource>().Play();
        StartCoroutine(restartCoroutine());
    }

    /// <summary>
    /// Returns to the Restart entry by assigning state directly, without unselectAll, so the
    /// Restart button keeps the scale and yellow label it had before the dialog opened.
    /// </summary>
    public void cancelRestart()
    {
        restartDialog.SetActive(false);
        seletorViewport.gameObject.SetActive(false);
        state = PauseState.RESTART_SELECTED;
        majorBar.GetComponent<Animator>().Play("EnterBar");
        minorBar.GetComponent<Animator>().Play("EnterBar");

        GetComponent<AudioSource>().clip = cursorAudio;
        GetComponent<AudioSource>().Play();
        buttonTimer = buttonLatency;
    }

    /// <summary>
    /// Same steps as setResumeSelected, applied to Config.
    /// </summary>
    public void setConfigSelected()
    {
        if (state == PauseState.CONFIG_SELECTED)
            return;

        this.unselectAll();

        configButton.GetComponent<Animator>().Play("ScaleUp");

        this.state = PauseState.CONFIG_SELECTED;
        configLabel.botColor = Color.yellow;
        configLabel.topColor = Color.yellow;

        GetComponent<AudioSource>().clip = cursorAudio;
        GetComponent<AudioSource>().Play();
        buttonTimer = buttonLatency;
    }

    /// <summary>
    /// Shows no selector, unlike the yes/no dialogs. State ON_CONFIG makes Update skip joystick
    /// axes and send Start and Cancelar to cancelConfig.
    /// </summary>
    public void showConfigDialog()
    {
        this.configDialog.SetActive(true);
        majorBar.GetComponent<Animator>().Play("OutBar");
        minorBar.GetComponent<Animator>().Play("OutBar");
        state = PauseState.ON_CONFIG;

        GetComponent<AudioSource>().clip = cursorAudio;
        GetComponent<AudioSource>().Play();
        buttonTimer = buttonLatency;
    }

    /// <summary>
    /// Reverse of showConfigDialog: it returns to the Config entry, which still has its earlier
    /// highlight.
    /// </summary>
    public void cancelConfig()
    {

        state = PauseState.CONFIG_SELECTED;

        configDialog.SetActive(false);
        majorBar.GetComponent<Animator>().Play("EnterBar");
        minorBar.GetComponent<Animator>().Play("EnterBar");

        GetComponent<AudioSource>().clip = cursorAudio;
        GetComponent<AudioSource>().Play();
        buttonTimer = buttonLatency;
    }


    /// <summary>
    /// Same steps as setResumeSelected, applied to Quit.
    /// </summary>
    public void setQuitSelected()
    {
        if (state == PauseState.QUIT_SELECTED)
            return;


        this.unselectAll();

        quitButton.GetComponent<Animator>().Play("ScaleUp");

        this.state = PauseState.QUIT_SELECTED;
        quitLabel.botColor = Color.yellow;
        quitLabel.topColor = Color.yellow;

        GetComponent<AudioSource>().clip = cursorAudio;
        GetComponent<AudioSource>().Play();
        buttonTimer = buttonLatency;
    }

    /// <summary>
    /// Opens the quit dialog the same way showRestartDialog opens its dialog, with Cancel
    /// preselected.
    /// </summary>
    public void showQuitDialog()
    {
        this.quitDialog.SetActive(true);
        this.seletorViewport.gameObject.SetActive(true);
        majorBar.GetComponent<Animator>().Play("OutBar");
        minorBar.GetComponent<Animator>().Play("OutBar");
        setCancelQuitSelected();
    }


    /// <summary>
    /// Moves the selector to YES_VIEWPORT_X and highlights the OK label in place of Cancel.
    /// </summary>
    public void setOkQuitSelected()
    {

        if (state == PauseState.OK_QUIT_SELECTED)
            return;

        this.state = PauseState.OK_QUIT_SELECTED;
        this.seletorViewport.x = YES_VIEWPORT_X;


        okQuitButton.GetComponent<exSpriteFont>().botColor = Color.yellow;
        okQuitButton.GetComponent<exSpriteFont>().topColor = Color.yellow;

        cancelQuitButton.GetComponent<exSpriteFont>().botColor = Color.white;
        cancelQuitButton.GetComponent<exSpriteFont>().topColor = Color.white;

        GetComponent<AudioSource>().clip = cursorAudio;
        GetComponent<AudioSource>().Play();
        buttonTimer = buttonLatency;
    }

    /// <summary>
    /// Moves the selector to NO_VIEWPORT_X and highlights the Cancel label in place of OK.
    /// </summary>
    public void setCancelQuitSelected()
    {

        if (state == PauseState.CANCEL_QUIT_SELECTED)
            return;


        this.state = PauseState.CANCEL_QUIT_SELECTED;
        this.seletorViewport.x = NO_VIEWPORT_X;

        okQuitButton.GetComponent<exSpriteFont>().botColor = Color.white;
        okQuitButton.GetComponent<exSpriteFont>().topColor = Color.white;

        cancelQuitButton.GetComponent<exSpriteFont>().botColor = Color.yellow;
        cancelQuitButton.GetComponent<exSpriteFont>().topColor = Color.yellow;


        GetComponent<AudioSource>().clip = cursorAudio;
        GetComponent<AudioSource>().Play();
        buttonTimer = buttonLatency;
    }

    /// <summary>
    /// Returns to the Quit entry and restarts buttonTimer, so the press that closed the dialog does
    /// not carry over as a confirm.
    /// </summary>
    public void cancelQuit()
    {

        quitDialog.SetActive(false);
        seletorViewport.gameObject.SetActive(false);
        state = PauseState.QUIT_SELECTED;
        majorBar.GetComponent<Animator>().Play("EnterBar");
        minorBar.GetComponent<Animator>().Play("EnterBar");
        GetComponent<AudioSource>().clip = cursorAudio;
        GetComponent<AudioSource>().Play();
        buttonTimer = buttonLatency;

    }

    /// <summary>
    /// Puts all four main buttons at scale 1, the resting size that unselectAll tests against.
    /// </summary>
    private void setupButtons()
    {
        resumeButton.transform.localScale = Vector3.one;
        restartButton.transform.localScale = Vector3.one;
        configButton.transform.localScale = Vector3.one;
        quitButton.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Only buttons whose x scale differs from 1 play ScaleDown, so buttons already at rest do not
    /// restart the animation; all four labels then go back to white.
    /// </summary>
    private void unselectAll()
    {
        if (resumeButton.transform.localScale.x != 1)
            resumeButton.GetComponent<Animator>().Play("ScaleDown");
        if (restartButton.transform.localScale.x != 1)
            restartButton.GetComponent<Animator>().Play("ScaleDown");
        if (configButton.transform.localScale.x != 1)
            configButton.GetComponent<Animator>().Play("ScaleDown");
        if (quitButton.transform.localScale.x != 1)
            quitButton.GetComponent<Animator>().Play("ScaleDown");

        resumeLabel.botColor = Color.white;
        resumeLabel.topColor = Color.white;
        restartLabel.botColor = Color.white;
        restartLabel.topColor = Color.white;

        configLabel.botColor = Color.white;
        configLabel.topColor = Color.white;

        quitLabel.botColor = Color.white;
        quitLabel.topColor = Color.white;

    }

    IEnumerator deactivateCoroutine()
    {
        yield return new WaitForSeconds(0.18f);
        pauseGui.SetActive(false);
    }

    /// <summary>
    /// Waits FADE_FACTOR seconds of unscaled time, because timeScale is still 0 while paused, then
    /// restores normal time before the stage restarts; at 60 frames per second that is about 30
    /// frames.
    /// </summary>
    IEnumerator restartCoroutine()
    {
        float t = 0;
        while (t<FADE_FACTOR)
        {
            t += Time.unscaledDeltaTime;
            yield return null;
        }
        Time.timeScale = 1;

		MainStageScript.instance.restartStage();
    }

   


    /// <summary>
    /// timeScale is global and keeps its value across scene loads, so it is set to 1 before the
    /// main screen loads.
    /// </summary>
    public void quitGame()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene("MainScreen");
    }


    /// <summary>
    /// NONE while the menu is closed, four main-list entries, two choices for each yes/no dialog,
    /// and ON_CONFIG while the config dialog is open.
    /// </summary>
    public enum PauseState
    {
        NONE,
        RESUME_SELECTED,
        RESTART_SELECTED,
        CONFIG_SELECTED,
        QUIT_SELECTED,
		OK_RESTART_SELECTED,
        CANCEL_RESTART_SELECTED,
        OK_QUIT_SELECTED,
        CANCEL_QUIT_SELECTED,
        ON_CONFIG

    }


    /// <summary>
    /// Clicks are not gated by buttonTimer. While the menu is closed only pauseButton opens it. In
    /// the main list the clicked entry acts at once, without being selected first. In a dialog only
    /// its own two buttons respond, and in ON_CONFIG clicks do nothing here.
    /// </summary>
    public override void clicked(ClicklableObjectScript sender)
    {
        if (state == PauseState.NONE)
        {
            if (sender == pauseButton)
            {
                showPause();
            }
        }
        else if (state == PauseState.RESUME_SELECTED || state == PauseState.RESTART_SELECTED || state == PauseState.CONFIG_SELECTED || state == PauseState.QUIT_SELECTED)
        {
            if (sender == resumeButton) {
                endPause();
            }           
            else if (sender == restartButton)
                showRestartDialog();
            else if (sender == configButton)
                showConfigDialog();
            else if (sender == quitButton)
                showQuitDialog();
        }
        else if (state == PauseState.OK_RESTART_SELECTED || state == PauseState.CANCEL_RESTART_SELECTED)
        {
            if(sender == okRestartButton)
                confirmRestart();

            if (sender == cancelRestartButton)
                cancelRestart();
        }
        else if (state == PauseState.OK_QUIT_SELECTED || state == PauseState.CANCEL_QUIT_SELECTED)
        {
            if (sender == okQuitButton)
                quitGame();

            if (sender == cancelQuitButton)
                cancelQuit();
        }
    }

    /// <summary>
    /// Hovering moves the selection within the group now shown, through the same set methods the
    /// arrow keys use; it has no effect while the menu is closed or in ON_CONFIG.
    /// </summary>
    public override void mouseOver(ClicklableObjectScript sender)
    {

        if (state == PauseState.RESUME_SELECTED || state == PauseState.RESTART_SELECTED || state == PauseState.CONFIG_SELECTED || state == PauseState.QUIT_SELECTED)
        {
            if (sender == resumeButton)
                setResumeSelected();
            else if (sender == restartButton)
                setRestartSelected();
            else if (sender == configButton)
                setConfigSelected();
            else if (sender == quitButton)
                setQuitSelected();
        }
        else if(state == PauseState.OK_RESTART_SELECTED || state == PauseState.CANCEL_RESTART_SELECTED)
        {
            if (sender == okRestartButton)
                setOkRestartSelected();

            if (sender == cancelRestartButton)
                setCancelRestartSelected();
        }
        else if (state == PauseState.OK_QUIT_SELECTED || state == PauseState.CANCEL_QUIT_SELECTED)
        {
            if (sender == okQuitButton)
                setOkQuitSelected();

            if (sender == cancelQuitButton)
                setCancelQuitSelected();
        }
    }



}
