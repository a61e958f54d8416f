/*
 * Shows an entity's health as a vertical clipped sprite. fillHPBar animates it from zero to maxhp,
 * and fillHPBarNow jumps straight to full. Once full, FixedUpdate keeps curhp in step with
 * entityOwner.hp, and updateView turns curhp/maxhp into the clip height.
 */
using System;
using UnityEngine;

public class LifeBarScript : MonoBehaviour {
    public enum LifeBarState { EMPTY, FILLING, FILLED, NONE }

    public LifeBarState currentState;

    public EntityScript entityOwner;

    public float maxhp;
    public float curhp;
    public GameObject hpBar;
    public float fillRate;
    public SpriteClipperScript clipper;

    private void Start() {
        // The bar is placed at a fixed world position whatever the scene put there.
        transform.position = new Vector3(600, -64, -20);
    }

    private void FixedUpdate() {
        switch (currentState) {
            case LifeBarState.EMPTY:
                break;
            case LifeBarState.FILLING:
                // The lower clamp bound is curhp itself, so filling never lowers the value.
                // fillRate is added per physics step, not scaled by time: maxhp 10 with fillRate 2
                // fills in 5 steps.
                curhp = Mathf.Clamp(curhp + fillRate, curhp, maxhp);
                updateView();

                if (curhp >= maxhp) {
                    curhp = maxhp;
                    changeState(LifeBarState.FILLED);
                }
                break;
            case LifeBarState.FILLED:
                // Syncing stops once curhp reaches 0, so a bar that hit zero stays empty even if
                // the owner's hp changes later.
                if (entityOwner != null && curhp != entityOwner.hp && curhp != 0) {
                    curhp = entityOwner.hp <= 0 ? 0 : entityOwner.hp;
                    updateView();
                }

                // A bar that is still at maxhp after the sync moves on to NONE, which keeps
                // syncing the same way.
                if (curhp == maxhp) {
                    changeState(LifeBarState.NONE);
                }
                break;
            case LifeBarState.NONE:
                if (entityOwner != null && curhp != entityOwner.hp && curhp != 0) {
                    curhp = entityOwner.hp <= 0 ? 0 : entityOwner.hp;
                    updateView();
                }
                break;
        }
    }

    /// <summary>
    /// Atualiza o clipper do Sprite Clipper
    /// </summary>
    public void updateView() {
        // The guard skips the division when maxhp is about zero. Example: sprite height 2, curhp
        // 3, maxhp 4 gives a clip height of 1.5.
        if (Mathf.Abs(maxhp) > 0.00001f) {
            clipper.rectBounds.height = hpBar.GetComponent<SpriteRenderer>().sprite.bounds.size.y * curhp / maxhp;
        }
    }

    public void changeState(LifeBarState newstate) {
        if (!currentState.Equals(newstate)) {
            currentState = newstate;
        }
    }

    /// <summary>
    /// This only works from EMPTY, so calling it again while filling or filled does not restart the
    /// animation.
    /// </summary>
    public void fillHPBar(float maxhp) {
        if (currentState.Equals(LifeBarState.EMPTY)) {
            this.maxhp = maxhp;
            curhp = 0;
            changeState(LifeBarState.FILLING);
        }
    }

    /// <summary>
    /// This works from any state and refreshes the view at once, without waiting for FixedUpdate.
    /// </summary>
    public void fillHPBarNow(float maxhp) {
        this.maxhp = maxhp;
        curhp = this.maxhp;
        changeState(LifeBarState.FILLED);
        updateView();
    }

    public bool isFilled () {
        // The last test also holds when maxhp and curhp are both 0, so an unset bar counts as
        // filled.
        if(currentState.Equals(LifeBarState.FILLED) || currentState.Equals(LifeBarState.NONE) || maxhp <= curhp) {
			return true;
        }
		return false;
    }
}
