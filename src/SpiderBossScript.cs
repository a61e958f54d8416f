/*
 * Runs a spider boss that walks a web of points, set in stretched rings around the origin, plus
 * eight points at and beyond the screen corners. createWebPath fills the inherited points array,
 * and initializeWeb or onEnemyInited index it in pointMap and build a weighted graph. Every route
 * is a list of point indices from Dijsktra, and its first entry becomes nextStep.
 * onEnemyFixedUpdate raises phases from the HP percentage and drives a state machine (intro,
 * pursue, leave, summon, crazy) whose states share one currentTime timer, reset at each change. A
 * pool of troop spiders is created once, then activated, routed and recalled through this class.
 */
using ex2D;
using ex2D.Detail;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using al;

public class SpiderBossScript : BaseSpiderScript
{
    public enum SpiderBossState
    {
        ON_INTRO,
        ON_INTRO_2,
        LEAVING_SCREEN,
        SENDING_TROOPS,
        PURSUING_HERO,
        WAITING,
        CRAZY
    }

    /// <summary>
    /// RINGS times POLYGON_SIZE web points come first in points; WEB_OFFSET is the radius step per
    /// ring and NOISE_FACTOR scales the vertical noise.
    /// </summary>
    public int RINGS;
    public int POLYGON_SIZE;
    public int WEB_OFFSET;
    public float NOISE_FACTOR;
    
    public GameObject lineRenderer;
    public GameObject webSprite;
    public GameObject webLineClipper;
    public GameObject webLine;
    public GameObject bossExplosionPrefab;

    public SpiderBossState state;
    /// <summary>
    /// Seconds spent in the current state, shared by all states and by the death slide, so each
    /// transition sets it back to zero.
    /// </summary>
    public float currentTime;
    public float timeForTroops;
    /// <summary>
    /// Set by summonTroops so the three-second summoning window summons only once; cleared by
    /// getOutTroops so the 50% phase can summon again.
    /// </summary>
    public bool hasSentTroops;
    /// <summary>
    /// Tells a pursuing boss to head off screen at its next completed step; set by HP thresholds
    /// and hero collisions, cleared when leaving begins.
    /// </summary>
    public bool willForceLeave;

    /// <summary>
    /// Phase flags from HP: level1 below 75%, level2 below 50%, and entering level2 clears level1.
    /// </summary>
    public bool level1;
    public bool level2;
    public bool level3;

    public GameObject lifebarPrefab;

    public bool isExploding;
    
    /// <summary>
    /// Maps each point's Vector2 to its index in points, so positions returned by getClosestPoint
    /// can become graph vertices; lookups expect that exact point to exist.
    /// </summary>
    private Hashtable pointMap;
    private Graph graph;
    private Dijsktra dijkstra;

    private LifeBarScript lifeBar;

    public GameObject spiderTroopsPrefab;

    private bool _finishedPresentation;

    public bool recreateWeb;

    public bool isOnPresentation
    {
        get { return !_finishedPresentation; }
    }

    /// <summary>
    /// Pool sized in the inspector; summonTroops(4) and getOutTroops index the first four entries,
    /// so it needs at least four.
    /// </summary>
    public GameObject[] spiderTroops;

    /// <summary>
    /// Set by startBattleNow; when true before onEnemyInited runs, the intro is skipped.
    /// </summary>
    private bool startNow;

    /// <summary>
    /// Must run before initializeWeb or onEnemyInited, since both read points.
    /// </summary>
    public void initializeWebPath()
    {
        createWebPath(RINGS, POLYGON_SIZE, WEB_OFFSET, Vector3.zero);
    }

    /// <summary>
    /// Rebuilds path, pointMap and the graph from the current points; pointMap must be filled
    /// before createGraph, which looks up corner neighbours in it. Hashtable.Add throws if two
    /// points are equal.
    /// </summary>
    public void initializeWeb()
    {
        path = new ArrayList(points.Length);
        pointMap = new Hashtable(points.Length);
        for(int i = 0; i < points.Length; i++)
        {
            pointMap.Add(points[i], i);
        }

        createGraph();
    }

