/*
 * Drives a yes/no continue prompt that can switch to a second prompt about starting a new game.
 * Input arrives two ways: Update polls InputMenuScript each frame, and mouse hover and click
 * callbacks arrive through the ClickDelegateScript overrides. Both routes reach the same choose
 * methods, which act on the current selection and on isOnEraseScreen. Each choose method sets
 * buttonTimer to buttonLatency, so back and confirm from Update are ignored until the timer runs
 * out. setStageProperties fills in the stage, score, credits and medals shown on the screen.
 */
using UnityEngine;

public class ContinueScreenScript : ClickDelegateScript {
    public MainScreenScript mainScreen;

    //Stage variables
    public int stageIndex;
    public ContinueSelection selection;
    public enum ContinueSelection
    {
        NONE, YES, NO
    }

    public bool isOnEraseScreen;

    public string stageText;
    public string checkpointText;
    public string bossText;
    public string beginText;

    public GameObject continueQuestion;
    public GameObject newGameQuestion;

    public exSpriteFont stageTitle;
    public exSpriteFont stageNumber;
    public exSpriteFont stagePart;

    //Buttons
    public exSpriteFont yes;
    public exSpriteFont no;

    public exSpriteFont scoreNumber;
    public exSpriteFont creditsNumber;

    public GameObject scoreMedal;
    public GameObject comboMedal;
    public GameObject masterMedal;

    public GameObject seletor;

    public AudioClip selectClip;
    public AudioClip confirmClip;
    public AudioSource menuAudioSource;

    public GameObject[] icons;

    public float buttonLatency;
    float buttonTimer;

    bool locked = true;

