/*
 * Plays a boss intro in which four cloud layers slide toward a band at y = ±375, after which a
 * lightning object is shown. presentation puts the clouds at their start heights, hides the
 * lightning and rearms the animation. FixedUpdate waits until more than 0.5 s has built up, then
 * moves each cloud at speed until it reaches ±375. Once all four have arrived, it turns on the
 * lightning and stops. showNow ends the animation at once, without snapping the clouds or showing
 * the lightning.
 */
using UnityEngine;

public class BossOneBgScript : MonoBehaviour {

    public GameObject topNearCloud;
    public GameObject topFarCloud;
    public GameObject bottomNearCloud;
    public GameObject bottomFarCloud;
    public GameObject lightning;
    public float speed;
    bool isFinishedInit;
    float currentTime;
    /// <summary>
    /// One flag per cloud, in the order bottom near, bottom far, top near, top far; presentation
    /// does not clear them, so a layer that arrived in an earlier run still counts as ready.
    /// </summary>
    bool[] ready = new bool[4];
    // Use this for initialization
    void Start () {
		
	}
   public void presentation()
    {
        topNearCloud.transform.localPosition = new Vector3(0,440,90);
        bottomNearCloud.transform.localPosition = new Vector3(0,-440,90);
        topFarCloud.transform.localPosition = new Vector3(0,650,100);
        bottomFarCloud.transform.localPosition = new Vector3(0, -650, 100);
        // Restarts the 0.5 s delay, which is counted in FixedUpdate's else branch.
        currentTime = 0;
        lightning.SetActive(false);
        isFinishedInit = false;
    }
   public void showNow()
    {
        isFinishedInit = true;
    }
    void FixedUpdate()
    {
        // Clouds move only while the intro is unfinished and the delay has passed; in every other
        // step the else branch just adds time.
        if(!isFinishedInit && currentTime > 0.5f)
        {
            
            if (bottomNearCloud.transform.localPosition.y < -375)
                bottomNearCloud.transform.Translate(Vector3.up * Time.deltaTime * speed);
            else
            {
                // Snapping to exactly -375 stops the last step from leaving the layer past its
                // target; from -440 the layer has 65 units to cover, about 0.65 s at speed 100.
                bottomNearCloud.transform.localPosition = new Vector3(bottomNearCloud.transform.localPosition.x, -375, bottomNearCloud.transform.localPosition.z);
                ready[0] = true;
            }

            if (bottomFarCloud.transform.localPosition.y < -375)
                bottomFarCloud.transform.Translate(Vector3.up * Time.deltaTime * speed);
            else
            {
                bottomFarCloud.transform.localPosition = new Vector3(bottomFarCloud.transform.localPosition.x, -375, bottomFarCloud.transform.localPosition.z);
                ready[1] = true;
            }

            if (topNearCloud.transform.localPosition.y > 375)
                topNearCloud.transform.Translate(Vector3.down * Time.deltaTime * speed);
            else
            {
                topNearCloud.transform.localPosition = new Vector3(topNearCloud.transform.localPosition.x, 375, topNearCloud.transform.localPosition.z);
                ready[2] = true;
            }

            if (topFarCloud.transform.localPosition.y > 375)
                topFarCloud.transform.Translate(Vector3.down * Time.deltaTime * speed);
            else
            {
                topFarCloud.transform.localPosition = new Vector3(topFarCloud.transform.localPosition.x, 375, topFarCloud.transform.localPosition.z);
                ready[3] = true;
            }
            // The lightning appears only after all four layers have been snapped into place.
            if(ready[0] && ready[1] && ready[2] && ready[3])
            {
                lightning.SetActive(true);
                isFinishedInit = true;
            }
        }
        else
            currentTime += Time.deltaTime;



    }
}