    protected override void onEnemyInited()
    {
        path = new ArrayList(points.Length);
        pointMap = new Hashtable(points.Length);
        for (int i = 0; i < points.Length; i++)
        {
            pointMap.Add(points[i], i);
        }

        createGraph();

        // Each troop shares this boss's points array and stays inactive until summonTroops.
        for (var i = 0; i < spiderTroops.Length; i++)
        {
            var obj = Instantiate(spiderTroopsPrefab) as GameObject;
            SpiderTroopScript it = obj.GetComponent<SpiderTroopScript>();

            it.gameObject.SetActive(false);
            it.points = points;
            it.bossSpider = this;

            spiderTroops[i] = it.gameObject;
        }

        level1 = false;
        level2 = false;

        var lifebar = Instantiate(lifebarPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        lifeBar = lifebar.GetComponent<LifeBarScript>();
        lifeBar.entityOwner = this;
        lifeBar.gameObject.SetActive(false);

        // Skipping the intro: head straight for corner 1's exit, hide the web line, finish the web
        // sprite at once and show a full HP bar.
        if (startNow)
        {
            setLeaveScreen(1);
            playAnimation("SpiderBossAnim");
            webLine.SetActive(false);
            webSprite.GetComponent<WebClipperScript>().finishNow();
            
            lifeBar.gameObject.SetActive(true);
            lifeBar.fillHPBarNow(hp);

        }

        ActiveEnemiesScript.instance.addActiveEnemy(this);
    }

    public void beginPresentation()
    {
        _finishedPresentation = false;
        setToStartPosition();
    }
    
    protected override void onEnemyFixedUpdate(float deltaTime)
    {
        // Lets a caller that replaced points have the map and graph rebuilt on the next fixed
        // step.
        if (recreateWeb)
        {
            initializeWeb();
            recreateWeb = false;
        }

        // The !level2 check keeps this phase from coming back once the 50% phase has started. If
        // HP drops from 80% to 40% in one step, this block and the next both run and level2 wins.
        if (percentHp <= 75 && !level1 && !level2)
        {
            level1 = true;
            entityState = EntityState.INVULNERABLE;
            willForceLeave = true;
        }

        // Recalls any troops still out, so the 50% phase can send four fresh ones after the next
        // exit.
        if (percentHp <= 50 && !level2)
        {
            StartCoroutine(getOutTroops());

            level2 = true;
            level1 = false;
            entityState = EntityState.INVULNERABLE;
            willForceLeave = true;
        }

        // Enters CRAZY once; clearing path makes crazy() pick a random route on its first call.
        if (percentHp < 25 && state != SpiderBossState.CRAZY)
        {
            speed += 100;
            state = SpiderBossState.CRAZY;
            path.Clear();
        }



        switch (state)
        {
            #region intro
            // Intro timeline from currentTime: after 5 s the boss slides to the origin at 900
            // units per second, after 7 s the web and HP bar fill in, and at 9 s the fight starts.
            case SpiderBossState.ON_INTRO:
                currentTime += Time.deltaTime;
                
                if (currentTime > 5)
                {

                    
                    Vector2 tempPos = Vector2.MoveTowards(transform.position, Vector2.zero, Time.deltaTime * 900);
                    transform.position = tempPos;
                    if (webLineClipper != null)
                    {
                        var clipper = webLineClipper.GetComponent<SpriteClipperScript>();
                        // The web line's clip height follows the boss's height in the clipper's
                        // local space, so the strand appears to be drawn down behind it; negative
                        // heights are ignored.
                        float y = clipper.transform.InverseTransformPoint(tempPos).y;
                        if(y > 0)
                        {
                            clipper.rectBounds.size = new Vector2(clipper.rectBounds.size.x, y);
                        }

                        if (!webLine.gameObject.activeInHierarchy)
                        {
                            webLine.gameObject.SetActive(true);
                        }
                    }
                    
                    lifeBar.gameObject.SetActive(true);
                }

                if (currentTime > 7)
                {
                    if (webSprite != null && !webSprite.activeInHierarchy)
                    {
                        webSprite.SetActive(true);
                    }

                    lifeBar.fillHPBar(hp);

                    if (webLine != null)
                    {
                        float alpha = webLine.GetComponent<SpriteRenderer>().color.a;
                        // Subtracts deltaTime from alpha each frame, so the line fades out in
                        // about one second.
                        webLine.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, alpha-Time.deltaTime);
                    }
                }

                if (currentTime > 9)
                {
                    playAnimation("SpiderBossAnim");
                    // Exits by corner 1, the point beyond the top-right screen corner.
                    setLeaveScreen(1);
                    currentTime = 0;

                    _finishedPresentation = true;
                }
                break;
            #endregion
            
            #region pursuing_hero
            case SpiderBossState.PURSUING_HERO:
                
                // pursue runs every frame; ran is true on frames where move() reports true and the
                // route to the hero was recomputed.
                bool ran = pursue();
                // Pursuit lasts 8 s of on-screen time, restarting the sound whenever it stops;
                // after that, or when a leave is forced, the boss leaves on the next frame where
                // pursue returns true.
                if (currentTime < 8 && !willForceLeave)
                {

                    if (!isOutOfScreen())
                    {
                        if (!GetComponent<AudioSource>().isPlaying)
                        {
                            GetComponent<AudioSource>().Play();
                        }
                        currentTime += Time.deltaTime;
                    }
                    
                }
                else if (ran)
                {
                    setLeaveScreen();
                    currentTime = 0;
                }
                break;
            #endregion

            #region leaving_screen
            case SpiderBossState.LEAVING_SCREEN:
                willForceLeave = false;
                
                // Walks toward nextStep until off screen, then counts one second there before
                // reappearing.
                if (currentTime < 1)
                {
                    if (!GetComponent<AudioSource>().isPlaying)
                    {
                        GetComponent<AudioSource>().Play();
                    }
                    leavingScreen();
                    if (isOutOfScreen())
                    {
                        GetComponent<AudioSource>().Stop();

                        // Invulnerability from an HP phase ends once the boss is off screen.
                        if (entityState == EntityState.INVULNERABLE)
                        {
                            entityState = EntityState.NONE;
                        }
                        currentTime += Time.deltaTime;
                    }
                }
                else
                {
                    currentTime = 0;

                    // A phase whose troops have not been sent yet leads to SENDING_TROOPS;
                    // otherwise pursuit resumes from a random corner.
                    if (level1 && !hasSentTroops)
                    {
                        goToRandomCorner(SpiderBossState.SENDING_TROOPS);
                    }
                    else if (level2 && !hasSentTroops)
                    {
                        goToRandomCorner(SpiderBossState.SENDING_TROOPS);
                    }
                    else
                    {
                        goToRandomCorner(SpiderBossState.PURSUING_HERO);
                    }
                }
                break;
            #endregion

            #region sending troops
            case SpiderBossState.SENDING_TROOPS:
                willForceLeave = false;
                // For three seconds the boss stays put; summonTroops sets hasSentTroops, so only
                // the first frame summons: two troops in the 75% phase, four in the 50% phase.
                if (currentTime < 3)
                {
                    if (level1 && !hasSentTroops)
                    {
                        summonTroops(2);

                    }
                    else if(level2 && !hasSentTroops)
                    {
                        summonTroops(4);
                    }
                    currentTime += Time.deltaTime;
                }else
                {
                    currentTime = 0;
                    state = SpiderBossState.PURSUING_HERO;
                }
                break;
            #endregion

            #region feeling crazy
            case SpiderBossState.CRAZY:
                crazy();

                break;
            #endregion

        }
        
    }
    