	// Use this for initialization
	void Start ()
    {
        // The screen starts hidden, so other code must activate the object to show it.
        gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update ()
    {
        int select = InputMenuScript.joystickHorizontalAxis();
        bool backInput = InputMenuScript.backMenuButton();
        bool confirmInput = InputMenuScript.confirmedMenuButton();

        // The timer only counts down while above zero. Once it reaches zero or below, back and
        // confirm are accepted on every frame until a choose method resets it.
        if(buttonTimer > 0)
        {
            buttonTimer -= Time.deltaTime;
        }

        // This branch does not return, but chooseCancel resets buttonTimer. With a positive
        // buttonLatency, a confirm pressed in the same frame is then ignored.
        if (backInput && buttonTimer <= 0)
        {
            chooseCancel();
        }

        if (confirmInput && buttonTimer <= 0)
        {
            // A NONE selection falls to the else branch, so confirming with nothing selected acts
            // like No.
            if (selection == ContinueSelection.YES)
            {
                if (!isOnEraseScreen)
                {
                    chooseContinue();
                    return;
                }
                else
                {
                    chooseNewGame();
                    return;
                }
            }
            else
            {
                if (!isOnEraseScreen)
                {
                    chooseDontContinue();
                    return;
                }
                else
                {
                    chooseCancel();
                    return;
                }
            }
        }

        // Direction is ignored: any nonzero axis value flips the selection, and from NONE it goes
        // to YES.
        if (select != 0)
        {
            //yes
            if (selection == ContinueSelection.YES)
                selectNo();
            else
                selectYes();
        }

	}

    public void setStageProperties(int index, bool isOnCheckpoint, bool isOnBossCheckpoint, int score, int credits, bool[] medals)
    {
        // When both flags are true this only logs a message, and checkpointText is used because it
        // is tested first.
        if(isOnCheckpoint && isOnBossCheckpoint)
        {
            Debug.Log("Error! Should not be on checkpoint and boss");
        }

        //Index is number of current stage
        stageIndex = index;

        //Beginning
        string stagePartString = beginText;

        //Checkpoint
        if(isOnCheckpoint)
        {
            stagePartString = checkpointText;
        }


        else if(isOnBossCheckpoint)
        {
            stagePartString = bossText;
        }

        else
        {
            stagePartString = beginText;
        }


        // The index is 1-based: stage 1 shows icons[0]. An index of 0, or one past icons.Length,
        // throws.
        icons[stageIndex - 1].SetActive(true);

        stageNumber.text = (stageIndex).ToString();
        stagePart.text = stagePartString;

        // The format pads with zeros to at least three digits, so 7 shows as "007" while 1234
        // stays "1234". Credits pad to two digits.
        scoreNumber.text = string.Format("{0:000}", score);
        creditsNumber.text = string.Format("{0:00}", credits);

        // All medals are hidden first so none stay on from an earlier call. The medals array needs
        // at least three entries.
        scoreMedal.SetActive(false);
        comboMedal.SetActive(false);
        masterMedal.SetActive(false);

        if (medals[0])
            scoreMedal.SetActive(true);

        if (medals[1])
            comboMedal.SetActive(true);

        if (medals[2])
            masterMedal.SetActive(true);
    }






    public void selectYes()
    {
        no.botColor = Color.white;
        no.topColor = Color.white;

        yes.botColor = Color.yellow;
        yes.topColor = Color.yellow;

        selection = ContinueSelection.YES;

        //Sound
        menuAudioSource.clip = selectClip;
        menuAudioSource.Play();

        // The selector is moved to the chosen label, offset by one unit along z.
        seletor.transform.position = yes.transform.position + Vector3.forward;
    }

    public void selectNo()
    {
        yes.botColor = Color.white;
        yes.topColor = Color.white;

        no.botColor = Color.yellow;
        no.topColor = Color.yellow;

        selection = ContinueSelection.NO;

        //Sound
        menuAudioSource.clip = selectClip;
        menuAudioSource.Play();

        seletor.transform.position = no.transform.position + Vector3.forward;
    }

    /// <summary>
    /// Hovering selects an option, so it also plays the select sound.
    /// </summary>
    public override void mouseOver(ClicklableObjectScript sender)
    {
        if(sender.gameObject == yes.gameObject)
        {
            selectYes();
        }
        else if(sender.gameObject == no.gameObject)
        {
            selectNo();
        }
    }

    /// <summary>
    /// Clicks do not check buttonTimer, so they act even during the delay that blocks keyboard and
    /// joystick input.
    /// </summary>
    public override void clicked(ClicklableObjectScript sender)
    {
        if (sender.gameObject == yes.gameObject)
        {
            if (!isOnEraseScreen)
            {
                chooseContinue();
                return;
            }
            else
            {
                chooseNewGame();
                return;
            }
        }
        else if (sender.gameObject == no.gameObject)
        {
            if (!isOnEraseScreen)
            {
                chooseDontContinue();
                return;
            }
            else
            {
                chooseCancel();
                return;
            }
        }
    }

    /// <summary>
    /// Because No is preselected, an immediate confirm leads to chooseCancel rather than
    /// chooseNewGame.
    /// </summary>
    public void showEraseScreen()
    {
        isOnEraseScreen = true;

        continueQuestion.SetActive(false);
        newGameQuestion.SetActive(true);

        selectNo();

    }



    public void chooseContinue()
    {
        mainScreen.continueLastGame();

        buttonTimer = buttonLatency;
    }
    public void chooseDontContinue()
    {
        showEraseScreen();

        buttonTimer = buttonLatency;
    }
    public void chooseNewGame()
    {
        mainScreen.dissmissContinueScreen();

        mainScreen.startTutorial();

        buttonTimer = buttonLatency;
    }
    /// <summary>
    /// Restores the continue prompt and clears isOnEraseScreen, so the screen is next shown on the
    /// continue question. It then asks mainScreen to dismiss the screen.
    /// </summary>
    public void chooseCancel()
    {
        //Cancel back to continue question
        newGameQuestion.SetActive(false);
        continueQuestion.SetActive(true);
        isOnEraseScreen = false;

        buttonTimer = buttonLatency;
        locked = true;

        mainScreen.dissmissContinueScreen();
    }

    /// <summary>
    /// Lets other code start the same input delay without making a choice.
    /// </summary>
    public void preventButtonClick()
    {
        buttonTimer = buttonLatency;

    }


}
