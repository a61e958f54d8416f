/*
 * Scrolls a row of child sprites left. When looping, a sprite that leaves the camera's left edge
 * jumps right by totalWidth so the row repeats. Start measures totalWidth, either by laying the
 * sprites end to end or from their existing placement in sorted order. postOffset queues a one-off
 * extra shift that the next Update applies to every sprite and then clears.
 */
using UnityEngine;

public class TilesSpritesMoverScript : TileMoverBaseScript {

    public SpriteRenderer[] tilesSprites;
    public GameObject tiles;
    public int totalWidth;
    public bool willAutoAdjust;
    public int minOffset;
    float _postedOffset;

	// Use this for initialization
	protected void Start () {
        if (!tiles)
        {
            tiles = gameObject;
        }
        tilesSprites = tiles.GetComponentsInChildren<SpriteRenderer>(true);

        //get total width base on sprite size/bounds
        totalWidth = 0;
        if (willAutoAdjust)
        {
            foreach (SpriteRenderer sprite in tilesSprites)
            {
                // Each sprite is placed at the running total minus 1 before its width is added.
                // With widths 100 and 120 and minOffset 2, the sprites land at x −1 and 101, and
                // totalWidth becomes 224.
                sprite.transform.localPosition = new Vector3(totalWidth - 1, sprite.transform.localPosition.y, sprite.transform.localPosition.z);
                totalWidth += (int)sprite.sprite.bounds.size.x + minOffset;
            }
        }
        else
        {
            // At least one sprite is required here. Each step adds the sprite's width plus the gap
            // between it and the previous one. For example, two 100-wide sprites with centres 110
            // apart add 100 + 110 − 100 = 110. Each step is truncated to an int.
            SpriteRenderer[] sprites = SortScript.sortSprites(tilesSprites);
            totalWidth += (int)sprites[0].sprite.bounds.size.x;
            for (int i = 1; i < sprites.Length; i++)
            {
                float width = sprites[i].sprite.bounds.size.x;
                width += sprites[i].transform.position.x - sprites[i-1].transform.position.x;
                width -= (sprites[i - 1].sprite.bounds.size.x/2 + sprites[i].sprite.bounds.size.x/2);
                width += minOffset;//extra offset
                totalWidth += (int)width;
            }
        }
    }

    protected bool isAfterScreen(SpriteRenderer sprite)
    {
        Vector2 loc = Camera.main.ViewportToWorldPoint(Vector3.zero);
        // True once the sprite's right bound is left of the viewport's left edge.
        return sprite.gameObject.transform.position.x + sprite.sprite.bounds.center.x + sprite.sprite.bounds.size.x / 2 < loc.x;
    }

    protected bool isBeforeScreen(SpriteRenderer sprite)
    {
        Vector2 loc = Camera.main.ViewportToWorldPoint(Vector3.one);
        // True while the sprite's left bound is still right of the viewport's right edge.
        return sprite.transform.position.x + sprite.sprite.bounds.center.x - sprite.sprite.bounds.size.x / 2 > loc.x;
    }

    public void postOffset(float offset)
    {
        _postedOffset = offset;
    }

    protected void Update () {
        if (isPaused)
        {
            return;
        }

	    for(int i = 0; i < tilesSprites.Length; i++) {
            SpriteRenderer sprite = tilesSprites[i];
		    sprite.transform.position += Vector3.left * Time.deltaTime * speed;
            // The posted offset is a distance, not a speed, so it is not scaled by deltaTime.
            sprite.transform.position += Vector3.left * _postedOffset;

		    // A wrapped sprite is moved by totalWidth in local space; without isLoop, sprites that
		    // pass off the left are switched off for good.
		    if(isAfterScreen(sprite)) {
			    Vector3 pos = sprite.transform.localPosition;
			    if (isLoop) {
				    sprite.transform.localPosition = new Vector3(totalWidth + pos.x, pos.y, pos.z);
			    } else {
				    sprite.gameObject.SetActive(false);
			    }
		    }
		    else if (isBeforeScreen(sprite)) 
            {
                // Sprites waiting off the right edge stay inactive until they scroll into view,
                // unless isEndOfTiles keeps them hidden.
                sprite.gameObject.SetActive(false);
            }
            else if (!isEndOfTiles) {
			    sprite.gameObject.SetActive(true);
		    }
	    }
        _postedOffset = 0;
    }
}
