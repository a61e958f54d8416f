/*
 * Reveals a final sprite by growing two sprite clippers' rectangles from 1x1 until each covers the
 * camera view. FixedUpdate grows clipper one from the first step and clipper two only after more
 * than 0.2 s. It hides each clipper once it is full and shows finalSprite when clipper two
 * finishes. finishNow shows the final sprite at once and stops both clippers.
 */
using UnityEngine;
using ex2D.Details;


public class WebClipperScript : MonoBehaviour {

    public SpriteClipperScript spriteClipper1;
    public SpriteClipperScript spriteClipper2;
    public GameObject finalSprite;
    public float speed;
    public bool hasStopped1 = false;
    public bool hasStopped2 = false;

    public float currentTime;
	// Use this for initialization
	void Start () {

        spriteClipper1.rectBounds.width = 1;
        spriteClipper1.rectBounds.height = 1;

        spriteClipper2.rectBounds.width = 1;
        spriteClipper2.rectBounds.height = 1;
        currentTime = 0;

    }

   bool updateWebClip(SpriteClipperScript clipper)
    {
       
        // The viewport's top-right corner in world space; doubling its x and y gives the full view
        // size when the camera is centered on the world origin.
        Vector2 screenBounds = Camera.main.ViewportToWorldPoint(Vector2.one);
        if (clipper.rectBounds.width >= screenBounds.x * 2 && clipper.rectBounds.height >= screenBounds.y * 2)
            return true;
        
        
        // Width grows 1.5 times faster than height; e.g. speed 10 adds 15 units of width and 10 of
        // height per second.
        if (clipper.rectBounds.width < screenBounds.x * 2)
            clipper.rectBounds.width += Time.deltaTime * speed * 1.5f;

        if (clipper.rectBounds.height < screenBounds.y * 2)
            clipper.rectBounds.height += Time.deltaTime * speed;

        return false;
    }
    public void finishNow()
    {
        finalSprite.SetActive(true);
        hasStopped1 = true;
        hasStopped2 = true;
    }
	// FixedUpdate is called every fixed framerate frame
	void FixedUpdate () {
        if (hasStopped1 && hasStopped2)
            return;
        if (currentTime > 0.2f)
        {
            // Only clipper two finishing shows finalSprite; clipper one finishing just hides
            // itself.
            if (updateWebClip(spriteClipper2))
            {
                hasStopped2 = true;
                spriteClipper2.gameObject.SetActive(false);
                finalSprite.SetActive(true);
                
            }
        }
        else
            currentTime += Time.deltaTime;
        // updateWebClip runs before hasStopped1 is tested, so a full clipper one is rechecked on
        // each step but no longer grown, since the size test returns early.
        if (updateWebClip(spriteClipper1) && !hasStopped1)
        {
            hasStopped1 = true;
            spriteClipper1.gameObject.SetActive(false);
            
        }


	}
}
