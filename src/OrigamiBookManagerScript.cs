/*
 * Runs the origami book screen. Start reads a localized text asset into parallel per-origami
 * arrays, sorts them together by name and shows the first page. Update turns edge-triggered axis
 * and button input into moves of a small state machine: the entry list, the next and previous page
 * arrows, the back button and the action button. ChangeState and the Select methods call each
 * other, so entering a state from either side places the cursor and plays the cursor sound.
 * ShowOrigamiPage swaps the pooled origami prefab and fills the detail labels, and a MainScreen
 * load is preloaded.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class OrigamiBookManagerScript : MonoBehaviour
{
    /// <summary>
    /// evBrowsing is 0, so a fresh currentState starts on the entry list.
    /// </summary>
    public enum EStates : int
    {
        evBrowsing = 0,
        evPrevious = 1,
        evNext = 2,
        evBack = 3,
        evActionButton = 4
    }

    public EStates currentState;
    /// <summary>
    /// State the cursor was on before it moved to the action button; set on entering evActionButton
    /// and restored when moving left or back from it.
    /// </summary>
    private EStates returnState;

    public GameObject origamiPanel;
    public GameObject numeroLabel;
    public GameObject nomeLabel;
    public GameObject autorLabel;
    public GameObject creditsLabel;
    public GameObject actionButton;
    public GameObject backMenuButton;

    private exSpriteFont _numeroLabel;
    private exSpriteFont _nomeLabel;
    private exSpriteFont _autorLabel;
    private exSpriteFont _creditsLabel;

    /// <summary>
    /// Label slots for one page; their count becomes entriesPerPage in Start.
    /// </summary>
    public exSpriteFont[] entries;

    public GameObject upSelect;
    public GameObject downSelect;
    public GameObject entrySelector;

    public GameObject[] origamisImage;
    public string[] nomeLista;
    public string[] autorLista;
    public string[] creditsLista;
    public string[] siteLista;
    /// <summary>
    /// Indexed like the other lists; Start fills it but does not allocate it, so it must already
    /// hold at least numOrigamis elements.
    /// </summary>
    public bool[] unlocked;
    /// <summary>
    /// Number of origamis; each of the five blocks in the text asset must have exactly this many
    /// lines.
    /// </summary>
    public int numOrigamis;

    public int entriesPerPage; //how many entries per page
    public int pageIndex; //current page
    public int selectionIndex; //current selected entry

    public ListOrigamisPrefabsScript listOrigamisPrefabs;

    public TextAsset info;
    public TextAsset info_pt;
    public TextAsset info_en; 

    private GameObject lastOrigami;
    /// <summary>
    /// Index of the origami on display, which can differ from selectionIndex while the cursor sits
    /// on an arrow or the back button.
    /// </summary>
    private int shownIndex;

    public bool vAxisInUse;
    public bool hAxisInUse;
 
    public AudioSource myAudioSource;
    public AudioClip cursorAudio;
    public AudioClip confirmAudio;

    public SystemLanguage currentLanguage;

    void Start()
    {
        _numeroLabel = numeroLabel.GetComponent<exSpriteFont>();
        _nomeLabel = nomeLabel.GetComponent<exSpriteFont>();
        _autorLabel = autorLabel.GetComponent<exSpriteFont>();
        _creditsLabel = creditsLabel.GetComponent<exSpriteFont>();

        // All entry labels start hidden; LoadEntryPage shows the ones the page fills.
        foreach (exSpriteFont entry in entries)
        {
            entry.gameObject.SetActive(false);
        }

        // This is the pool's own array, so the sort below reorders the prefab list's origamis
        // array as well.
        origamisImage = listOrigamisPrefabs.origamis;

        // LOADING LIST
        currentLanguage = Application.systemLanguage;

        // Only Portuguese gets its own asset.
        if (currentLanguage.Equals(SystemLanguage.Portuguese))
        {
            info = info_pt;
        }
        else if (currentLanguage.Equals(SystemLanguage.English))
        {
            info = info_en;
        }
        else
        {
            info = info_en; //Default is english
        }

        string[] linhas = info.text.Split('\n');
        int index = 0;

        nomeLista = new string[numOrigamis];
        for (int i = 0; i < numOrigamis; i++)
        {
            // Splitting on '\n' leaves a trailing '\r' on lines from CRLF text; only the key lines
            // are stripped here, so the other blocks keep it.
            linhas[index] = linhas[index].Replace("\r", string.Empty).Replace("\n", string.Empty);
            // A key never written to PlayerPrefs reads as 0, so that origami starts locked.
            unlocked[i] = PlayerPrefs.GetInt(linhas[index]) == 1 ? true : false;
            index++;
        }
        for (int i = 0; i < numOrigamis; i++)
        {
            nomeLista[i] = linhas[index];
            index++;
        }

        autorLista = new string[numOrigamis];
        for (int i = 0; i < numOrigamis; i++)
        {
            autorLista[i] = linhas[index];
            index++;
        }

        creditsLista = new string[numOrigamis];
        for (int i = 0; i < numOrigamis; i++)
        {
            creditsLista[i] = linhas[index];
            index++;
        }

        siteLista = new string[numOrigamis];
        for (int i = 0; i < numOrigamis; i++)
        {
            siteLista[i] = linhas[index];
            index++;
        }

        //Ordenador
        ArrayList lists = new ArrayList();
        // Every array to reorder alongside the names; element 0 is the names themselves, which the
        // loop skips.
        lists.Add(nomeLista);
        lists.Add(origamisImage);
        lists.Add(autorLista);
        lists.Add(creditsLista);
        lists.Add(siteLista);
        lists.Add(unlocked);

        //Recebemos os nomes em caixa alta
        string[] nomeReferencia = new string[nomeLista.Length];
        nomeLista.CopyTo(nomeReferencia, 0);

        //O proximo loop faz com que todas as outras listas (caixa alta) tenha como referencia os nomes em caixa alta
        for (int i = 1; i < lists.Count; i++)
        {
            // Array.Sort with keys and items sorts the names and moves the matching element of
            // lists[i] with each. Restoring the unsorted names afterwards makes every pass apply
            // the same permutation to its own array.
            Array.Sort(nomeLista, (Array) lists[i]);
            //Trocamos a referencia a cada ordenação
            nomeReferencia.CopyTo(nomeLista, 0);
        }

        //Organiza os nomes com letras pra caixa alta
        Array.Sort(nomeLista);

        //END LOADING LIST

        pageIndex = 0;
        // entriesPerPage follows the label count and replaces any inspector value.
        entriesPerPage = entries.Length;
        // Runs before currentState is set below; when it already holds evBrowsing, SelectEntry
        // places the cursor directly.
        LoadEntryPage(pageIndex);

        this.ready = false;
        // Preloads MainScreen in the background; see loadMainScreen.
        StartCoroutine(loadMainScreen());

        this.currentState = OrigamiBookManagerScript.EStates.evBrowsing;
    }

    void Update()
    {
        float vAxis = 0;
        float hAxis = 0;
        
        bool confirmedInput = InputMenuScript.confirmedMenuButton();
        bool backedInput = InputMenuScript.backMenuButton();

        // Only the first frame a direction is held sets vAxis, so holding down moves the cursor
        // one entry, not one entry per frame; the latch rearms when the axis returns to zero.
        if (Input.GetAxisRaw("Vertical") != 0 && !vAxisInUse)
        {
            vAxisInUse = true;
            vAxis = Input.GetAxisRaw("Vertical");
        }
        else if (Input.GetAxisRaw("Vertical") == 0)
        {
            vAxisInUse = false;
        }

        // Same latch for the horizontal axis, which reaches the action button with right and
        // leaves it with left.
        if (Input.GetAxisRaw("Horizontal") != 0 && !hAxisInUse)
        {
            hAxisInUse = true;
            hAxis = Input.GetAxisRaw("Horizontal");
        }
        else if (Input.GetAxisRaw("Horizontal") == 0)
        {
            hAxisInUse = false;
        }

        // Vertical below zero is down the list, above zero is up. Each case either acts within its
        // state or hands off to ChangeState and returns, so the same input is not handled twice.
        switch (currentState)
        {
            case EStates.evBrowsing:
                if (vAxis < 0)
                {
                    // The clamp keeps selectionIndex between -1, the back button, and the last
                    // origami image. Example with 5 entries per page on page 0: down from entry 4
                    // gives 5, which reaches (0+1)*5, so the next-page arrow is selected.
                    selectionIndex = Mathf.Clamp(selectionIndex + 1, -1, this.origamisImage.Length - 1);

                    if (selectionIndex >= ((this.pageIndex + 1) * this.entriesPerPage))
                    {
                        ChangeState(EStates.evNext);
                        return;
                    }
                    else if (selectionIndex >= this.numOrigamis) //just because it's the last page
                    {
                        return;
                    }

                    // The slot within the page is the global index modulo the page size;
                    // SelectEntry rebuilds the global index from it and pageIndex.
                    SelectEntry(this.selectionIndex % this.entriesPerPage);
                }
                else if(vAxis > 0)
                {
                    selectionIndex = Mathf.Clamp(selectionIndex - 1, -1, this.origamisImage.Length - 1);
                    

                    // Up from index 0 on page 0 gives -1 and selects the back button. On page 2
                    // with 5 per page, up from 10 gives 9, which equals 2*5-1, so the
                    // previous-page arrow is selected instead.
                    if (selectionIndex == -1)
                    {
                        ChangeState(EStates.evBack);
                        return;
                    }
                    else if ((selectionIndex == (this.pageIndex*this.entriesPerPage) - 1) && selectionIndex != 0) //First entry
                    {
                        ChangeState(EStates.evPrevious);
                        return;
                    }

                    SelectEntry(this.selectionIndex % this.entriesPerPage);
                }
                else
                {
                    // Right or confirm reaches the action button only while it is visible, which
                    // ShowOrigamiPage allows for unlocked entries with a site.
                    if ((hAxis > 0 || confirmedInput) && this.actionButton.activeSelf == true)
                    {
                        ChangeState(EStates.evActionButton);
                        return; //Avoid overlap from confirmedInput while switch action
                    }

                    if (backedInput)
                    {
                        ChangeState(EStates.evBack);
                        return; //Avoid overlap from endPress while switch action
                    }
                        
                }
                break;
            case EStates.evNext:
                // On the next-page arrow, confirm or another down press turns the page.
                if (confirmedInput || vAxis < 0)
                {
                    pressedNextEntries();
                }
                else if (vAxis > 0)
                {
                    // SelectNextPage set selectionIndex to the next page's first slot, so one less
                    // is this page's last entry, e.g. 5 becomes 4. The state is still evNext, so
                    // SelectEntry only switches to evBrowsing, which selects that entry; the
                    // ChangeState after it finds the state already set.
                    selectionIndex--;
                    SelectEntry(this.selectionIndex % this.entriesPerPage);
                    ChangeState(EStates.evBrowsing);
                    return; //Avoid overlap from vAxis while switch action
                }
                else if (hAxis > 0 && this.actionButton.activeSelf == true)
                {
                    ChangeState(EStates.evActionButton);
                    return; //Avoid overlap from confirmedInput while switch action
                }
                else if (backedInput)
                {
                    ChangeState(EStates.evBack);
                    return; //Avoid overlap from endPress while switch action
                }
                break;
            case EStates.evPrevious:
                if (confirmedInput || vAxis > 0)
                {
                    pressedPreviousEntries();
                }
                else if (vAxis < 0)
                {
                    // SelectPreviousPage set selectionIndex one before the page start, so adding
                    // one returns to the page's first entry; the state change works as in the
                    // evNext case.
                    selectionIndex++;
                    SelectEntry(this.selectionIndex % this.entriesPerPage);
                    ChangeState(EStates.evBrowsing);
                    return; //Avoid overlap from vAxis while switch action
                }
                else if (hAxis > 0 && this.actionButton.activeSelf == true)
                {
                    ChangeState(EStates.evActionButton);
                    return; //Avoid overlap from confirmedInput while switch action
                }
                else if (backedInput)
                {
                    ChangeState(EStates.evBack);
                    return; //Avoid overlap from endPress while switch action
                }
                break;
            case EStates.evActionButton:
                // Left or back returns to the state recorded in returnState.
                if (hAxis < 0 || backedInput)
                {
                    ChangeState(this.returnState);
                    return; //Avoid overlap from endPress while switch action
                }
                else if (confirmedInput)
                {
                    pressedActionButton();
                }
                break;
            case EStates.evBack:
                if (confirmedInput)
                {
                    pressedBackToMainMenu();
                }
                else if (hAxis > 0 && this.actionButton.activeSelf == true)
                {
                    ChangeState(EStates.evActionButton);
                    return; //Avoid overlap from confirmedInput while switch action
                }
                else  if (vAxis < 0)
                {
                    // Down from the back button goes to the current page's first entry.
                    selectionIndex = this.pageIndex * this.entriesPerPage;
                    ShowOrigamiPage(this.selectionIndex);
                    ChangeState(EStates.evBrowsing);
                    return; //Avoid overlap from vAxis while switch action
                }
                break;
        }

    }

    // STATE ARCHITECTURE - START ------------------------------------------
    private void ChangeState(EStates newState)
    {
        // Does nothing when the state is unchanged. Otherwise the new state is stored first, so
        // the Select method called below sees it and positions the cursor instead of calling back
        // here.
        if (currentState.Equals(newState) == false)
        {
            EStates beforeState = currentState;
            currentState = newState;

            switch (currentState)
            {
                case EStates.evBrowsing:
                    //Garantindo que no exato momento da troca de página o cursor não irá desparecer c:
                    if (beforeState.Equals(EStates.evPrevious))
                    {
                        SelectEntry(this.selectionIndex % this.entriesPerPage);
                        return;
                    }
                    else if (beforeState.Equals(EStates.evNext))
                    {
                        SelectEntry(this.selectionIndex % this.entriesPerPage);
                        return;
                    }
                    else if(beforeState.Equals(EStates.evBack))
                    {
                        // SelectEntry recomputes selectionIndex from pageIndex, so this lands on
                        // the current page's first entry, which is origami 0 only on page 0.
                        selectionIndex = 0; //Back goes to the first one
                        this.SelectEntry(this.selectionIndex % this.entriesPerPage);
                        return;
                    }

                    this.SelectEntry(this.selectionIndex % this.entriesPerPage);
                    break;
                case EStates.evNext:
                    SelectNextPage();
                    break;
                case EStates.evPrevious:
                    SelectPreviousPage();
                    break;
                case EStates.evBack:
                    SelectBackMenu();
                    break;
                case EStates.evActionButton:
                    // Store the previous state before moving, so left or back can restore it.
                    this.returnState = beforeState;
                    SelectActionButton();
                    break;
            }
        }
    }
    // STATE ARCHITECTURE - END -------------------------------------------

    private void LoadEntryPage(int index)
    {
        // index is the page to show; the up arrow is hidden only on page 0.
        if (index == 0)
        {
            this.upSelect.SetActive(false);
        }
        else
        {
            this.upSelect.SetActive(true);
        }

        // With 20 origamis and 5 per page, pages 0 to 2 show the down arrow; the last page, 3,
        // does not.
        if (this.pageIndex < ((this.numOrigamis - 1) / this.entriesPerPage))
        {
            // The test above reads pageIndex rather than index; every caller in this class passes
            // pageIndex.
            this.downSelect.SetActive(true);
        }
        else
        {
            this.downSelect.SetActive(false);
        }

        for (var i = 0; i < this.entries.Length; i++)
        {
            // Slot i on page index shows origami index*entries.Length+i; slots past the end of the
            // list, or with a null name, are hidden.
            int entryIndex = index * this.entries.Length + i;
            if (entryIndex < this.nomeLista.Length && this.nomeLista[entryIndex] != null)
            {
                this.entries[i].gameObject.SetActive(true);
                if (this.unlocked[entryIndex])
                {
                    this.entries[i].text = this.nomeLista[entryIndex];
                }
                else
                {
                    // Locked origamis keep their slot but hide the name.
                    this.entries[i].text = "???";
                }
            }
            else
            {
                this.entries[i].gameObject.SetActive(false);
            }
        }

        // The selection resets to the page's first entry. SelectEntry(0) then places the cursor
        // or, outside evBrowsing, switches state, which selects the same entry.
        this.selectionIndex = index * this.entries.Length;
        this.SelectEntry(0);
    }

    public void SelectEntry(int index, bool clicked = false)
    {
        // Outside evBrowsing, ChangeState moves to browsing and itself calls SelectEntry with
        // selectionIndex, so a non-click returns here to avoid a second move, while a click goes
        // on to the requested slot.
        if (this.currentState != EStates.evBrowsing)
        {
            this.ChangeState(EStates.evBrowsing);
            //Forcing the clicked to also move to the choosed one
            if (clicked == false)
                return;
        }

        // Example with 18 origamis, 5 per page, on page 3: slot 4 gives 19, past the last index
        // 17, so the slot becomes 2 and selectionIndex 17.
        this.selectionIndex = this.entriesPerPage * this.pageIndex + index;

        if (this.selectionIndex > this.numOrigamis - 1) //numOrigamis = numero de origamis, subtraimos 1 para adequar, pois no array começa no 0
        {
            index -= (this.selectionIndex - (this.numOrigamis - 1));
            this.selectionIndex = this.numOrigamis - 1;
        }

        var entry = this.entrySelector.transform.localPosition;
        if (this.entries[index] != null)
        {
            // The cursor goes to a fixed x beside the entry, 12 units below its label, and keeps
            // its own z.
            this.entrySelector.transform.localPosition = new Vector3(42, this.entries[index].gameObject.transform.localPosition.y - 12, entry.z);
        }
        else //Just because we choose a personalized index
        {
            this.entrySelector.transform.localPosition = new Vector3(42, this.entries[0].gameObject.transform.localPosition.y - 12, entry.z);
        }
        this.entrySelector.SetActive(true);

        // Each selection also refreshes the detail panel and plays the cursor sound.
        this.ShowOrigamiPage(this.selectionIndex);

        myAudioSource.clip = cursorAudio;
        myAudioSource.Play();
    }

    public void SelectNextPage()
    {
        if (this.currentState != EStates.evNext)
        {
            this.ChangeState(EStates.evNext);
            return;
        }

        // While the arrow is selected, selectionIndex rests on the next page's first slot.
        this.selectionIndex = (this.pageIndex + 1) * this.entriesPerPage;

        var entry = this.entrySelector.transform.localPosition;
        this.entrySelector.transform.localPosition = new Vector3(68, this.downSelect.transform.localPosition.y - 12, entry.z);
        this.entrySelector.SetActive(true);

        myAudioSource.clip = cursorAudio;
        myAudioSource.Play();
    }

    public void SelectPreviousPage()
    {
        if (this.currentState != EStates.evPrevious)
        {
            this.ChangeState(EStates.evPrevious);
            return;
        }

        // While the arrow is selected, selectionIndex rests one before this page's first slot.
        this.selectionIndex = (this.entriesPerPage * this.pageIndex) - 1;

        var entry = this.entrySelector.transform.localPosition;
        this.entrySelector.transform.localPosition = new Vector3(68, this.upSelect.transform.localPosition.y - 12, entry.z);
        this.entrySelector.SetActive(true);

        myAudioSource.clip = cursorAudio;
        myAudioSource.Play();
    }

    public void SelectBackMenu()
    {
        if (this.currentState != EStates.evBack)
        {
            this.ChangeState(EStates.evBack);
            return;
        }

        // On page 0 this gives -1.
        this.selectionIndex = (this.entriesPerPage * this.pageIndex) - 1; //To avoid overlap from empty browsArea backed select again -_-

        var entry = this.entrySelector.transform.localPosition;
        this.entrySelector.transform.localPosition = new Vector3(68, this.backMenuButton.transform.localPosition.y - 12, entry.z);
        this.entrySelector.SetActive(true);

        myAudioSource.clip = cursorAudio;
        myAudioSource.Play();
    }

    public void SelectActionButton()
    {
        if (this.currentState != EStates.evActionButton)
        {
            this.ChangeState(EStates.evActionButton);
            return;
        }

        var entry = this.entrySelector.transform.localPosition;
        // The action button's cursor spot is a fixed local point, not read from the button.
        this.entrySelector.transform.localPosition = new Vector3(710, -233, entry.z);
        this.entrySelector.SetActive(true);

        myAudioSource.clip = cursorAudio;
        myAudioSource.Play();
    }

    private void ShowOrigamiPage(int index)
    {

        if (lastOrigami != null)
        {
            // The previously shown prefab goes back to the pool before the next one is taken.
            listOrigamisPrefabs.putPrefab(lastOrigami);
        }
        
        // After the sort in Start, origamisImage[index] matches nomeLista[index].
        GameObject Origami = listOrigamisPrefabs.getPrefab(origamisImage[index]);
        Origami.SetActive(true);

        lastOrigami = Origami;
        shownIndex = index;
        Origami.transform.parent = origamiPanel.transform.parent;
        Origami.transform.localPosition = origamiPanel.transform.localPosition;

        // Unlocked origamis show untinted with filled labels; locked ones are tinted black as
        // silhouettes, with ??? labels and no action button.
        if (unlocked[index])
        {
            SpriteRenderer[] auto = Origami.GetComponentsInChildren<SpriteRenderer>();

            foreach (var rende in auto)
            {
                rende.color = Color.white;
            }

            // D3 pads to three digits, so index 6 shows 007.
            this._numeroLabel.text = (index+1).ToString("D3");
            this._nomeLabel.text = this.nomeLista[index];
            this._autorLabel.text = this.autorLista[index];
            this._creditsLabel.text = this.creditsLista[index];
            // The test is for more than one character rather than none, since a blank site line
            // can still hold the single '\r' left by the split.
            if(siteLista[index].Length > 1) { 
                actionButton.SetActive(true); 
            } else { actionButton.SetActive(false); }
        }
        else
        {
            SpriteRenderer[] auto = Origami.GetComponentsInChildren<SpriteRenderer>();
            foreach (var rende in auto)
            {
                rende.color = Color.black;
            }

            this._numeroLabel.text = (index + 1).ToString("D3");
            this._nomeLabel.text = "???";
            this._autorLabel.text = "???";
            this._creditsLabel.text = "???";
            actionButton.SetActive(false);
        }
    }

    public void pressedBackToMainMenu()
    {
        // Loads MainScreen directly; the confirm sound is set up after the load is requested.
        SceneManager.LoadScene("MainScreen");

        myAudioSource.clip = confirmAudio;
        myAudioSource.Play();
    }

    public void pressedPreviousEntries()
    {
        // Through Update this runs only in evPrevious, which is entered only when the selection
        // falls just before the start of a page after the first, so pageIndex stays at 0 or above.
        this.pageIndex--;
        LoadEntryPage(this.pageIndex);

        myAudioSource.clip = confirmAudio;
        myAudioSource.Play();

        ChangeState(EStates.evBrowsing);
    }

    public void pressedNextEntries()
    {
        this.pageIndex++;
        // LoadEntryPage runs while the state is still evNext, so its SelectEntry(0) switches to
        // evBrowsing and selects the new page's first entry; the ChangeState below then finds
        // nothing to do.
        LoadEntryPage(this.pageIndex);

        myAudioSource.clip = confirmAudio;
        myAudioSource.Play();

        ChangeState(EStates.evBrowsing);
    }

    public void pressedActionButton()
    {
        myAudioSource.clip = confirmAudio;
        myAudioSource.Play();
        
        // The if guards only the achievement call; the URL opens whether or not the singleton
        // exists.
        if (SteamAchievementsScript.instance != null) //Avoid null = singleton

            SteamAchievementsScript.instance.UnlockSteamAchievement("achievement_42");

        // The arrows move selectionIndex off the entry, so the site is the shown entry's.
        Application.OpenURL(siteLista[this.shownIndex]);
    }

    public void pressedEntry(int i)
    {
        myAudioSource.clip = confirmAudio;
        myAudioSource.Play();

        // selectionIndex is set first because, outside evBrowsing, SelectEntry only changes state,
        // and that state change selects selectionIndex modulo the page size, which is the same
        // slot i.
        this.selectionIndex = ((this.pageIndex*this.entriesPerPage)  + i);
        this.SelectEntry(this.selectionIndex % this.entriesPerPage, false); //Always lead for browsing case
        this.ShowOrigamiPage(this.selectionIndex);
    }

    /// <summary>
    /// Gate for activating the preloaded MainScreen; Start sets it false.
    /// </summary>
    bool ready;

    private System.Collections.IEnumerator loadMainScreen()
    {
        // While activation is held, Unity keeps isDone false, so the loop yields every frame until
        // ready becomes true and then lets the scene activate.
        AsyncOperation async = SceneManager.LoadSceneAsync("MainScreen");
        async.allowSceneActivation = false;
        while (!async.isDone && !ready)
            yield return null;
        async.allowSceneActivation = true;
    }
}