    /// <summary>
    /// Places the boss just above the top edge (viewport y is 1 plus viewportBounds.y) at the
    /// horizontal center, facing the screen center.
    /// </summary>
    void setToStartPosition()
    {
        Vector2 where = Camera.main.ViewportToWorldPoint(new Vector2(0.5f, 1+viewportBounds.y));
        transform.position = where;
        lookAt(Camera.main.ViewportToWorldPoint(Vector2.one/2));
        if (webLineClipper != null)
        {
        }
    }

    public override void onCollisionWithHero()
    {
        // Hero collisions force a leave unless the hero is respawning or the boss is in CRAZY.
        if (HeroScript.player.entityState != EntityState.RESPAWN && state != SpiderBossState.CRAZY)
        {
            willForceLeave = true;
        }
    }

    /// <summary>
    /// Returns move()'s result; on true it starts searchHero, which replaces path and nextStep with
    /// a route toward the hero's nearest point.
    /// </summary>
    public bool pursue()
    {
        lookAt(HeroScript.player.transform.position);
        if (move())
        {
            StartCoroutine(searchHero());
            return true;
        }
        return false;
    }

    /// <summary>
    /// Picks the nearest of the four offscreen points (the last four in points) and routes there
    /// from the boss's nearest web point; path[0] expects Dijsktra to return at least one index.
    /// </summary>
    public void setLeaveScreen()
    {
        state = SpiderBossState.LEAVING_SCREEN;
    
        float shortest = float.MaxValue;
        Vector2 closest = Vector2.zero;
        
        for(int i = 0; i < 4; i++)
        {
            var point = points[points.Length - 4 + i];
            var distance = Vector2.Distance(point, transform.position);

            if(shortest > distance)
            {
                closest = point;
                shortest = distance;
            }
        }

        var finalpos = getClosestPoint(transform.position);
        var boss = (int)pointMap[closest];
        var pos = (int)pointMap[finalpos];

        path.Clear();
        path = dijkstra.perform(pos, boss);

        nextStep = points[(int)path[0]];

        willForceLeave = false;
    }

