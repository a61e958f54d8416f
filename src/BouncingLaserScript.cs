/*
 * Drives a laser shot that grows, travels across the screen and bounces off the camera's edges by
 * chaining several laser sprites. The lasers and flares arrays form a ring of segment slots, and
 * index holds the active slots with the newest (the head) first and the oldest last. init must run
 * before any update: it caches the clippers and the screen corners, then enters evStarting. Each
 * frame, onShotUpdate widens, moves or retracts segments by editing their clip rectangles and
 * copies each change onto the flare and box collider. changeState does the one-off setup for each
 * phase; on a bounce, findIntersectionPoint returns the wall hit point and also sets the flag that
 * picks the turn direction.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BouncingLaserScript : BaseShotScript
{

    /// <summary>
    /// Phases of the shot: onShotUpdate runs the per-frame work for the current phase and
    /// changeState does the setup on entry. Neither switch handles evNone or evExit.
    /// </summary>
    public enum EStates
    {
        evNone = 0,
        evStarting = 1,
        evMoving = 2,
        evBouncing = 3,
        evDoubleBouncing = 4,
        evExit = 5
    }
    public EStates currentState = EStates.evNone;

    
    /// <summary>
    /// Segment sprites used as a ring of slots, where a bounce takes the slot after the head and
    /// wraps with modulo. flares[i] pairs with lasers[i], and init walks flares using the lasers'
    /// length, so flares needs at least as many entries.
    /// </summary>
    public GameObject[] lasers;
    public GameObject[] flares;
    /// <summary>
    /// Filled in init from the same indices as lasers and flares. rectBounds.width is a segment's
    /// visible length and rectBounds.x its offset; both are copied to the flare and to the
    /// collider.
    /// </summary>
    protected SpriteClipperScript[] laserClippers;
    protected SpriteClipperScript[] flaresClippers;

    /// <summary>
    /// Only the x component is read: it caps a segment's clip width, and half of it places a new
    /// segment's centre away from the wall.
    /// </summary>
    public Vector3 laserSize;
    /// <summary>
    /// Units per second, used both to translate the head and to grow or shrink clip widths; x
    /// offsets change at half this rate.
    /// </summary>
    public float mainSpeed;

    private int currentLaser;
    /// <summary>
    /// Counts entries into evBouncing. Once it reaches maxBouncing, evMoving ends the shot instead
    /// of bouncing. Entering evDoubleBouncing does not add to it.
    /// </summary>
    private int numBouncing;
    public int maxBouncing;

    /// <summary>
    /// The wall point the head is heading for, recomputed on entering evMoving, evBouncing and
    /// evDoubleBouncing. During a bounce it stays at the hit point being turned at, and the head's
    /// tip is measured from it.
    /// </summary>
    public Vector3 intersectionPoint;
    /// <summary>
    /// Receives the previous intersectionPoint when a second bounce starts.
    /// </summary>
    public Vector3 auxIntersectionPoint;

    /// <summary>
    /// Active slot indices into lasers. First is the head being grown or moved and Last is the
    /// oldest segment being shrunk. It holds one item while moving, up to two in evBouncing and up
    /// to three in evDoubleBouncing.
    /// </summary>
    protected LinkedList<int> index;

    /// <summary>
    /// World-space corners of the camera view at the first laser's z, taken once in init. They
    /// bound isPointOutsideScreen and the 15-unit corner test on a bounce, so later camera movement
    /// is not reflected.
    /// </summary>
    protected Vector3 bottomLeftBorder;
    protected Vector3 topRightBorder;
    protected Vector3 topLeftBorder;
    protected Vector3 bottomRightBorder;

    /// <summary>
    /// Set by findIntersectionPoint: true when the nearer wall is the top or bottom edge, false for
    /// a side edge. changeState reads it right after that call to choose the sign of the turn.
    /// </summary>
    bool headWillCollideWithUpDownBorder;

	// Use this for initialization
	void Start () 
    {
           
	}

    /// <summary>
    /// Calls init after a one-second delay when run as a coroutine.
    /// </summary>
    IEnumerator inicio()
    {
        yield return new WaitForSeconds(1);
        init();
    }

    /// <summary>
    /// Resets the shot to one active slot (0) and no bounces. Every clip rectangle collapses to
    /// zero width at offset 0, and every collider to zero length with a fixed 17 by 20
    /// cross-section. The corners come from viewport points (0,0), (1,1), (0,1) and (1,0) and are
    /// set before evStarting, whose setup needs index and the clippers in place.
    /// </summary>
    public override void init()
    {
        numBouncing = 0;
        currentLaser = 0;
        index = new LinkedList<int>();
        index.Clear();
        index.AddFirst(0);

        laserClippers = new SpriteClipperScript[lasers.Length];
        flaresClippers = new SpriteClipperScript[flares.Length];

        for (int i = 0; i < lasers.Length; i++)
        {
            laserClippers[i] = lasers[i].GetComponent<SpriteClipperScript>();
            flaresClippers[i] = flares[i].GetComponent<SpriteClipperScript>();
            laserClippers[i].rectBounds.width = 0f;
            laserClippers[i].rectBounds.x = 0f;
            laserClippers[i].rectBounds.y = 0f;
            flaresClippers[i].rectBounds.width = 0f;
            flaresClippers[i].rectBounds.x = 0f;
            flaresClippers[i].rectBounds.y = 0f;

            lasers[i].GetComponent<BoxCollider>().center = Vector3.zero;
            lasers[i].GetComponent<BoxCollider>().size = new Vector3(0f, 17f, 20f);
        }
        
        bottomLeftBorder = new Vector3(Camera.main.ViewportToWorldPoint(Vector3.zero).x, Camera.main.ViewportToWorldPoint(Vector3.zero).y, lasers[index.First.Value].transform.position.z);
        topRightBorder = new Vector3(Camera.main.ViewportToWorldPoint(Vector3.one).x, Camera.main.ViewportToWorldPoint(Vector3.one).y, lasers[index.First.Value].transform.position.z);
        topLeftBorder = new Vector3(Camera.main.ViewportToWorldPoint(Vector3.up).x, Camera.main.ViewportToWorldPoint(Vector3.up).y, lasers[index.First.Value].transform.position.z);
        bottomRightBorder = new Vector3(Camera.main.ViewportToWorldPoint(Vector3.right).x, Camera.main.ViewportToWorldPoint(Vector3.right).y, lasers[index.First.Value].transform.position.z);

        changeState(EStates.evStarting);
    }
	
    /// <summary>
    /// Per-frame phase work. If x is taken as the centre, as updateBoxCollider does, then width +s
    /// with x +s/2 keeps the negative end fixed and pushes the positive end forward (growing).
    /// Width -s with x +s/2 keeps the positive end fixed and pulls the negative end up
    /// (retracting). Example: width 100 at x 0 spans -50..50; growing by 10 gives width 110 at x 5,
    /// spanning -50..60.
    /// </summary>
    protected override void onShotUpdate(float deltaTime)
    {
        
        switch (currentState)
        {
            case EStates.evStarting:
                {
                    // Example: with mainSpeed 500 and a 0.02 s frame, width grows by 10 and x by 5
                    // per frame, so from its start of -127 the offset reaches its clamp at 0 after
                    // 26 frames.
                    laserClippers[index.First.Value].rectBounds.width = Mathf.Clamp(laserClippers[index.First.Value].rectBounds.width + deltaTime * mainSpeed, 0, laserSize.x);
                    laserClippers[index.First.Value].rectBounds.x = Mathf.Clamp(laserClippers[index.First.Value].rectBounds.x + deltaTime * mainSpeed / 2, -laserSize.x, 0);
                    laserClippers[index.First.Value].rectBounds.y = 0;

                    updateFlare(index.First.Value);
                    updateBoxCollider(index.First.Value);

                    // Exact equality is reliable here because Clamp returns its bound 0 once the
                    // sum passes it. The width is then set to 257 and the flare refreshed before
                    // moving.
                    if (laserClippers[index.First.Value].rectBounds.x == 0)
                    {
                        laserClippers[index.First.Value].rectBounds.x = 0;
                        laserClippers[index.First.Value].rectBounds.y = 0;
                        laserClippers[index.First.Value].rectBounds.width = 257;

                        updateFlare(index.First.Value);

                        changeState(EStates.evMoving);
                    }
                } break;
            case EStates.evMoving:
                {
                    // The whole head object now travels along its local right axis, while its clip
                    // rectangle stays as evStarting or the last bounce left it.
                    lasers[index.First.Value].transform.Translate(Vector3.right * deltaTime * mainSpeed);

                    updateFlare(index.First.Value);
                    updateFlareTransform(index.First.Value);

                    Vector3 dir = lasers[index.First.Value].transform.right;
                    // The point a full clip width past the wall point along the heading; it serves
                    // only as the end test once the bounces are used up.
                    Vector3 bulletHeadPos = intersectionPoint + dir * laserClippers[index.First.Value].rectBounds.width;

                    if (numBouncing < maxBouncing)
                    {
                        // The bounce starts when the head's centre is within 125 units of the wall
                        // point, so the new segment begins growing while the old one is still
                        // retracting.
                        if (Vector3.Distance(lasers[index.First.Value].transform.position, intersectionPoint) < 125f)
                        {
                            changeState(EStates.evBouncing);
                        }
                    }
                    else
                    {
                        // With no bounces left, the whole object is deactivated when the head's
                        // centre comes within 125 units of the point beyond the wall, or when it
                        // is more than 5000 from the world origin. The sound is unregistered
                        // first.
                        if (Vector3.Distance(lasers[index.First.Value].transform.position, bulletHeadPos) < 125f || Vector3.Distance(lasers[index.First.Value].transform.position, Vector3.zero) > 5000f)
                        {
                            AudioManagerScript.instance.unregisterSound(audioClip);
                            this.gameObject.SetActive(false);
                        }
                    }
                } break;
            // The old segment (Last) retracts while the new head (First) grows from the wall
            // point. The old slot is hidden and dropped from index once its width reaches 0.
            case EStates.evBouncing:
                {
                    if (index.Count > 1)
                    {
                        laserClippers[index.Last.Value].rectBounds.width = Mathf.Clamp(laserClippers[index.Last.Value].rectBounds.width - deltaTime * mainSpeed, 0, laserSize.x);
                        laserClippers[index.Last.Value].rectBounds.x = Mathf.Clamp(laserClippers[index.Last.Value].rectBounds.x + deltaTime * mainSpeed / 2, 0, laserSize.x);
                        laserClippers[index.Last.Value].rectBounds.y = 0;

                        updateFlare(index.Last.Value);
                        updateBoxCollider(index.Last.Value);

                        if (laserClippers[index.Last.Value].rectBounds.width == 0)
                        {
                            lasers[index.Last.Value].SetActive(false);
                            flares[index.Last.Value].SetActive(false);
                            index.RemoveLast();
                        }
                    }

                    laserClippers[index.First.Value].rectBounds.width = Mathf.Clamp(laserClippers[index.First.Value].rectBounds.width + deltaTime * mainSpeed, 0, laserSize.x);
                    laserClippers[index.First.Value].rectBounds.x = Mathf.Clamp(laserClippers[index.First.Value].rectBounds.x + deltaTime * mainSpeed / 2, -laserSize.x, 0);
                    laserClippers[index.First.Value].rectBounds.y = 0;

                    updateFlare(index.First.Value);
                    updateBoxCollider(index.First.Value);

                    Vector3 dir = lasers[index.First.Value].transform.right;
                    Vector3 bulletHeadPos = intersectionPoint + dir * laserClippers[index.First.Value].rectBounds.width;

                    // If the growing tip has left the screen more than 15 units from the bounce
                    // point, it has met a second wall before this bounce finished, so a further
                    // segment is started.
                    if (isPointOutsideScreen(bulletHeadPos) && Vector3.Distance(bulletHeadPos, intersectionPoint) > 15f)
                    {
                        changeState(EStates.evDoubleBouncing);
                    }

                    // The bounce is over once the new head reaches full laserSize.x and the old
                    // segment has been removed, since evMoving does not keep shrinking it.
                    if (laserClippers[index.First.Value].rectBounds.width == laserSize.x && index.Count == 1)
                    {
                        changeState(EStates.evMoving);
                    }
                } break;
            // Works like evBouncing but with up to three segments. With three, only the oldest
            // retracts; the middle one starts retracting once the oldest is removed and two
            // remain. The head keeps growing throughout, and the shot returns to evMoving when the
            // head is at full width and alone.
            case EStates.evDoubleBouncing:
                {
                    switch (index.Count)
                    {
                        case 3:
                            {
                                laserClippers[index.Last.Value].rectBounds.width = Mathf.Clamp(laserClippers[index.Last.Value].rectBounds.width - deltaTime * mainSpeed, 0, laserSize.x);
                                laserClippers[index.Last.Value].rectBounds.x = Mathf.Clamp(laserClippers[index.Last.Value].rectBounds.x + deltaTime * mainSpeed / 2, 0, laserSize.x);
                                laserClippers[index.Last.Value].rectBounds.y = 0;

                                updateBoxCollider(index.Last.Value);
                                updateFlare(index.Last.Value);

                                if (laserClippers[index.Last.Value].rectBounds.width == 0)
                                {
                                    lasers[index.Last.Value].SetActive(false);
                                    flares[index.Last.Value].SetActive(false);
                                    index.RemoveLast();
                                }
                            } break;

                        case 2:
                            {
                                // The width shrinks as usual, but the clamp on the x offset
                                // depends on the two headings.
                                laserClippers[index.Last.Value].rectBounds.width = Mathf.Clamp(laserClippers[index.Last.Value].rectBounds.width - deltaTime * mainSpeed, 0, laserSize.x);
                                
                                Vector3 d0 = lasers[index.First.Value].transform.right;
                                Vector3 d1 = lasers[index.Last.Value].transform.right;


                                // Each clause pairs a quadrant of the head's heading with one of
                                // the older segment's heading. For these four pairings x stays
                                // within [-laserSize.x, 0]; otherwise it may rise to +laserSize.x.
                                // Example: a head going down-left, d0 = (-0.7, -0.7), with the
                                // older segment going down-right, d1 = (0.7, -0.7), matches the
                                // first clause.
                                if ((((d0.x < 0 && d0.y < 0) && (d1.x > 0 && d1.y < 0))) ||
                                    (((d0.x > 0 && d0.y < 0) && (d1.x > 0 && d1.y > 0))) ||
                                    (((d0.x > 0 && d0.y < 0) && (d1.x < 0 && d1.y < 0))) ||
                                    (((d0.x < 0 && d0.y < 0) && (d1.x < 0 && d1.y > 0))))
                                {
                                    laserClippers[index.Last.Value].rectBounds.x = Mathf.Clamp(laserClippers[index.Last.Value].rectBounds.x + deltaTime * mainSpeed / 2, -laserSize.x, 0);
                                    laserClippers[index.Last.Value].rectBounds.y = 0;
                                }
                                else
                                {
                                    laserClippers[index.Last.Value].rectBounds.x = Mathf.Clamp(laserClippers[index.Last.Value].rectBounds.x + deltaTime * mainSpeed / 2, -laserSize.x, laserSize.x);
                                    laserClippers[index.Last.Value].rectBounds.y = 0;
                                }

                                updateBoxCollider(index.Last.Value);
                                updateFlare(index.Last.Value);

                                if (laserClippers[index.Last.Value].rectBounds.width == 0)
                                {
                                    lasers[index.Last.Value].SetActive(false);
                                    flares[index.Last.Value].SetActive(false);
                                    index.RemoveLast();
                                }
                            } break;
                    }

                    laserClippers[index.First.Value].rectBounds.width = Mathf.Clamp(laserClippers[index.First.Value].rectBounds.width + deltaTime * mainSpeed, 0, laserSize.x);
                    laserClippers[index.First.Value].rectBounds.x = Mathf.Clamp(laserClippers[index.First.Value].rectBounds.x + deltaTime * mainSpeed / 2, -laserSize.x, 0);
                    laserClippers[index.First.Value].rectBounds.y = 0;

                    updateBoxCollider(index.First.Value);
                    updateFlare(index.First.Value);

                    if (laserClippers[index.First.Value].rectBounds.width == laserSize.x && index.Count == 1)
                    {
                        changeState(EStates.evMoving);
                    }
                } break;
       }
    }

    /// <summary>
    /// Runs setup only when the phase actually changes, so a repeated request for the current phase
    /// does nothing and never redoes the entry work.
    /// </summary>
    void changeState(EStates newState)
    {
        if (!currentState.Equals(newState))
        {
            currentState = newState;

            switch (currentState)
            {
                // Hides every slot and shows only the head, starting its clip offset at -127 with
                // texture scrolling paused; onShotUpdate then grows it.
                case EStates.evStarting:
                    {
                        //Esconde tudo
                        foreach (var laser in lasers)
                        {
                            laser.SetActive(false);
                        }

                        foreach (var flare in flares)
                        {
                            flare.SetActive(false);
                        }

                        lasers[index.First.Value].SetActive(true);
                        flares[index.First.Value].SetActive(true);

                        laserClippers[index.First.Value].rectBounds.x = -127f;
                        laserClippers[index.First.Value].rectBounds.y = 0;
                        updateFlare(index.First.Value);
                        updateFlareTransform(index.First.Value);

                        lasers[index.First.Value].GetComponent<SpriteMoveTexByOffsetScript>().isPaused = true;
                            
                    } break;
                // Resumes texture scrolling on the head and aims intersectionPoint at the wall it
                // will hit from its current position and rotation.
                case EStates.evMoving:
                    {
                        lasers[index.First.Value].GetComponent<SpriteMoveTexByOffsetScript>().isPaused = false;

                        intersectionPoint = findIntersectionPoint(index.First.Value);
                    } break;
                // Starts a new head in the next ring slot; with 3 lasers the slots go 0, 1, 2, 0.
                // The new laser first copies the old head's pose, so findIntersectionPoint returns
                // the old head's wall point and sets headWillCollideWithUpDownBorder for the turn
                // below.
                case EStates.evBouncing:
                    {
                        numBouncing++;
                        index.AddFirst((index.First.Value + 1) % lasers.Length);

                        lasers[index.First.Next.Value].GetComponent<SpriteMoveTexByOffsetScript>().isPaused = true;

                        lasers[index.First.Value].SetActive(true);
                        flares[index.First.Value].SetActive(true);

                        lasers[index.First.Value].transform.position = lasers[index.First.Next.Value].transform.position;
                        lasers[index.First.Value].transform.rotation = lasers[index.First.Next.Value].transform.rotation;

                        intersectionPoint = findIntersectionPoint(index.First.Value);

                        // Within 15 units of a screen corner both walls are met at once, so the
                        // heading is reversed instead of turned.
                        if (Vector3.Distance(intersectionPoint, bottomLeftBorder) < 15f ||
                            Vector3.Distance(intersectionPoint, topRightBorder) < 15f ||
                            Vector3.Distance(intersectionPoint, topLeftBorder) < 15f ||
                            Vector3.Distance(intersectionPoint, bottomRightBorder) < 15f)
                        {
                            lasers[index.First.Value].transform.Rotate(Vector3.forward, 180f);
                        }
                        else
                        {
                            // A 90 degree turn mirrors the heading only for diagonal headings.
                            // Example: moving up-right (0.7, 0.7) into the top wall matches
                            // neither test and turns -90 to (0.7, -0.7). Into the right wall, the
                            // same heading matches the first test and turns +90 to (-0.7, 0.7).
                            Vector3 dir = lasers[index.First.Value].transform.right;

                            if (headWillCollideWithUpDownBorder)
                            {
                                if ((dir.x <= 0 && dir.y > 0) || (dir.x > 0 && dir.y <= 0))
                                {
                                    lasers[index.First.Value].transform.Rotate(Vector3.forward, 90f);
                                }
                                else
                                {
                                    lasers[index.First.Value].transform.Rotate(Vector3.forward, -90f);
                                }
                            }
                            else
                            {
                                if ((dir.x > 0 && dir.y > 0) || (dir.x <= 0 && dir.y <= 0))
                                {
                                    lasers[index.First.Value].transform.Rotate(Vector3.forward, 90f);
                                }
                                else
                                {
                                    lasers[index.First.Value].transform.Rotate(Vector3.forward, -90f);
                                }
                            }
                        }

                        // Places the new segment's centre half a laserSize.x past the wall point
                        // along its new heading before its clip offset is reset.
                        Vector3 rightDir = lasers[index.First.Value].transform.right;
                        Vector3 auxVector = rightDir * laserSize.x / 2;
                        lasers[index.First.Value].transform.position = intersectionPoint + auxVector;

                        laserClippers[index.First.Value].rectBounds.x = -127f;
                        laserClippers[index.First.Value].rectBounds.y = 0;

                        updateFlareTransform(index.First.Value);
                        updateFlare(index.First.Value);

                        lasers[index.First.Value].GetComponent<SpriteMoveTexByOffsetScript>().isPaused = true;

                    } break;
                // Same setup as evBouncing, except that it keeps the earlier wall point in
                // auxIntersectionPoint and does not count toward maxBouncing.
                case EStates.evDoubleBouncing:
                    { 
                        index.AddFirst((index.First.Value + 1) % lasers.Length);

                        lasers[index.First.Next.Value].GetComponent<SpriteMoveTexByOffsetScript>().isPaused = true;

                        lasers[index.First.Value].SetActive(true);
                        flares[index.First.Value].SetActive(true);

                        lasers[index.First.Value].transform.position = lasers[index.First.Next.Value].transform.position;
                        lasers[index.First.Value].transform.rotation = lasers[index.First.Next.Value].transform.rotation;

                        auxIntersectionPoint = intersectionPoint;

                        intersectionPoint = findIntersectionPoint(index.First.Value);

                        if (Vector3.Distance(intersectionPoint, bottomLeftBorder) < 15f ||
                            Vector3.Distance(intersectionPoint, topRightBorder) < 15f ||
                            Vector3.Distance(intersectionPoint, topLeftBorder) < 15f ||
                            Vector3.Distance(intersectionPoint, bottomRightBorder) < 15f)
                        {
                            lasers[index.First.Value].transform.Rotate(Vector3.forward, 180f);
                        }
                        else
                        {
                            Vector3 dir = lasers[index.First.Value].transform.right;

                            if (headWillCollideWithUpDownBorder)
                            {
                                if ((dir.x <= 0 && dir.y > 0) || (dir.x > 0 && dir.y <= 0))
                                {
                                    lasers[index.First.Value].transform.Rotate(Vector3.forward, 90f);
                                }
                                else
                                {
                                    lasers[index.First.Value].transform.Rotate(Vector3.forward, -90f);
                                }
                            }
                            else
                            {
                                if ((dir.x > 0 && dir.y > 0) || (dir.x <= 0 && dir.y <= 0))
                                {
                                    lasers[index.First.Value].transform.Rotate(Vector3.forward, 90f);
                                }
                                else
                                {
                                    lasers[index.First.Value].transform.Rotate(Vector3.forward, -90f);
                                }
                            }
                        }

                        Vector3 rightDir = lasers[index.First.Value].transform.right;
                        Vector3 auxVector = rightDir * laserSize.x / 2;
                        lasers[index.First.Value].transform.position = intersectionPoint + auxVector;

                        laserClippers[index.First.Value].rectBounds.x = -127f;
                        laserClippers[index.First.Value].rectBounds.y = 0;

                        updateFlareTransform(index.First.Value);
                        updateFlare(index.First.Value);

                        lasers[index.First.Value].GetComponent<SpriteMoveTexByOffsetScript>().isPaused = true;
                    } break;
            }
        } 
    }

   
    /// <summary>
    /// Finds where the laser's line meets the top edge when heading up (right.y &gt;= 0), or the
    /// bottom edge otherwise, using x = x0 + (yEdge - y0) / tan(angle). Example: from (0, 0) at 45
    /// degrees with the top at y = 300, x is 300.
    /// </summary>
    Vector3 findVerticalIntersectionPoint(int index)
    {
        Vector3 intPoint;

        if (lasers[index].transform.right.y >= 0)
        {
            float vecX, vecY, vecZ;
            float tan1 = Mathf.Tan(lasers[index].transform.eulerAngles.z * Mathf.Deg2Rad);
            vecY = Camera.main.ViewportToWorldPoint(Vector3.up).y;
            // For a horizontal heading tan1 is 0, so x becomes infinite or NaN. The distance
            // comparison in findIntersectionPoint is then false and the side-wall point is chosen.
            vecX = (vecY - lasers[index].transform.position.y + tan1 * lasers[index].transform.position.x) / tan1;
            vecZ = lasers[index].transform.position.z;

            intPoint = new Vector3(vecX, vecY, vecZ);
        }
        else
        {
            float vecX, vecY, vecZ;
            float tan1 = Mathf.Tan(lasers[index].transform.eulerAngles.z * Mathf.Deg2Rad);
            vecY = Camera.main.ViewportToWorldPoint(Vector3.zero).y;
            vecX = (vecY - lasers[index].transform.position.y + tan1 * lasers[index].transform.position.x) / tan1;
            vecZ = lasers[index].transform.position.z;

            intPoint = new Vector3(vecX, vecY, vecZ);
        }


        return intPoint;
    }

    /// <summary>
    /// Finds where the laser's line meets the right edge when heading right (right.x &gt;= 0), or
    /// the left edge otherwise, using y = y0 + tan(angle) * (xEdge - x0). Example: from (0, 0) at
    /// 30 degrees with the right edge at x = 500, y is about 288.7.
    /// </summary>
    Vector3 findHorizontalIntersectionPoint(int index)
    {
        Vector3 intPoint;

        if (lasers[index].transform.right.x >= 0)
        {
            float vecX, vecY, vecZ;
            float tan1 = Mathf.Tan(lasers[index].transform.eulerAngles.z * Mathf.Deg2Rad);
            vecX = Camera.main.ViewportToWorldPoint(Vector3.right).x;
            vecY = tan1 * (vecX - lasers[index].transform.position.x) + lasers[index].transform.position.y;
            vecZ = lasers[index].transform.position.z;

            intPoint = new Vector3(vecX, vecY, vecZ);
        }
        else
        {
            float vecX, vecY, vecZ;
            float tan1 = Mathf.Tan(lasers[index].transform.eulerAngles.z * Mathf.Deg2Rad);
            vecX = Camera.main.ViewportToWorldPoint(Vector3.zero).x;
            vecY = tan1 * (vecX - lasers[index].transform.position.x) + lasers[index].transform.position.y;
            vecZ = lasers[index].transform.position.z;

            intPoint = new Vector3(vecX, vecY, vecZ);

        }


        return intPoint;
    }

    /// <summary>
    /// Both crossings lie ahead of the laser, so the nearer one is the wall reached first. Records
    /// which kind it was in headWillCollideWithUpDownBorder as a side effect.
    /// </summary>
    Vector3 findIntersectionPoint(int index)
    {
        Vector3 ph = findHorizontalIntersectionPoint(index);
        Vector3 pv = findVerticalIntersectionPoint(index);

        if (Vector3.Distance(lasers[index].transform.position, pv) < Vector3.Distance(lasers[index].transform.position, ph))
        {
            headWillCollideWithUpDownBorder = true;
            return pv;
        }
        else
        {
            headWillCollideWithUpDownBorder = false;
            return ph;
        }
    }

    /// <summary>
    /// Builds the view rectangle from the cached corners with width and height shrunk by 10. Points
    /// within 10 units of the right or top edge therefore also count as outside, while the left and
    /// bottom use the exact edges.
    /// </summary>
    bool isPointOutsideScreen(Vector3 point)
    {
        Rect screenView = new Rect(bottomLeftBorder.x, bottomLeftBorder.y, bottomRightBorder.x - bottomLeftBorder.x - 10, topLeftBorder.y - bottomLeftBorder.y - 10);
        Vector2 auxVector = new Vector2(point.x, point.y);

        return !screenView.Contains(auxVector);
    }

    /// <summary>
    /// Matches the collider's length and centre x to the clip rectangle, keeping the y and z sizes
    /// set in init.
    /// </summary>
    protected void updateBoxCollider(int index)
    {
        Vector3 size = lasers[index].GetComponent<BoxCollider>().size;
        Vector3 centerLaser = lasers[index].GetComponent<BoxCollider>().center;

        lasers[index].GetComponent<BoxCollider>().size = new Vector3(laserClippers[index].rectBounds.width, size.y, size.z);
        lasers[index].GetComponent<BoxCollider>().center = new Vector3(laserClippers[index].rectBounds.x, centerLaser.y, centerLaser.z);
    }

    protected void updateFlare(int index)
    {
        flaresClippers[index].rectBounds.width = laserClippers[index].rectBounds.width;
        flaresClippers[index].rectBounds.x = laserClippers[index].rectBounds.x;
        flaresClippers[index].rectBounds.y = laserClippers[index].rectBounds.y;
    }

    /// <summary>
    /// Places the flare on its laser with the same rotation, 10 units further toward negative z.
    /// </summary>
    protected void updateFlareTransform(int index)
    {
        flares[index].transform.position = lasers[index].transform.position;
        flares[index].transform.position -= new Vector3(0f, 0f, 10f);
        flares[index].transform.rotation = lasers[index].transform.rotation;
    }
}
