/*
 * Scrolls a background horizontally by shifting its texture coordinates instead of moving the
 * object. Start caches the exSprite on the same object. Each Update, unless isPaused, calls
 * MoveBackground. MoveBackground turns speed into a fraction of the object's width through
 * GetPercentSpeed, then either rewrites the exSprite mesh UVs or shifts the renderer material's
 * main texture offset. The virtual stage hooks have empty bodies here, so derived classes may
 * override them.
 */
using UnityEngine;
using ex2D.Details;



public class BackgroundBaseScript : MonoBehaviour {

    public float speed;
    public bool isPaused;
    /// <summary>
    /// Cached in Start; when it is null, MoveBackground falls back to offsetting the renderer's
    /// material texture.
    /// </summary>
    private exSprite bgSprite;

    // Use this for initialization
    void Start () {
        bgSprite = GetComponent<exSprite>();
        
    }
	
	// Update is called once per frame
	void Update () {
		
        if(!isPaused)
            MoveBackground(gameObject, speed);
        
	}

    public virtual void handleStageEnd()
    {
        
    }
    public virtual void startBossSong()
    {

    }
    public bool isOnTheRightOfScreen(exSprite sprite)
    {
        // True only when the sprite's x is past the right viewport edge plus half its width; e.g.
        // with the edge at 10 and width 4, x must exceed 12.
        if (sprite.transform.position.x > Camera.main.ViewportToWorldPoint(Vector3.right).x + sprite.width/2)
            return true;

        return false;
        
    }
    public bool isOnTheLeftOfTheScreen(exSprite sprite)
    {
        // Mirror of the right-edge test: with the left edge at -10 and width 4, x must be below
        // -12.
        if (sprite.transform.position.x < Camera.main.ViewportToWorldPoint(Vector3.zero).x - sprite.width/2)
            return true;

        return false;
    }
    
    public float GetPercentSpeed(GameObject gameObj, float speed)
    {
        exSprite sprite = gameObj.GetComponent<exSprite>();
        // The width comes from the exSprite when there is one, otherwise from the renderer's world
        // bounds; a width of zero makes the division below yield infinity or NaN.
        float width = (null != sprite) ? (float)sprite.width : gameObj.GetComponent<Renderer>().bounds.size.x;
        // Expresses speed in texture widths per second; speed 2 on a 400-unit-wide sprite gives
        // 0.005, so coordinates shift 0.005 per second.
        float percentSpeed = speed / width;
        
        return percentSpeed;
    }

    public void MoveBackground(GameObject gameObj, float speed)
    {
        float percentSpeed = GetPercentSpeed(gameObj, speed);

        if (null != bgSprite)//cliph - specific code
        {
            int count = 0;
            // The shifted UVs go into a new array that is assigned back whole, because Mesh.uv
            // hands out a copy and editing it in place would change nothing.
            Vector2[] leftUVs = new Vector2[bgSprite.meshFilter.mesh.uv.Length];
            int countUvOutofOriginalImage = 0;

                for (int i = 0; i < bgSprite.meshFilter.mesh.uv.Length; i++)
                {
                    Vector2 uv = bgSprite.meshFilter.mesh.uv[i];
                    leftUVs[count] = uv + Vector2.right * Time.deltaTime * percentSpeed;//add left offsetting
                
                    count++;
                    //check wether uv position is out of original image
                    if (uv.x > 1.0f)
                    {
                        countUvOutofOriginalImage++;
                    }
                
            }
                // The test uses the pre-shift values; once every UV has passed 1.0, all of them
                // are pulled back by one texture width so the numbers stay bounded.
                if(countUvOutofOriginalImage == bgSprite.meshFilter.mesh.uv.Length)//all of uvs are out of original image, back to zero index
                {
                    for(int i = 0; i < leftUVs.Length; i++)
                    {
                        leftUVs[i] = new Vector2(leftUVs[i].x - 1, leftUVs[i].y);
                    }
                }
            bgSprite.meshFilter.mesh.uv = leftUVs;//set left uvs
        }
        else//normal code without clipping working
        {
           
            // Without an exSprite, the same per-frame amount is added to the material's _MainTex
            // offset.
            gameObj.GetComponent<Renderer>().material.SetTextureOffset("_MainTex",  gameObj.GetComponent<Renderer>().material.mainTextureOffset + Vector2.right * Time.deltaTime * percentSpeed);


        }
    }
}
