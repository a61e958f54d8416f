/*
 * A charge bar that grows sideways from minSize to maxSize over chargingTime and shrinks back over
 * dechargingTime. While it scales, its left end stays pinned to leftLimit, the left edge of the
 * parent's exSprite plus a fixed offset. setCharging, setDecharging and stopCharging only switch
 * state through changeState. The per-step work happens in updateBar, called from FixedUpdate.
 */
using System;
using UnityEngine;

public class PoweredBarScript : MonoBehaviour {
    public enum evStates { NONE, WAITING, CHARGING, CHARGED, DECHARGING }
    
    public evStates currentState;
    public float maxSize;
    public float minSize;
    public float chargingTime;
    public float dechargingTime;
    public float leftLimit;
    public GameObject leftTip;
    /// <summary>
    /// The gap between the bar and the parent's left edge, measured in Start and added back each
    /// step so the bar follows a moving parent.
    /// </summary>
    private float correcaoPosicaoX;

    public float timer;

    // Use this for initialization
    void Start() {
        // currentState starts at NONE unless set in the scene, so this usually runs the WAITING
        // reset: x scale 0 and renderer hidden.
        changeState(evStates.WAITING);

        if(transform.parent != null) {
            leftLimit = transform.parent.transform.position.x - transform.parent.GetComponent<exSprite>().width / 2;
            correcaoPosicaoX = transform.position.x - leftLimit;
        }else {
            leftLimit = transform.position.x;
            correcaoPosicaoX = 0;
        }
    }

    void FixedUpdate() {
        updateBar();
    }

    public void setCharging(float chargingTime) {
        // Non-positive times are ignored, which keeps the charging rate's divisor positive. If the
        // bar is already CHARGING, only the duration changes and the timer keeps running.
        if(chargingTime > 0) {
            this.chargingTime = chargingTime;
            changeState(evStates.CHARGING);
        }
    }

    public void setDecharging(float dechargingTime) {
        // Unlike setCharging, the value is taken as given.
        this.dechargingTime = dechargingTime;
        changeState(evStates.DECHARGING);
    }
    public void stopCharging () {
        changeState(evStates.WAITING);
    }

    public void changeState(evStates newState) {
        // Entry actions run only on a real change, so asking for the current state again resets
        // nothing.
        if (!currentState.Equals(newState)) {
            currentState = newState;

            switch (currentState) {
                case evStates.WAITING:
                    chargingTime = 0;
                    dechargingTime = 0;
                    transform.localScale = new Vector3(0, transform.localScale.y, transform.localScale.z);
                    timer = 0;
                    GetComponent<Renderer>().enabled = false;
                    break;
                case evStates.CHARGING:
                    GetComponent<Renderer>().enabled = true;
                    timer = 0;
                    break;
                case evStates.CHARGED:
                    break;
                // The renderer is left as it was, so decharging shows the bar only if it was
                // already visible.
                case evStates.DECHARGING:
                    timer = 0;
                    break;
            }
        }
	}

    public void updateBar() {
        // A parent, when present, must carry EntityScript and exSprite. An owner in the DEAD state forces
        // WAITING.
        if (transform.parent != null) {
            if (transform.parent.GetComponent<EntityScript>().entityState.Equals(EntityScript.EntityState.DEAD)) {
                changeState(evStates.WAITING);
            }

            leftLimit = transform.parent.transform.position.x - transform.parent.GetComponent<exSprite>().width / 2 + correcaoPosicaoX;
        }
        switch (currentState) {
            case evStates.WAITING:
                break;
            case evStates.CHARGING:
                timer += Time.deltaTime;

                // The rate is chosen so the full span takes chargingTime seconds. Example: minSize
                // 0, maxSize 2, chargingTime 0.5 and a 0.02 s step give 0.08 per step, 25 steps in
                // all.
                float carregarRate = (maxSize - minSize) / chargingTime * Time.deltaTime;

                // Starting from the x scale of 0 set by WAITING, the first step is clamped up to
                // minSize.
                transform.localScale = new Vector3(Mathf.Clamp(transform.localScale.x + carregarRate, minSize, maxSize), transform.localScale.y, transform.localScale.z);
                // Scaling moves leftTip away from the anchor, so the whole bar is shifted until
                // leftTip's x equals leftLimit again.
                transform.position += new Vector3(leftLimit - leftTip.transform.position.x, 0, 0);

                if (timer > chargingTime) {
                    changeState(evStates.CHARGED);
                }
                break;
            case evStates.CHARGED:
                break;
            case evStates.DECHARGING:
                timer += Time.deltaTime;

                float descarregarRate = (maxSize - minSize) / dechargingTime * Time.deltaTime;
                
                transform.localScale = new Vector3(Mathf.Clamp(transform.localScale.x - descarregarRate, minSize, maxSize), transform.localScale.y, transform.localScale.z);
                // This is the same realignment as in CHARGING, written as subtracting the tip's
                // overshoot.
                transform.position -= new Vector3(leftTip.transform.position.x - leftLimit, 0, 0);

                if (timer > dechargingTime) {
                    // Going to WAITING hides the bar and zeroes its scale and durations.
                    changeState(evStates.WAITING);
                }

                break;
        }
    }
}
