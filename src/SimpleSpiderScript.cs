/*
 * Moves a spider along a web and turns it back each time it leaves the view after entering. A
 * builder becomes a runner when it turns back or touches another spider. The web clipper's height
 * changes with each step. The nest and web line are moved to the spider's parent so they don't
 * follow the spider.
 */
using UnityEngine;

public class SimpleSpiderScript : EnemyScript 
{
    public GameObject spiderNest;
    public Vector3 speedFall;
    public Vector3 speedRun;
    private Vector3 speed;
    public bool isBuilder;
    public GameObject webLine;
    public SpriteClipperScript webClipper;
    public bool hasEntered;

    public SimpleSpiderScript() { }

    protected override void onEnemyInit()
    {
        // A spider starting above y 0 is rotated 270° about z; one starting at or below y 0 is
        // rotated 90°.
        if (transform.position.y > 0f)
        {
            transform.rotation = Quaternion.identity;
            transform.Rotate(Vector3.forward, 270f);
        }
        else
        {
            transform.rotation = Quaternion.identity;
            transform.Rotate(Vector3.forward, 90f);
        }
        webLine.transform.parent = transform.parent;
        speed = speedFall;
    }
	
    protected override void onEnemyFixedUpdate(float deltaTime)
    {
		// Moves with Time.deltaTime rather than the passed deltaTime. The step's local x part is
		// added to the clipper height.
		transform.Translate(speed * Time.deltaTime);
        webClipper.rectBounds = new Rect(webClipper.rectBounds.x, webClipper.rectBounds.y, webClipper.rectBounds.width,
                                            webClipper.rectBounds.height + (speed * Time.deltaTime).x);
        if (hasEntered)
        {
            // After entering, leaving the screen turns the spider 180°, and a builder also
            // switches to running.
            if (isOutOfScreen())
            {
                if (isBuilder)
                {
                    setRunner();
                }
                transform.Rotate(Vector3.forward, 180f);
            }
        }
        else
        {
            if (!isOutOfScreen())
            {
                hasEntered = true;
                if (spiderNest)
                {
                    spiderNest.transform.parent = transform.parent;
                }
            }
        }
    }

    public override void onCollisionWithAllies(GameObject colliderGameObject)
    {
        // Only contact with another spider turns a builder into a runner.
        if (colliderGameObject.GetComponent<SimpleSpiderScript>())
        {
            if (isBuilder)
            {
                setRunner();
            }
        }
    }

    public void setRunner()
    {
        isBuilder = false; 
        speed = speedRun;
        playAnimation("SpiderFasterAnim");
    }

    protected override void onDefeated()
    {
        base.onDefeated();
        // If the web is still the spider's child at death, it is moved to the spider's parent.
        if (webLine.transform.parent != null)
        {
            if (webLine.transform.parent.Equals(transform))
            {
                webLine.transform.parent = transform.parent;
            }
        }
    }
}
