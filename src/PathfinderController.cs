/*
 * Turns a stream of pointer positions into a polyline that detours around obstacles. OnFirstPoint
 * starts a line and OnNextPoint extends it. Each extension is straight when SimplePath.IsSimple
 * accepts the segment, or otherwise uses Pathfinder2D's route nudged by NuzzleBorder. OnLastPoint
 * ends the line, and each of these raises an eOnDrawPoint event carrying the current walkability
 * flag. AddPoint merges points that keep the same direction, and the pfnOn callbacks notify other
 * code on start, redraw and stop.
 */
using UnityEngine;
using System;
using UnityEngine.Profiling;
using System.Collections.Generic;

public class PathfinderController : MonoBehaviour
{

    
    public bool testEnable;
    public bool testStatic;
    public bool showMap = true;
    
    

    public float lineWidth = 0.2f;
    public float lineStep = 0.3f;
    public float pathfinderStep = 0.2f;
    public int pathfindeMaxPoints = 4;
    public float accuracyDirection = 0.1f;

    /// <summary>
    /// Index of the next middle transform fed in static test mode.
    /// </summary>
    private int curMiddlePoint = 0;
    private bool firstPoint = false;

    public Transform from;
    public Transform[] middle;
    public Transform to;

    public GameObject pathPointPrefab;

    public Action pfnOnStart;
    public Action pfnOnStop;
    public Action pfnOnDraw;

    /// <summary>
    /// Replaced by OnFirstPoint; the other methods expect it to be non-null.
    /// </summary>
    public List<Vector2> linePoints;
    Vector2 lastPoint;
    Vector2 lastDirection;
    bool isWalkable;


    public static string eOnDrawPoint = "eOnPoint";

    /// <summary>
    /// In test mode, the first frame starts a line at from. In static mode each later frame adds
    /// the next middle transform, adding to after the last one, until all are used. Otherwise every
    /// frame extends toward to. Clearing testEnable re-arms the first-point step.
    /// </summary>
    void Update()
    {
        if (testEnable)
        {
            if (!firstPoint)
            {
                firstPoint = true;
                curMiddlePoint = 0;
                OnFirstPoint (from.position);
            }
            else if (testStatic) {
                if (curMiddlePoint < middle.Length)
                {
                    if (curMiddlePoint == middle.Length - 1) {
                        OnNextPoint (middle [curMiddlePoint].position);
                        OnNextPoint (to.position);
                    } else {
                        OnNextPoint (middle [curMiddlePoint].position);
                    }

                    curMiddlePoint++;
                }
            } else  {
                OnNextPoint (to.position);
            }
            if (showMap)
            {
                Pathfinder2D.DrawMap();
            }
        } else if (firstPoint)
        {
            firstPoint = false;
        }


    }

    /// <summary>
    /// Destroys every existing TestPoint object, then spawns pathPointPrefab at each line point.
    /// </summary>
    void DrawLinePoints()
	{
        TestPoint[] tp = FindObjectsOfType<TestPoint>();
		foreach(TestPoint t in tp)
		{
            DestroyImmediate(t.gameObject);
		}

		foreach(var point in linePoints)
		{
            Instantiate (pathPointPrefab, point, pathPointPrefab.transform.rotation);

		}
	}

	/// <summary>
	/// A start on a blocked spot leaves the line empty so OnNextPoint can seed it later; lastPoint
	/// is set either way.
	/// </summary>
	public void OnFirstPoint(Vector2 point)
	{
		linePoints = new List <Vector2>();
		if(SimplePath.isWalkablePosition(point, lineWidth)) {
			linePoints.Add(point);
			OnLineFirstpoint(point);
            isWalkable = true;
        } else
        {
            isWalkable = false;
        }

        EventManager.SetEvent(eOnDrawPoint, new DrawPointEvent(point, isWalkable, DrawPointEvent.DrawPointEventState.start));
        lastPoint = point;
	}

