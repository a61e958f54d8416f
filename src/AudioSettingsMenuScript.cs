/*
 * Drives a two-row audio settings menu that ties two sliders to the "MusicVolume" and "SFXVolume"
 * parameters of an audio mixer. Start reads the mixer's current decibel values into the sliders
 * through DBToNormalized. Update writes the slider values back through normalizedToDB every other
 * frame, so the two conversions must stay inverses of each other. Update also moves the highlight
 * between the rows on vertical joystick or arrow input and plays a feedback sound. It closes the
 * menu through the main screen when a mouse release lands outside both sliders.
 */
using UnityEngine;
using UnityEngine.Audio;

public class AudioSettingsMenuScript : MonoBehaviour {
    /// <summary>
    /// Only two rows exist, so any up or down press just swaps between them.
    /// </summary>
    public enum AudioSettingsState
    {
        SFX,MUSIC
    }

    public SliderScript audioSlider;
    public SliderScript musicSlider;

    public GameObject selector;       

    public AudioSource musicSrc;
    public AudioSource sfxSrc;        
    public AudioClip selectorAudioClip;
    public GameObject sfxIcon;
    public GameObject musicIcon;

    /// <summary>
    /// Set while the SFX slider is dragged, so that one sample sound plays when the drag ends.
    /// </summary>
    private bool willPlaySFX;
    
    public AudioMixer defaultAudioMixer; //Default audio mixer in use
        
    public AudioSettingsState state;

	void Start () {
        selector.SetActive(true);

        float musicVol;
        if (defaultAudioMixer.GetFloat("MusicVolume", out musicVol))
        {
            musicSlider.value= DBToNormalized(musicVol);
        }

        float sfxVol;
        if (defaultAudioMixer.GetFloat("SFXVolume", out sfxVol))
        {
            audioSlider.value = DBToNormalized(sfxVol);
        }

    }

    /// <summary>
    /// Maps a slider value in 0..1 to decibels on two linear pieces. 0.3..1 covers -20..0 dB and
    /// 0..0.3 covers -80..-20 dB, so the upper 70% of the slider travel holds the audible range.
    /// Example: 0.65 gives (1-0.5)*-20 = -10 dB, and 0 gives -80 dB.
    /// </summary>
    float normalizedToDB(float value)
    {
        
           
        if (value>0.3f)
        {
             return (1-((value-0.3f)/0.7f))*-20.0f;
        }
        else
        {
            return -20.0f+(1-(value/0.3f))*-60.0f;
        }
    }

    /// <summary>
    /// Inverse of normalizedToDB. Gains above 0 dB are clamped to 0 first, so they read as a full
    /// slider. Example: -10 dB gives 0.3+0.5*0.7 = 0.65, and -80 dB gives 0.
    /// </summary>
    float DBToNormalized(float value)
    {
        if (value>0)
        {
            value = 0;
        }
        
        
        if (value>-20)
        {
             return 0.3f+(1+value/20)*0.7f;
        }
        else
        {
            return (1+(value+20)/60)*0.3f;
        }
    }

    void Update()
    {
        int incX = InputMenuScript.joystickVerticalAxis();

        // Pushes the slider values into the mixer on even frames only. The false branch logs when
        // the named exposed parameter is missing from the mixer.
        if (Time.frameCount % 2 == 0)
        {
            if (!defaultAudioMixer.SetFloat("MusicVolume", normalizedToDB(musicSlider.value) ))
            {
                Debug.LogError("Music Volume not found!");
            }

            if (!defaultAudioMixer.SetFloat("SFXVolume", normalizedToDB(audioSlider.value)))
            {
                Debug.LogError("SFXVolume not found!");
            }
            
        }

        // A negative vertical axis counts as down and a positive one as up. The arrow keys are
        // OR-ed in, so either source moves the highlight.
        bool btnDown = incX < 0;
        bool btnUp = incX > 0;
        btnUp |= Input.GetKeyDown(KeyCode.UpArrow);
        btnDown |= Input.GetKeyDown(KeyCode.DownArrow);
        switch (state)
        {
            case AudioSettingsState.SFX:
                if (btnUp)
                {
                    state = AudioSettingsState.MUSIC;
                    GetComponent<AudioSource>().Play();
                }
                else if(btnDown)
                {
                    state = AudioSettingsState.MUSIC;
                    GetComponent<AudioSource>().Play();
                }
                // These runs every frame, not only on a change, so the highlight and selector stay
                // pinned to the current row.
                audioSlider.isSelected = true;
                musicSlider.isSelected = false;
                selector.transform.localPosition = sfxIcon.transform.localPosition + Vector3.forward;
                break;

            case AudioSettingsState.MUSIC:
                if (btnUp)
                {
                    state = AudioSettingsState.SFX;
                    GetComponent<AudioSource>().Play();
                }
                else if (btnDown)
                {
                    state = AudioSettingsState.SFX;
                    GetComponent<AudioSource>().Play();
                }
                audioSlider.isSelected = false;
                musicSlider.isSelected = true;
                selector.transform.localPosition = musicIcon.transform.localPosition + Vector3.forward;
                break;


        }

        // Dragging a slider also selects its row, which overrides any arrow move made earlier in
        // the same frame.
        if (audioSlider.isDragging)
        {
            willPlaySFX = true;
            state = AudioSettingsState.SFX;
        }
        if (musicSlider.isDragging)
        {
            state = AudioSettingsState.MUSIC;
        }
        // Fires on the first frame after the SFX drag stops, so the new effect volume is heard
        // once.
        if (!audioSlider.isDragging && willPlaySFX)
        {
            GetComponent<AudioSource>().Play();
            willPlaySFX = false;
        }

        handleClickedOut();



    }


    /// <summary>
    /// Closes the settings only on a left-button release that neither slider reports as active. The
    /// mainScreen check skips the close when no main screen is assigned.
    /// </summary>
    void handleClickedOut()
    {
        if (Input.GetMouseButtonUp(0)  )
        {

            if (audioSlider.hasActive())
            {
                return;
            }

            if (musicSlider.hasActive())
            {
                return;
            }

            if (mainScreen)
            {
                mainScreen.hideSettings();
            }
        }
    }

    public MainScreenScript mainScreen;
}