    /// <summary>
    /// Routes to the offscreen point at points.Length - 4 + corner; following createWebPath's
    /// order, corner 0 is beyond bottom-left, 1 top-right, 2 bottom-right and 3 top-left.
    /// </summary>
    public void setLeaveScreen(int corner)
    {
        state = SpiderBossState.LEAVING_SCREEN;

        var finalpos = getClosestPoint(transform.position);
        var boss = (int)pointMap[finalpos];
        var endPos = points.Length - 4 + corner;

        path.Clear();
        path = dijkstra.perform(boss, endPos);

        nextStep = points[(int)path[0]];

        willForceLeave = false;
    }
    /// <summary>
    /// Same nearest-exit search for another spider, but it returns the route from the static
    /// Dijsktra.perform and leaves this boss's path and state untouched.
    /// </summary>
    public ArrayList setLeaveScreen(BaseSpiderScript spiderObj)
    {
        float shortest = float.MaxValue;
        Vector2 closest = Vector2.zero;

        for (int i = 0; i < 4; i++)
        {
            var point = points[points.Length - 4 + i];
            var distance = Vector2.Distance(point, spiderObj.transform.position);

            if (shortest > distance)
            {
                closest = point;
                shortest = distance;
            }
        }

        var finalpos = getClosestPoint(spiderObj.transform.position);
        var target = (int)pointMap[closest];
        var spider = (int)pointMap[finalpos];
        
        return Dijsktra.perform(graph, spider, target);
    }

    /// <summary>
    /// With no route left, a random route is computed; otherwise the boss keeps stepping toward
    /// nextStep.
    /// </summary>
    public void crazy()
    {
        if(path.Count == 0)
        {
            StartCoroutine(randomDirection());
        }
        else
        {
            lookAt(nextStep);

            move();
        }
    }

    public void leavingScreen()
    {
        lookAt(nextStep);

        move();
    }

    /// <summary>
    /// Teleports to a random offscreen point and sets nextStep to it, so the next state starts from
    /// there; Random.value 0.6 gives corner 2, beyond bottom-right.
    /// </summary>
    public void goToRandomCorner(SpiderBossState nextState)
    {
        int corner = Mathf.FloorToInt(4 * Random.value);

        transform.position = points[points.Length - 4 + corner];
        nextStep = points[points.Length - 4 + corner];

        state = nextState;
    }

    /// <summary>
    /// Activates the first numOfSpiders pooled troops and spawns troop i at offscreen point i, so
    /// at most four can be summoned.
    /// </summary>
    public void summonTroops(int numOfSpiders)
    {
        hasSentTroops = true;    
        for (var i = 0; i < numOfSpiders; i++)
        {
            var obj = spiderTroops[i];
            obj.SetActive(true);
            SpiderTroopScript it = obj.GetComponent<SpiderTroopScript>();

            var position = points[points.Length - 4 + i];
            var spawn = (int)pointMap[position];
           
            it.transform.position = points[spawn];

            // Each troop starts on a random route, and nextStep takes its first index.
            it.path = randomDirection(it);
            it.nextStep = points[(int)it.path[0]];

            it.reset();
            it.isLeaving = false;

            ActiveEnemiesScript.instance.addActiveEnemy(it);
        }
    }

