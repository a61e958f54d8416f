/*
 * Drives the shot panel of the HUD. It shows the icon for currentShot in a simple or a charged
 * form, along with the matching base sprites. It forwards charge progress and pauses to
 * UnfoldPowerUpBarScript. It also fades every cached sprite between alpha 1 and 0.3, depending on
 * the player's vertical checks. Other code reaches it through the static instance, which Start
 * assigns, and changes it with SetCurrentShot, SetCharged, SetPercentCharged and
 * SetUnfoldBarInMidwayPause.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShotHUDScript : MonoBehaviour {
    public GameObject shotBase;
    private exSprite shotBaseSprite;
    public GameObject simpleShotBase;
    private exSprite simpleShotBaseSprite;
    public GameObject[] chargedShotBase;
    private exSprite[] chargedShotBaseSprites;

    public GameObject chargingBar;
    private exSprite chargingBarSprite;

    public GameObject[] chargingBars;
    private exSprite[] chargingBarsSprites;

    public GameObject unfoldingBar;
    private UnfoldPowerUpBarScript unfoldBarScript;
    private SpriteRenderer[] unfoldingBarSprites;

    public PowerUpScript.PowerUpType[] listShots;

    public GameObject[] simpleShotsIcons;
    private exSprite[] simpleShotsIconsSprites;
    public GameObject[] chargedShotsIcons;
    private exSprite[] chargedShotsIconsSprites;
    private Dictionary<PowerUpScript.PowerUpType, GameObject> simpleShotDictionary;
    private Dictionary<PowerUpScript.PowerUpType, GameObject> chargedShotDictionary;

    public PowerUpScript.PowerUpType currentShot;
    public bool isCharged;
    public bool isInterrupted;

    /// <summary>
    /// This is assigned in Start, so callers running before it see no instance or an older one.
    /// </summary>
    static public ShotHUDScript instance;

    private float currentAlpha;
    private float minViewportX = 0.02f;
    private float maxViewportx = 0.26f;
    public float alphaSpeed;

    /// <summary>
    /// True while the panel fades toward opaque, false while it fades toward 0.3.
    /// </summary>
    private bool solid;

    void Start() {
        instance = this;

        solid = true;
        isInterrupted = false;
        currentAlpha = 1;
        SetActiveChargedBase(false);
        simpleShotBase.SetActive(true);


        simpleShotDictionary = new Dictionary<PowerUpScript.PowerUpType, GameObject>();
        chargedShotDictionary = new Dictionary<PowerUpScript.PowerUpType, GameObject>();

        float maxPosX = chargingBar.transform.position.x + chargingBar.GetComponent<exSprite>().boundingRect.width;
        float shotBaseHalfWidth = shotBase.GetComponent<exSprite>().boundingRect.width / 2;

        // Converts to a viewport x the world point half a shot-base width left of the charging
        // bar's right end. Only the x coordinate of that point is set.
        maxViewportx = UnityEngine.Camera.main.WorldToViewportPoint((Vector3.right * (maxPosX - shotBaseHalfWidth))).x;

        // listShots, simpleShotsIcons and chargedShotsIcons are matched by index, so both icon
        // arrays must be at least as long as listShots. A duplicate entry in listShots makes
        // Dictionary.Add throw.
        for (int i = 0; i < listShots.Length; i++) {
            simpleShotDictionary.Add(listShots[i], simpleShotsIcons[i]);
            chargedShotDictionary.Add(listShots[i], chargedShotsIcons[i]);
        }

        isCharged = false;
        // When no shot is set, it defaults to NORMAL. Because currentShot is still NONE,
        // SetCurrentShot skips hiding old icons and calls ShowIcon, since isCharged was just
        // cleared.
        if (currentShot == PowerUpScript.PowerUpType.NONE) {
            SetCurrentShot(PowerUpScript.PowerUpType.NORMAL);
        }

        // These cached sprites feed SetAlphaOfSprites. Objects added to the hierarchy after Start
        // are never faded.
        shotBaseSprite = shotBase.GetComponent<exSprite>();
        simpleShotBaseSprite = simpleShotBase.GetComponent<exSprite>();
        chargingBarSprite = chargingBar.GetComponent<exSprite>();
        chargedShotBaseSprites = new exSprite[chargedShotBase.Length];
        for(int i = 0; i < chargedShotBase.Length; i ++) {
            chargedShotBaseSprites[i] = chargedShotBase[i].GetComponent<exSprite>();
        }
        simpleShotsIconsSprites = new exSprite[simpleShotsIcons.Length];
        for (int i = 0; i < simpleShotsIcons.Length; i++) {
            simpleShotsIconsSprites[i] = simpleShotsIcons[i].GetComponent<exSprite>();
        }
        chargedShotsIconsSprites = new exSprite[chargedShotsIcons.Length];
        for (int i = 0; i < chargedShotsIcons.Length; i++) {
            chargedShotsIconsSprites[i] = chargedShotsIcons[i].GetComponent<exSprite>();
        }
        unfoldBarScript = unfoldingBar.GetComponent<UnfoldPowerUpBarScript>();
        unfoldingBarSprites = unfoldingBar.GetComponentsInChildren<SpriteRenderer>();
        
   }
	
	void Update () {
        if (solid) {
            if (currentAlpha < 1) {
                // alphaSpeed is in alpha per second: at 2, going from 0.3 to 1 takes 0.35 s.
                // Sprites are rewritten only while the alpha is still changing.
                currentAlpha = Mathf.Clamp(currentAlpha + alphaSpeed * Time.deltaTime, 0.3f, 1);
                SetAlphaOfSprites(currentAlpha);
            }
            if(HeroScript.player.isOnVerticalPositionOfScreenGoingDown(0.2f)) {
                solid = false;
            }
        }else {
            if (currentAlpha > 0.3f) {
                currentAlpha = Mathf.Clamp(currentAlpha - alphaSpeed * Time.deltaTime, 0.3f, 1);
                SetAlphaOfSprites(currentAlpha);
            }
            if (HeroScript.player.isOnVerticalPositionOfScreenGoingUp(0.2f)) {
                solid = true;
            }
        }


        
    }

    public void SetCurrentShot (PowerUpScript.PowerUpType shot) {
        // Old icons are hidden only when a real shot was set and it differs. Any shot missing from
        // listShots throws KeyNotFoundException on lookup.
        if(currentShot != PowerUpScript.PowerUpType.NONE && shot != currentShot) {           
            simpleShotDictionary[currentShot].SetActive(false);
            chargedShotDictionary[currentShot].SetActive(false);
        }
        currentShot = shot;
        
        if (isCharged) {
            ShowChargedIcon();
        }else {
            ShowIcon();
        }
    }
    public void SetCharged (bool b) {
        // The icon is shown before isCharged is stored, which is fine because ShowIcon and
        // ShowChargedIcon never read isCharged.
        if(b) {
            ShowChargedIcon();
        }else {
            ShowIcon();
        }
        
        isCharged = b;            
    }
    public void SetUnfoldBarInMidwayPause (bool b) {
        // isInterrupted only mirrors the state handed to the unfold bar.
        unfoldBarScript.setInterrupted(b);
        isInterrupted = b;
    }

    public void SetFullFilling () {
    }
    public void SetPercentCharged (float p) {
        // The fraction is passed on unchanged; this class applies no range to it.
        unfoldBarScript.SetFill(p);
    }
    private void ShowIcon () {
        // Nothing changes unless both icons for the current shot exist. Otherwise the simple icon
        // and base are shown and the charged ones hidden.
        if (simpleShotDictionary[currentShot] != null && chargedShotDictionary[currentShot] != null) {
            simpleShotDictionary[currentShot].SetActive(true);
            chargedShotDictionary[currentShot].SetActive(false);
            simpleShotBase.SetActive(true);
            SetActiveChargedBase(false);
        }
    }
    private void ShowChargedIcon () {
        // This is the mirror of ShowIcon: the charged icon and every charged base piece are shown,
        // and the simple ones hidden.
        if (simpleShotDictionary[currentShot] != null && chargedShotDictionary[currentShot] != null) {
            simpleShotDictionary[currentShot].SetActive(false);
            chargedShotDictionary[currentShot].SetActive(true);
            SetActiveChargedBase(true);
            simpleShotBase.SetActive(false);
        }
    }

    private void SetActiveChargedBase (bool b) {
        foreach(GameObject g in chargedShotBase) {
            g.SetActive(b);
        }
    }

    /// <summary>
    /// Only alpha is replaced on each sprite; red, green and blue keep their current values.
    /// </summary>
    private void SetAlphaOfSprites (float a) {
        shotBaseSprite.color = new Color(shotBaseSprite.color.r, shotBaseSprite.color.g, shotBaseSprite.color.b, a);
        simpleShotBaseSprite.color = new Color(simpleShotBaseSprite.color.r, simpleShotBaseSprite.color.g, simpleShotBaseSprite.color.b, a);
        chargingBarSprite.color = new Color(chargingBarSprite.color.r, chargingBarSprite.color.g, chargingBarSprite.color.b, a);
        foreach(exSprite sprite in chargedShotBaseSprites) {
            sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, a);
        }
        foreach (exSprite sprite in simpleShotsIconsSprites) {
            sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, a);
        }
        foreach (exSprite sprite in chargedShotsIconsSprites) {
            sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, a);
        }
        foreach(SpriteRenderer sprite in unfoldingBarSprites) {
            sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, a);
        }
    }
}