    /// <summary>
    /// pfnOnStop fires only when the line has points; the event is raised regardless.
    /// </summary>
    public void OnLastPoint(Vector2 point)
    {
        if (pfnOnStop != null)
        {
            if (linePoints.Count > 0)
            {
               
                pfnOnStop();
               

            }
        }

         EventManager.SetEvent(eOnDrawPoint, new DrawPointEvent(point, isWalkable, DrawPointEvent.DrawPointEventState.stop));

    }

    public void OnLineFirstpoint(Vector2 point)
	{
        

		if(testEnable && linePoints.Count > 0)
		{
			DrawLinePoints();
		}

		if(pfnOnStart != null)
		{
			pfnOnStart();
		}
	}

	public void OnLinePointsChange()
	{
        
		
		if(testEnable && linePoints.Count > 0)
		{
			DrawLinePoints();
		}

        if (pfnOnDraw != null)
        {
            pfnOnDraw();
        }
    }

    

    /// <summary>
    /// Skips a point within 0.1 of the last one. The second point sets lastDirection. After that, a
    /// point continuing in the same direction within accuracyDirection replaces the last point
    /// instead of being appended, so a straight run keeps only its far end.
    /// </summary>
    public void AddPoint(Vector2 point)
	{

		if(linePoints.Count > 0 && ListHelper.Last(linePoints).Equal(point, 0.1f))
		{
			return;
		}
		if(linePoints.Count == 1) {
        lastDirection = SimplePath.Dirrection (linePoints [0], point);
        linePoints.Add(point);
    } else {
        Vector2 newDirection = SimplePath.Dirrection (ListHelper.Last (linePoints), point);

        if (newDirection.Equal (lastDirection, accuracyDirection)) { 
            linePoints[linePoints.Count -1] = point;

        } else {
            linePoints.Add (point);
            
        }

        lastDirection = newDirection;

    }

    }


    

    /// <summary>
    /// Points within lineStep of the previous accepted point are ignored, though the event is still
    /// raised. An empty line is first seeded by SimplePath.GetFirstPoint between lastPoint and
    /// point.
    /// </summary>
    public void OnNextPoint(Vector2 point)
	{
		if(!lastPoint.Equal(point, lineStep))
		{
            //Если первая точка в линии не была задана, то есть линия ровна 0
			if (linePoints.Count == 0) {
				if (SimplePath.GetFirstPoint(linePoints, lastPoint, point, lineWidth)) {
					lastPoint = ListHelper.Last(linePoints);
					OnLineFirstpoint(lastPoint);
                    isWalkable = true;
                }
                else
                {
                    isWalkable = false;
                }
			}
			
			//Если после добавления первой точки линия всё ещё равна 0, то возможно смысла продолжать скрипт
			if(linePoints.Count != 0) {

				// A segment IsSimple accepts is appended directly.
				if(SimplePath.IsSimple(ListHelper.Last(linePoints), point, lineWidth))
				{
                    isWalkable = true;
                    AddPoint(point);
					OnLinePointsChange();
				} else {
                    // Reported as not walkable even if a detour is found, since the direct segment
                    // was rejected.
                    isWalkable = false;
					
					List<Vector2> aStarPath = Pathfinder2D.FindPath(ListHelper.Last(linePoints), point, pathfinderStep);
					if(aStarPath != null)
					{
                        // The detour starts from the line's last point, is nudged with a margin of
                        // lineWidth + 0.15 and is cut to pathfindeMaxPoints. A failed search adds
                        // nothing.
                        aStarPath = NuzzleBorder.Nuzzle(aStarPath, lineWidth + 0.15f, pathfindeMaxPoints);
                        foreach(var p in aStarPath)
						{
							AddPoint(p);
						}
						OnLinePointsChange();
					}
				}
			}
			
			// Advances even when nothing was added, so the next call measures lineStep from here.
			lastPoint = point;
		}


        EventManager.SetEvent(eOnDrawPoint, new DrawPointEvent(point, isWalkable, DrawPointEvent.DrawPointEventState.next));
    }

}