    /// <summary>
    /// Runs as a coroutine and handles one troop per frame; each troop gets isLeaving and a route
    /// to its nearest exit.
    /// </summary>
    IEnumerator getOutTroops()
    {
        hasSentTroops = false;
        for (int i = 0; i < 4; i++)
        {
            var spider = spiderTroops[i];
            SpiderTroopScript trooper = spider.GetComponent<SpiderTroopScript>();
            trooper.isLeaving = true;
            trooper.path = setLeaveScreen(trooper);
            if (trooper.path != null && trooper.path.Count > 0)
            {
                trooper.nextStep = points[(int)trooper.path[0]];
            }
            yield return null;
        }
    }
    
    /// <summary>
    /// Each web point gets an edge to the previous point in its ring (the ring's first point wraps
    /// to its last) and to the same angle one ring inward; the eight screen and offscreen points
    /// then connect to their nearest web point. For example, with POLYGON_SIZE 8, point 10 (ring 1,
    /// j 2) gets edges to 9 and 2.
    /// </summary>
    void createGraph()
    {
        graph = new Graph(points.Length);
        for (int i = 0; i < RINGS; i++)
        {
            for (int j = 0; j < POLYGON_SIZE; j++)
            {
                int point = POLYGON_SIZE * i + j;
                if (j == 0)
                {
                    graph.addEdge(point, POLYGON_SIZE * i + POLYGON_SIZE - 1, 1);
                }
                else
                {
                    graph.addEdge(point, POLYGON_SIZE * i + j - 1, 1);
                }
                if (i == 0)
                {
                    continue;
                }
                else
                {
                    graph.addEdge(point, POLYGON_SIZE * (i - 1) + j, 1);
                }
            }

        }

        // The nearest web point is found by checking every one of the first points.Length - 8
        // entries; on a tie the earlier point is kept.
        for (int i = 0; i < 8; i++)
        {
            Vector2 closest = points[0];
            float shortest = float.MaxValue;
            Vector2 point = points[i + points.Length - 8];

            for (int j = 0; j < points.Length - 8; j++)
            {
                float dist = Vector2.Distance(point, points[j]);
                if (dist < shortest)
                {
                    closest = points[j];
                    shortest = dist;
                }
            }
            graph.addEdge(points.Length + i - 8, (int)pointMap[closest], 1);
        }

        dijkstra = new Dijsktra(graph);

    }

    /// <summary>
    /// Route from a spider's nearest point to a random target index. The target is
    /// floor(Random.value * points.Length - 4), raised to 0 if negative; for example, 40 points and
    /// a value of 0.5 give 16.
    /// </summary>
    public ArrayList randomDirection(BaseSpiderScript spiderObj)
    {
        Vector2 spiderClosestPoint = getClosestPoint(spiderObj.transform.position);
        int bossPos = (int)pointMap[spiderClosestPoint];
        int randomTarget = Mathf.FloorToInt(Random.value * points.Length - 4);
        randomTarget = (randomTarget > 0) ? randomTarget : 0;
        return Dijsktra.perform(graph, bossPos, randomTarget);
    }

    /// <summary>
    /// Route for another spider toward the hero's nearest point, leaving this boss's path
    /// untouched.
    /// </summary>
    public ArrayList searchHero(BaseSpiderScript spiderObj)
    {
        Vector2 heroClosestPoint = getClosestPoint(HeroScript.player.transform.position);
        Vector2 spiderClosestPoint = getClosestPoint(spiderObj.transform.position);
        int heroPos = (int)pointMap[heroClosestPoint];
        int bossPos = (int)pointMap[spiderClosestPoint];
        return Dijsktra.perform(graph, bossPos, heroPos);

    }

    /// <summary>
    /// Coroutine form of the random route for the boss itself; it stores the route in path and
    /// nextStep.
    /// </summary>
    public IEnumerator randomDirection()
    {
        Vector2 spiderClosestPoint = getClosestPoint(this.transform.position);
        int bossPos = (int)pointMap[spiderClosestPoint];
        int randomTarget = Mathf.FloorToInt(Random.value * points.Length - 4);
        randomTarget = (randomTarget > 0) ? randomTarget : 0;
        path = dijkstra.perform(bossPos, randomTarget);
        if (path.Count > 0)
        {
            nextStep = points[(int)path[0]];
            yield return new WaitForSeconds(0.1f);
        }
    }

