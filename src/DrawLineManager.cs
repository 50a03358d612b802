/*
 * Turns pointer input into drawn physics lines and also rebuilds saved lines. While input is not
 * locked, Update reads InputSystem and forwards first, next and last points to
 * PathfinderController, but only above the menu. The controller calls back into cbOnStart,
 * cbOnDraw and cbOnStop, which create the line object, render the smoothed path and then give it a
 * polygon collider and mass. A parallel Bezier-based path (StartDraw, DrawUpdate, StopDraw) keeps
 * its own points list and checks each new point against walls with circle casts. While a line is
 * being drawn, tagged dynamic bodies are frozen, and they are restored when it is finished or
 * destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent (typeof (BoxCollider2D))]
public class DrawLineManager : Singleton<DrawLineManager> {
    /// <summary>
    /// Line input state driven by Update: empty means idle, draw means points go to the controller,
    /// and hold means the press began over the menu and waits to enter the drawable area.
    /// </summary>
    private enum LineStates{empty,toch,draw,hold};
    /// <summary>
    /// Names of the events raised through EventManager when a line starts and finishes; the finish
    /// event carries the line's points as a List of Vector3.
    /// </summary>
    public static string eOnStartDraw = "OnStartDraw";
    public static string eOnstopDraw = "OnStopDraw";

    public Transform menuPosition;

    public PathfinderController pController;
    
    /// <summary>
    /// Public copies of the latest wall-check distance and pointer-to-last-point distance,
    /// overwritten on every check.
    /// </summary>
    public float Hitdistance;
    public float Pointdistance;

    private LineStates lineState;
    public GameObject DrawLinePrefab;

    void Start(){
        // The controller's pfnOnStart, pfnOnDraw and pfnOnStop hooks are pointed at this object's
        // callbacks, so the controller drives the whole lifecycle of a drawn line.
        pController = GetComponent<PathfinderController>();
        pController.pfnOnStart = cbOnStart;
        pController.pfnOnStop = cbOnStop;
        pController.pfnOnDraw = cbOnDraw;
        inputSystem = this.GetComponent<InputSystem>();
        // set scene position
        this.transform.position = new Vector3 (0f, 0f, 0f);

        if (DrawLinePrefab == null) {
            Debug.LogError("DrawLinePrefab not set!");
        }
        
        // init 
        BoxCollider2D col = GetComponent<BoxCollider2D>();
        // The drawable area is read once from the required BoxCollider2D, and the collider is then
        // disabled so it does not block casts or catch input.
        bounds = col.bounds;
        col.enabled = false;
        // Seeds curPosition without the jump filter so later filtered updates have a starting
        // point to compare against.
        UpdateCurPosition(false);
        figureCount = 0;

        EventManager.Subscribe(SpaceControll.eOnSpaceControllStart, OnStartControll);
        EventManager.Subscribe(SpaceControll.eOnSpaceControllStop, OnStopControll);
        EventManager.Subscribe(PathfinderController.eOnDrawPoint, OnDrawPoint);
    }

    void OnDestroy(){
        EventManager.Unsubscribe(SpaceControll.eOnSpaceControllStart, OnStartControll);
        EventManager.Unsubscribe(SpaceControll.eOnSpaceControllStop, OnStopControll);
        EventManager.Unsubscribe(PathfinderController.eOnDrawPoint, OnDrawPoint);
    }

    void OnDrawPoint(object arg){
        
        // The argument is cast without a check, so anything other than a DrawPointEvent published
        // on eOnDrawPoint throws here.
        DrawPointEvent eventArg = (DrawPointEvent)arg;
        switch(eventArg.state){
        case DrawPointEvent.DrawPointEventState.start:
            // Start and next keep the extra camera's own z and move only its x and y onto the
            // drawn point; stop hides the camera.
            extCamera.transform.position = new Vector3(eventArg.position.x,eventArg.position.y, extCamera.transform.position.z);
            break;
        case DrawPointEvent.DrawPointEventState.stop:
            extCamera.SetActive(false);
            break;
        case DrawPointEvent.DrawPointEventState.next:
            extCamera.transform.position = new Vector3(eventArg.position.x,eventArg.position.y, extCamera.transform.position.z);
            break;
        }
    }

    void DelayStopControll(){
        // Runs 0.1 seconds after control stops, so input held at that moment is cleared before
        // drawing is unlocked.
        inputSystem.reset();
        lockInput = false;
    }

    void OnStopControll(object arg){
        this.Invoke("DelayStopControll",0.1f);
    }

    void OnStartControll(object arg){
        // Locking goes through the property setter, which also drops any draw or hold state that
        // was in progress.
        lockInput = true;
    }

    public bool lockInput{
        get{return _lockInput;}
        set{
            // Every assignment, locking or unlocking, resets the line state to empty, so a gesture
            // never carries across a lock.
            lineState = LineStates.empty;
            _lockInput = value;
        }
    }
    public bool inDraw{
        get{return lineState == LineStates.draw ;}
    }

    public bool underwaterMode = false;
    public bool spaceMode = false;
    public GameObject extCamera;
    public bool editHelpMode = false;
    private bool _lockInput = false;
    // dynamicObjects
    private List<DynamicObject> dynamicObjects;

    void FindDynamic(){
        // Scans every GameObject in the scene and keeps those that have both a DynamicTag and a
        // Rigidbody2D, recording each body's velocity at the time of the scan.
        GameObject[] objs = FindObjectsOfType<GameObject>();
        dynamicObjects = new List<DynamicObject>();
        foreach(GameObject go in objs){
            DynamicTag dt = go.GetComponent<DynamicTag>();
            Rigidbody2D rb = go.GetComponent<Rigidbody2D>();
            if(dt != null && rb != null){
                DynamicObject linkObj = new DynamicObject();
                linkObj.rb = rb;
                linkObj.velocity = rb.velocity;

                dynamicObjects.Add(linkObj);
            }
        }
    }

    /// <summary>
    /// Switches every recorded body between Kinematic and Dynamic, and does nothing if FindDynamic
    /// has not run yet.
    /// </summary>
    void DynamicIsKinematic(bool isKinematic){
        if(dynamicObjects != null){
            foreach(DynamicObject dynObj in dynamicObjects){
                if(isKinematic){
                    dynObj.rb.bodyType = RigidbodyType2D.Kinematic;
                }else{
                    dynObj.rb.bodyType = RigidbodyType2D.Dynamic;
                }
                // Only in spaceMode is the velocity saved before freezing restored on release; in
                // other modes bodies restart with the velocity they hold after being kinematic.
                if(!isKinematic && spaceMode){
                    dynObj.rb.velocity = dynObj.velocity;
                }
            }
        }
    }

    public bool DrawablePosition(Vector3 point){
        // Strictly above the menu anchor's y; a point exactly at that height counts as not
        // drawable.
        return point.y > menuPosition.position.y;
    }

    public Vector3 ClampByMenuPos(Vector3 point){
        
        // Only y is changed: for example, with the menu at y = -3, the point (2, -5) becomes (2,
        // -3), while (2, 1) is returned as it is.
        if(!DrawablePosition(point))
            point.y = menuPosition.position.y;
        
        return point;
    }
    Vector3 GetRawPosition(){
        Vector3 pos = Camera.main.ScreenToWorldPoint(inputSystem.touchPosition);
        // Offsets the converted screen point by the negative of the main camera's z, which shifts
        // the depth of the world point.
        return pos - new Vector3(0.0f, 0.0f, Camera.main.transform.position.z);
    }

    void SetLinePoints(List<Vector3> drawingPoints){
        // The vertex count is set before the positions so every index written below is in range,
        // and stale vertices from a longer earlier path are dropped.
        line.SetVertexCount(drawingPoints.Count);
        for(int i = 0; i < drawingPoints.Count; i++){
            line.SetPosition(i, drawingPoints[i]);
        }
    }

    void SetLinePoints(List<Vector2> drawingPoints){
        line.SetVertexCount(drawingPoints.Count);
        for(int i = 0; i < drawingPoints.Count; i++){
            line.SetPosition(i, drawingPoints[i]);
        }
    }

    public float width = 0.2f;
    public Color color = Color.white;
    public float step = 1.0f;
    public float bezierScale = 0.25f;
    public float colliderAccuracy = 0.2f;
    public float meshAccuracy = 0.2f;
    public bool checkDrawBounds = true;
    public float maxPositionDelta = 0.2f;

    /// <summary>
    /// Returns false when any existing outline point lies within colliderAccuracy (Euclidean) of
    /// the new one.
    /// </summary>
    bool CanAddColliderPoint(List<Vector2> cpoints, Vector2 point){
        foreach(Vector2 cpoint in cpoints){
            if(Vector2.Distance(cpoint, point) <= colliderAccuracy)
                return false;
        }
        return true;
    }

    List<Vector2> AddColliderPoint(List<Vector2> cpoints, Vector2 point){
        cpoints.Add (point);
        return cpoints;
    }

    List<Vector2> AddColliderPoints(List<Vector2> cpoints, Vector3 from, Vector3 to){
        // The cross product of the segment vector with forward gives its perpendicular in the XY
        // plane. For from (0,0) to (1,0) the result is (0,1), so with width 0.2 the points (0,0.1)
        // and (1,0.1) are added. A zero-length segment normalizes to the zero vector, so its
        // points lie on the line itself.
        Vector3 normal = from - to;
        
        Vector3 normVec3 = Vector3.Cross (normal, Vector3.forward);
        normVec3.Normalize ();

        Vector2 a = width * 0.5f * normVec3 + from;
        Vector2 r = width * 0.5f * normVec3 + to;

        cpoints = AddColliderPoint (cpoints, a);
        cpoints = AddColliderPoint (cpoints, r);
        return cpoints;
    }

    [SerializeField] public GameObject[] TestGizmo;

    void SetColliderPoints(List<Vector3> drawingPoints){

        List<Vector2> cpoints = new List<Vector2>();

        // The forward pass adds one side of the stroke. The backward pass swaps from and to, which
        // flips the perpendicular and adds the other side in reverse. Together they form a single
        // closed outline; for the segment (0,0)-(1,0) it is the rectangle
        // (0,0.1),(1,0.1),(1,-0.1),(0,-0.1). With fewer than two points the path is empty.
        for (int i = 1; i < drawingPoints.Count; i++)
            cpoints = AddColliderPoints (cpoints, drawingPoints[i-1], drawingPoints[i]);
        for (int i = drawingPoints.Count-1; i > 0; i--)
            cpoints = AddColliderPoints (cpoints, drawingPoints[i], drawingPoints[i-1]);
        
        lineCollider.SetPath (0, cpoints.ToArray ());
    }

    void SetColliderPoints(List<Vector2> drawingPoints){

        List<Vector2> cpoints = new List<Vector2>();

        for (int i = 1; i < drawingPoints.Count; i++)
            cpoints = AddColliderPoints (cpoints, drawingPoints[i-1], drawingPoints[i]);
        for (int i = drawingPoints.Count-1; i > 0; i--)
            cpoints = AddColliderPoints (cpoints, drawingPoints[i], drawingPoints[i-1]);
        
        lineCollider.SetPath (0, cpoints.ToArray ());
    }

    void RenderDrawLine(){
        BezierPath dynamicPath = new BezierPath ();
        // Interpolates the raw points with bezierScale as the curve factor and renders the sampled
        // curve; no collider is built while drawing is in progress.
        dynamicPath.Interpolate (points, bezierScale);
        List<Vector3> drawingPoints = dynamicPath.GetDrawingPoints (); 
        SetLinePoints (drawingPoints);
    }

    void OnEndRenderDrawLine(){
        BezierPath dynamicPath = new BezierPath ();
        dynamicPath.Interpolate (points, bezierScale);
        List<Vector3> drawingPoints = dynamicPath.GetDrawingPoints (); 
        SetLinePoints (drawingPoints);
        // The collider outline is built from the same interpolated curve that is rendered, so the
        // physics shape matches what is shown.
        SetColliderPoints (drawingPoints);
    }

    public int figureCount = 0;
    private List<Vector3> points;
    private Vector3 curPosition;
    private LineRenderer line;
    private PolygonCollider2D lineCollider;
    private Rigidbody2D body;
    private SpriteRenderer[] pointsLine;
    public GameObject goLine;
    private ExpoFiltr expoFltr;
    public Bounds bounds;
    private InputSystem inputSystem;
    
    Vector2 prevPosition{
        // Relies on points holding at least one entry, which StartDraw guarantees by seeding it
        // with the start position.
        get{return points[points.Count-1];}
    }

    Vector2 DrawDirrection(){
        return (curPosition - points[points.Count-1]).normalized;
    }

    float DrawDistance(){
        return Vector2.Distance (curPosition, points [points.Count - 1]);
    }

    bool CanAddPoint(Vector2 point){
        //check walls
        Collider2D[] walls = Physics2D.OverlapCircleAll(point, width*0.5f);
        foreach(Collider2D go in walls){
            
            if(go != null && go.gameObject != goLine && go.gameObject != pointsLine[0].gameObject && go.gameObject != pointsLine[1].gameObject){
                return false;
            }
        }
        
        return true;
    }

    bool CheckEqual (Vector2 p1, Vector2 p2, float accuracy){

        Vector2 delta = p1 - p2;
        // Compares per axis, so the test area is a square rather than a circle: (0,0) and
        // (0.15,0.1) count as equal at accuracy 0.2.
        if(Mathf.Abs(delta.x) <= accuracy && Mathf.Abs(delta.y) <= accuracy)
            return true;
        return false;
    }

    bool CheckRoundPoints(Vector2 point){
        foreach(Vector3 pt in points){
            // Rejects a point that falls within meshAccuracy of any earlier point, not just the
            // last one, so going back over the line adds nothing.
            if(CheckEqual(pt, point, meshAccuracy)){
                return true;
            }
        }
        return false;
    }

    void AddNewPoint(Vector2 point){
        // A point is added only if it is clear of walls, not close to an existing point, and
        // reachable from the previous point without hitting anything.
        if(CanAddPoint(point) && !CheckRoundPoints(point) && CheckForErrors(point)){
            points.Add (point);
            pointsLine[1].transform.position = point;
            RenderDrawLine ();
        }
    }

    /// <summary>
    /// With isY alone it returns a y coordinate, with isX alone an x coordinate, and otherwise a
    /// distance. When nothing is hit, the target's own value is returned.
    /// </summary>
    float HitValue (Vector2 from, Vector2 to, Vector2 direction, float distants, bool isY, bool isX){
        float res = 0.0f;
        if(isY && !isX){
            res = to.y;
        }else if(!isY && isX){
            res = to.x;
        }else{
            res = Vector2.Distance(from, to);
        }

        // Keeps the result a little more than half a width away from an obstacle. With width 0.2
        // the margin is 0.12, so moving up from y=0 to y=1 with a wall hit at y=0.8 gives 0.68.
        float margin = width/2f + width/10f;
        RaycastHit2D[] hits = Physics2D.CircleCastAll (from, width/4f, direction, distants + margin * Mathf.Sign(distants));

        foreach(RaycastHit2D hit in hits){
            GameObject go = hit.collider.gameObject;
            // Colliders tagged Water and the parts of the current line are skipped; only the first
            // remaining hit is used, because of the break below.
            if(!go.CompareTag("Water") && hit.collider != null && go != goLine && go != pointsLine[0].gameObject && go != pointsLine[1].gameObject){
                if(isY && !isX){
                    res = hit.point.y - margin * Mathf.Sign(distants);
                }else if(!isY && isX){
                    res = hit.point.x - margin * Mathf.Sign(distants);
                }else{
                    res = Vector2.Distance(from, hit.point) - margin * Mathf.Sign(distants);
                }
                break;
            }
        }
        return res;
    }

    bool FindCollider(out Vector2 hitPosition){
        bool result = false;
        
        Vector2 from = prevPosition;

        // Each axis is clipped separately against obstacles between the last point and the
        // pointer, so the point can still slide along a wall on the free axis.
        hitPosition = curPosition;
        Vector2 to = hitPosition;
        Vector2 norm = to - from;
        Vector2 direction = norm.normalized;

        Vector2 direct = new Vector2 (0f, direction.y * Mathf.Sign(norm.y));
        hitPosition.y = HitValue (from, to, direct, norm.y, true, false);

        direct = new Vector2 (direction.x * Mathf.Sign(norm.x), 0f);
        hitPosition.x = HitValue (from, to, direct, norm.x, false, true);
        
        // Reports a hit when either clipped coordinate differs from the pointer position.
        if(hitPosition.x != to.x || hitPosition.y != to.y)
            result = true;

        return result;
    }

    bool CheckForErrors (Vector2 toPoint){
        Vector2 from = prevPosition;
        Vector2 to = toPoint;
        Vector2 norm = to - from;

        // Casts along the whole segment. When nothing is hit the result equals the segment length.
        // A hit pulls the result back by at least the margin, so the difference reaches 0.1 and
        // the point is rejected.
        Hitdistance = HitValue (from, to, norm, Vector2.Distance(from, to), true, true);

        float valid = Mathf.Abs(Hitdistance - Vector2.Distance(from, to));
        return (valid < 0.1f);
    }

    bool CheckForNewPoint(){
        bool result = false;
        Pointdistance = Vector2.Distance (curPosition, prevPosition);
        // Nothing happens until the pointer is at least step away from the last point; with step
        // 1.0, a move of 0.6 is ignored.
        if (Pointdistance >= step) {
            result = true;
            Vector2 hitPosition;
            if (FindCollider (out hitPosition)) {
                // The clipped position is added only if it is still a full step away. False is
                // returned either way, so the caller never also adds the unclipped pointer
                // position.
                if (Vector2.Distance (hitPosition, prevPosition) >= step) {
                    AddNewPoint (hitPosition);
                }
                return false;
            }
        }
        
        return result;
    }

    void DrawUpdate(){
        // Uses the jump filter, so a pointer that leaps too far in one frame leaves curPosition
        // unchanged and adds no point.
        UpdateCurPosition (true);
        
        if(CheckForNewPoint())
            AddNewPoint (curPosition);
    }
    
    void FreezeAllObjects(){
        FindDynamic();
        DynamicIsKinematic(true);
    }
    bool CanDraw(){
        UpdateCurPosition (false);

        // Drawing can begin only above the bottom of the bounds taken in Start, and only where a
        // zero-length circle cast of half the line width touches no collider.
        if(curPosition.y > bounds.min.y){
        
            //check walls
            RaycastHit2D[] walls = Physics2D.CircleCastAll(curPosition, width/2f, Vector3.down, 0f);
            if(walls.Length > 0){
                return false;
            }
            return true;
        }
        
        return false;
    }

    public void DestroyLastDraw(){
        // The prefab instance is destroyed only if one exists, but state, frozen bodies and the
        // extra camera are reset either way.
        if(goLine){
            Destroy(goLine);
        }
        
        lineState = LineStates.empty;
        DynamicIsKinematic(false);
        extCamera.SetActive(false);
    }

    

    public GameObject BuildLine(SaveGameObject sgo){
        // The line is spawned one unit toward the camera from this object's z, then moved to the
        // saved position at the end. Until its shape is built it stays a kinematic trigger.
        GameObject line = Instantiate (DrawLinePrefab, transform.position - new Vector3(0.0f, 0.0f, 1f), DrawLinePrefab.transform.rotation);
        PolygonCollider2D lineCollider = line.GetComponent<PolygonCollider2D> ();
        lineCollider.isTrigger = true;
        Rigidbody2D body = line.GetComponent<Rigidbody2D>();
        body.isKinematic = true;

        LineRenderer lr = line.GetComponent<LineRenderer> ();
        
        lr.SetColors (color, color);
        lr.SetWidth (width, width);
        
        SpriteRenderer[] pointsLine = line.GetComponentsInChildren<SpriteRenderer>();
        // Both end sprites start on the saved first point, so the saved data must hold at least
        // one point; the far sprite is moved to the curve's end only for multi-point lines.
        pointsLine[0].transform.position = new Vector3(sgo.points[0].x, sgo.points[0].y, 0f);
        pointsLine[0].transform.localScale = new Vector3(width, width, 1f);
        pointsLine[1].transform.position = pointsLine[0].transform.position;
        pointsLine[1].transform.localScale = new Vector3(width, width, 1f);

        BezierPath dynamicPath = new BezierPath ();
        dynamicPath.Interpolate (sgo.GetLinePoints(), bezierScale);
        List<Vector3> drawingPoints = dynamicPath.GetDrawingPoints (); 
        lr.SetVertexCount(drawingPoints.Count);
        for(int i = 0; i < drawingPoints.Count; i++){
            lr.SetPosition(i, drawingPoints[i]);
        }

        List<Vector2> cpoints = new List<Vector2>();
        
        for (int i = 1; i < drawingPoints.Count; i++)
            cpoints = AddColliderPoints (cpoints, drawingPoints[i-1], drawingPoints[i]);
        for (int i = drawingPoints.Count-1; i > 0; i--)
            cpoints = AddColliderPoints (cpoints, drawingPoints[i], drawingPoints[i-1]);
        
        lineCollider.SetPath (0, cpoints.ToArray ());
        lineCollider.isTrigger = false;

        // A single saved point becomes a dot that collides only through its start circle, with the
        // minimum mass of 0.01.
        if(sgo.points.Count <= 1){
            lineCollider.enabled = false;
            lr.enabled = false;
            pointsLine[1].gameObject.SetActive(false);
            body.mass = 0.01f;
            pointsLine[0].GetComponent<CircleCollider2D>().enabled = true;
        }else{
            // Mass grows by 0.002 per point and is capped at 0.2: 20 points give 0.05, and 95 or
            // more give 0.2.
            float mass = 0.01f + sgo.points.Count * 0.002f;
            if(mass > 0.2f) mass = 0.2f;
            body.mass = mass;
            pointsLine[1].transform.position = drawingPoints[drawingPoints.Count - 1];
            lineCollider.enabled = true;
            pointsLine[0].GetComponent<CircleCollider2D>().enabled = true;
            pointsLine[1].GetComponent<CircleCollider2D>().enabled = true;
        }

        body.isKinematic = false;

        line.transform.position = new Vector3(sgo.x, sgo.y, 0f);
        line.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, sgo.rotation));

        return line;
    }

    void StartDraw(){

        // Dynamic bodies are frozen before the start event and the new line object, so nothing
        // moves while the stroke is being built.
        FreezeAllObjects();
        EventManager.SetEvent(eOnStartDraw, null);

        goLine = Instantiate (DrawLinePrefab, transform.position - new Vector3(0.0f, 0.0f, 1f), DrawLinePrefab.transform.rotation);
        pointsLine = goLine.GetComponentsInChildren<SpriteRenderer>();
        line = goLine.GetComponent<LineRenderer> ();
        // In editHelpMode the line's sorting order is raised to 11.
        if(editHelpMode)
            line.sortingOrder = 11;
        lineCollider = goLine.GetComponent<PolygonCollider2D> ();
        lineCollider.isTrigger = true;
        body = goLine.GetComponent<Rigidbody2D>();
        body.isKinematic = true;
        line.SetColors (color, color);
        line.SetWidth (width, width);

        points = new List<Vector3>();
        // The first point is the current pointer position that CanDraw has just refreshed, and
        // both end sprites are placed on it, scaled to the line width.
        points.Add(curPosition);
        pointsLine[0].transform.position = curPosition;
        pointsLine[0].transform.localScale = new Vector3(width, width, 1f);
        pointsLine[1].transform.position = curPosition;
        pointsLine[1].transform.localScale = new Vector3(width, width, 1f);

    }

    void StopDraw(){
        OnEndRenderDrawLine();
        lineCollider.isTrigger = false;
        // A tap with no further points becomes a dot. In underwater and space modes its mass is
        // scaled to a tenth of the prefab's mass instead of being set to 0.01.
        if(points.Count <= 1){
            lineCollider.enabled = false;
            line.enabled = false;
            pointsLine[1].gameObject.SetActive(false);
            if (underwaterMode){
                body.mass *= 0.1f;
            }
            else if(spaceMode)
                body.mass *= 0.1f;
            else
                body.mass = 0.01f;
        }else{
            if (underwaterMode){
                // Underwater, a longer line gets lower gravity instead of more mass: for example,
                // 50 points reduce gravityScale by 0.05.
                body.gravityScale -= points.Count*0.001f;
            }
            else{
                float mass = 0.01f + points.Count * 0.002f;
                if(mass > 0.2f) mass = 0.2f;
                body.mass = mass;
            }
        }
        // In editHelpMode the line and the frozen bodies stay kinematic, so the scene does not
        // resume.
        if(!editHelpMode){
            DynamicIsKinematic(false);
            body.isKinematic = false;
        }
        figureCount++;
        EventManager.SetEvent(eOnstopDraw, points);

        extCamera.SetActive(false);
    }
    
    LineStates OnMouseDown(){
        
        if(CanDraw()) {         
            //if draw available
            StartDraw();
            // The return value tells the caller whether a line began (draw) or the press was taken
            // as a plain touch (toch).
            return LineStates.draw;
        }else{
            //if draw is not available - tabance screen
            return LineStates.toch;
        }
    }

    void UpdateCurPosition(bool checkDelta){
        Vector3 buff = GetRawPosition();
        Vector3 delta = buff - curPosition;
        // With checkDelta, a move of maxPositionDelta or more on either axis is discarded; at 0.2,
        // a jump of 0.25 in x keeps the old position. Without it, any position is accepted.
        if((Mathf.Abs(delta.x) < maxPositionDelta && Mathf.Abs(delta.y) < maxPositionDelta) || !checkDelta){
            curPosition = buff;
            // The extra camera follows every accepted position, keeping its own z.
            extCamera.transform.position = new Vector3(curPosition.x, curPosition.y, extCamera.transform.position.z);
        }
    }

    void Update(){
        if(!lockInput){
            // A press over the menu enters hold instead of starting a line; the line starts only
            // once the pointer moves above the menu.
            if(inputSystem.isDown){
                Vector3 pos = GetRawPosition();
                if(DrawablePosition(pos)){
                    lineState = LineStates.draw;
                    pController.OnFirstPoint(GetRawPosition());
                }else{
                    lineState = LineStates.hold;
                }
            }else if (lineState == LineStates.draw){
                if(inputSystem.isUp){
                    lineState = LineStates.empty;
                    // Release clears the state before OnLastPoint is called, which leads to
                    // cbOnStop through the controller's callback.
                    pController.OnLastPoint(GetRawPosition());
                }else{
                    pController.OnNextPoint(GetRawPosition());
                }
            }else if (lineState == LineStates.hold){
                Vector3 pos = GetRawPosition();
                if(DrawablePosition(pos)){
                    lineState = LineStates.draw;
                    pController.OnFirstPoint(GetRawPosition());
                }
            }
        }
        
    }

    void cbOnStart(){
        FreezeAllObjects();
        EventManager.SetEvent(eOnStartDraw, null);

        // Sets up the line object the same way as StartDraw, but leaves the prefab's colors and
        // places both end sprites on the controller's first point, which must already exist.
        goLine = Instantiate(DrawLinePrefab, transform.position - new Vector3 (0.0f, 0.0f, 1f), DrawLinePrefab.transform.rotation);
        pointsLine = goLine.GetComponentsInChildren<SpriteRenderer> ();
        line = goLine.GetComponent<LineRenderer> ();
        if (editHelpMode)
            line.sortingOrder = 11;
        lineCollider = goLine.GetComponent<PolygonCollider2D> ();
        lineCollider.isTrigger = true;
        body = goLine.GetComponent<Rigidbody2D> ();
        body.isKinematic = true;
        line.SetWidth (width, width);
        pointsLine [0].transform.position = pController.linePoints [0];
        pointsLine [0].transform.localScale = new Vector3 (width, width, 1f);
        pointsLine [1].transform.position = pController.linePoints [0];
        pointsLine [1].transform.localScale = new Vector3 (width, width, 1f);
    }

    void cbOnDraw(){
        
        // The far end sprite follows the latest raw point, while the line is drawn from the
        // smoothed copy of the points.
        pointsLine[1].transform.position = pController.linePoints.Last ();

        SetLinePoints (SmoothingLine.Smothing (pController.linePoints));

    }

    void cbOnStop(){

        // The end sprite is moved only when points exist; the smoothed line and its collider are
        // built from the controller's list either way.
        if(pController.linePoints != null && pController.linePoints.Count > 0)
            pointsLine[1].transform.position = pController.linePoints.Last ();
        List<Vector2> drawingPoints = SmoothingLine.Smothing(pController.linePoints);

        SetLinePoints (drawingPoints);
        SetColliderPoints (drawingPoints);

        lineCollider.isTrigger = false;

        // Both end circles get their colliders in every case; for a single point the far sprite is
        // deactivated just below.
        pointsLine[0].GetComponent<CircleCollider2D>().enabled = true;
        pointsLine[1].GetComponent<CircleCollider2D>().enabled = true;

        if(pController.linePoints.Count <= 1){
            lineCollider.enabled = false;
            line.enabled = false;
            pointsLine[1].gameObject.SetActive(false);
            pointsLine[0].GetComponent<CircleCollider2D>().enabled = true;
            if (underwaterMode){
                body.mass *= 0.1f;
            }
            else if(spaceMode)
                body.mass *= 0.1f;
            else
                body.mass = 0.01f;
        }else{
            // Collider and renderer are re-enabled explicitly, so the line counts as a solid shape
            // only when it has at least two points.
            lineCollider.enabled = true;
            line.enabled = true;
            if (underwaterMode){
                body.gravityScale -= pController.linePoints.Count*0.001f;
            }
            else{
                float mass = 0.01f + pController.linePoints.Count * 0.002f;
                if(mass > 0.2f) mass = 0.2f;
                body.mass = mass;
            }
        }
        if(!editHelpMode){
            DynamicIsKinematic(false);
            body.isKinematic = false;
        }
        figureCount++;

        // Listeners receive a Vector3 copy of the raw, unsmoothed controller points.
        EventManager.SetEvent(eOnstopDraw, ToListVector3(pController.linePoints));
    }

    List<Vector3> ToListVector3(List<Vector2> list){
        List<Vector3> listRes = new List<Vector3>();
        foreach(Vector2 v2 in list)
            listRes.Add(v2);
        return listRes;
    }

}

/// <summary>
/// Payload for the eOnDrawPoint event, which OnDrawPoint casts and reads. It carries the point's
/// position, a walkability flag and whether the point starts, continues or ends a stroke.
/// </summary>
public class DrawPointEvent{
    public Vector2 position;
    public bool isWalkable;

    public enum DrawPointEventState{
        start, stop, next
    }
    public DrawPointEventState state;

    public DrawPointEvent(Vector2 position, bool isWalkable, DrawPointEventState state){
        this.position = position;
        this.isWalkable = isWalkable;
        this.state = state;
    }
}