    public IEnumerator searchHero()
    {
        Vector2 heroClosestPoint = getClosestPoint(HeroScript.player.transform.position);
        Vector2 spiderClosestPoint = getClosestPoint(this.transform.position);
        int heroPos = (int)pointMap[heroClosestPoint];
        int bossPos = (int)pointMap[spiderClosestPoint];
        // The computed path replaces the path field, so nextStep follows the route to the hero.
        path = dijkstra.perform(bossPos, heroPos);
        if (path.Count > 0)
        {
            nextStep = points[(int)path[0]];
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Point layout: vertex i of ring r (counting from 1) goes to index (r-1)*polygonSize + i,
    /// matching createGraph's POLYGON_SIZE*i + j; then come four screen corners, then four points
    /// outside them.
    /// </summary>
    void createWebPath(int rings, int polygonSize, int offset, Vector3 origin)
    {
        int pointSize = rings * polygonSize;
        points = new Vector2[pointSize + 4 + 4];
        int index = 0;

        Vector2 start = new Vector2(origin.x, origin.y);
        
        for (var ring = 1; ring < rings + 1; ring++)
        {
            //The angle between each positions
            var angleS = 2 * Mathf.PI / polygonSize;
            //for each vertex in polygon, calculate its position

            for (var i = 0; i < polygonSize; i++)
            {
                //Angle used to find position in coordinates
                var angle = angleS * i;
                
                float cosX = Mathf.Cos(angle);
                float sinY = Mathf.Sin(angle);

                //Generate noise offset
                float offsetX = Algorithm.noise2D(ring, i, 11);
                float offsetY = Algorithm.noise2D(i, ring, 13);
                
                var xSize = 2.0f; //Used to stretch the "circle" in the X axis
                var ySize = 1.1f; //Used to stretch the "circle" in the Y axis

                //Stores our positions
                var x = (cosX * offset * ring + offset * offsetX * 0) * xSize;
                // Worked example: offset 100, ring 2, i 0 gives x = 100*2*2 = 400 and y =
                // 100*offsetY*NOISE_FACTOR*1.1, since sin 0 is 0.
                var y = (sinY * offset * ring + offset * offsetY * NOISE_FACTOR) * ySize;

                points[index] = start + new Vector2(x, y);
                index++;
            }
        }
        
        // Viewport (1,1) and (0,0) give the top-right and bottom-left world corners.
        Vector2 top = Camera.main.ViewportToWorldPoint(Vector3.one);
        Vector2 bottom = Camera.main.ViewportToWorldPoint(Vector3.zero);
        
        points[index] = new Vector2(bottom.x, bottom.y);
        index++;
        
        points[index] = new Vector2(top.x, top.y);
        index++;
        
        points[index] = new Vector2(top.x, bottom.y);
        index++;
        
        points[index] = new Vector2(bottom.x, top.y);
        index++;
        
        // The last four points lie outside the screen by 1.1 widths horizontally and one height
        // vertically, using this spider's own width and height; they serve as exits and spawn
        // points.
        points[index] = new Vector2(bottom.x - (width*1.1f), bottom.y- height);
        index++;
        points[index] = new Vector2(top.x + (width * 1.1f), top.y + height);
        index++;
        points[index] = new Vector2(top.x + (width * 1.1f), bottom.y - height);
        index++;
        points[index] = new Vector2(bottom.x - (width * 1.1f), top.y + height * 1);
        index++;
    }

    /// <summary>
    /// Draws the same edges as createGraph with LineRenderer objects at z 50: one line per angle
    /// across all rings, one closed line per ring, and one segment from each of the last eight
    /// points to its nearest web point.
    /// </summary>
    public void drawWeb()
    {

        for (var poly = 0; poly < POLYGON_SIZE; poly++)
        {
            //Helper object to do the line rendering
            GameObject obj = Instantiate(lineRenderer, Vector3.zero, Quaternion.identity) as GameObject;
            LineRenderer line = obj.GetComponent<LineRenderer>();
            line.SetVertexCount(RINGS);

            for (var i = 0; i < RINGS; i++)
            {
                Vector2 pos = points[POLYGON_SIZE * i + poly];
                line.SetPosition(i, new Vector3(pos.x, pos.y, 50));
            }
        }

        for (var ring = 0; ring < RINGS; ring++)
        {
            GameObject obj = Instantiate(lineRenderer) as GameObject;
            LineRenderer line = obj.GetComponent<LineRenderer>();
            line.SetVertexCount(POLYGON_SIZE + 1);

            for (var i = 0; i < POLYGON_SIZE; i++)
            {
                Vector2 pos = points[POLYGON_SIZE * ring + i];
                line.SetPosition(i, new Vector3(pos.x, pos.y, 50));
            }

            //Used to close the polygon
            Vector2 pos1 = points[POLYGON_SIZE * ring];
            line.SetPosition(POLYGON_SIZE, new Vector3(pos1.x, pos1.y, 50));
        }

        for(int i = 0; i < 8; i++)
        {
            GameObject obj = Instantiate(lineRenderer) as GameObject;
            LineRenderer line = obj.GetComponent<LineRenderer>();
            line.SetVertexCount(2);

            Vector2 pointInRect = points[(points.Length - 8) + i];
            Vector2 closest = points[0];
            float shortest = float.MaxValue;

            for (var j = 0; j < points.Length - 8; j++)
            {
                float dist = Vector2.Distance(pointInRect, points[j]);
                if (dist < shortest)
                {
                    closest = points[j];
                    shortest = dist;
                }
            }
            line.SetPosition(0, new Vector3(closest.x, closest.y, 50));
            line.SetPosition(1, new Vector3(pointInRect.x, pointInRect.y, 50));


        }

    }
    

    /// <summary>
    /// Spawns the boss explosion linked to this object and sets currentTime to zero for
    /// onCustomDead.
    /// </summary>
    protected override void onDefeated()
    {
        base.onDefeated();

        GameObject bossExp = Instantiate(bossExplosionPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        BossExplosionScript scr = bossExp.GetComponent<BossExplosionScript>();
        scr.entity = this.gameObject;
        currentTime = 0;
    }
    
    /// <summary>
    /// Waits 5 seconds, then slides down at 100 units per second and returns true once off screen.
    /// </summary>
    protected override bool onCustomDead(float deltaTime)
    {
        if (currentTime > 5)
        {
            this.transform.position += Vector3.down * deltaTime * 100;
            return isOutOfScreen();
        }
        else
        {
            currentTime += deltaTime;
            return false;
        }
    }
	
    /// <summary>
    /// Only takes effect when called before onEnemyInited reads startNow.
    /// </summary>
    public void startBattleNow()
    {
       
        this.startNow = true;
    }

    /// <summary>
    /// Red lines repeat createGraph's ring and spoke edges, with index checks so a short array
    /// still draws; yellow spheres of radius 10 mark every point.
    /// </summary>
    public void OnDrawGizmos()
    {
        
        Gizmos.color = Color.red;
        
        for (var i = 0; i < RINGS; i++)
        {
            for (var j = 0; j < POLYGON_SIZE; j++)
            {
                if (j == 0)
                {
                    int first = POLYGON_SIZE * i + j,
                        last = POLYGON_SIZE * i + POLYGON_SIZE - 1;
                    if(first < points.Length && last < points.Length && first >= 0 && last >= 0)
                        Gizmos.DrawLine(points[first], points[last]);
                }
                else
                {
                    int a = POLYGON_SIZE * i + j,
                        b = POLYGON_SIZE * i + j - 1;
                    if(a < points.Length && b < points.Length && a >= 0 && b >= 0)
                        Gizmos.DrawLine(points[POLYGON_SIZE * i + j], points[POLYGON_SIZE * i + j - 1]);
                }
                if (i == 0)
                {
                    continue;
                }
                else
                {
                    int a = POLYGON_SIZE * i + j,
                        b = POLYGON_SIZE * (i-1) + j;
                    if(a < points.Length && b < points.Length && a >= 0 && b >= 0)
                        Gizmos.DrawLine(points[POLYGON_SIZE * i + j], points[POLYGON_SIZE * (i-1) + j]);
                }
            }
            
            
        }

        Gizmos.color = Color.yellow;
        for (var i = 0; i < points.Length; i++)
        {
            Gizmos.DrawSphere(points[i], 10);
        }
    }
}
