using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Cubic Bezier curve through a list of points. Each point gets two control points along the
/// tangent from its previous to its next neighbour, scaled by scale.
/// </summary>
public class BezierPath {

    private const int segmentPoints = 10;
    private List<Vector3> controlPoints = new List<Vector3>();

    public void Interpolate(List<Vector3> points, float scale){
        controlPoints.Clear();
        for(int i = 0; i < points.Count; i++){
            Vector3 prev = i > 0 ? points[i-1] : points[i];
            Vector3 next = i < points.Count-1 ? points[i+1] : points[i];
            Vector3 tangent = (next - prev) * scale;
            if(i > 0)
                controlPoints.Add(points[i] - tangent);
            controlPoints.Add(points[i]);
            if(i < points.Count-1)
                controlPoints.Add(points[i] + tangent);
        }
    }

    Vector3 CalculateBezierPoint(float t, Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3){
        float u = 1f - t;
        return u * u * u * p0 + 3f * u * u * t * p1 + 3f * u * t * t * p2 + t * t * t * p3;
    }

    public List<Vector3> GetDrawingPoints(){
        List<Vector3> drawingPoints = new List<Vector3>();
        // A curve of n points has 3n-2 control points: n-1 segments of four, sharing their ends.
        for(int i = 0; i + 3 < controlPoints.Count; i += 3){
            for(int j = 0; j < segmentPoints; j++){
                drawingPoints.Add(CalculateBezierPoint(j / (float)segmentPoints, controlPoints[i], controlPoints[i+1], controlPoints[i+2], controlPoints[i+3]));
            }
        }
        if(controlPoints.Count > 0)
            drawingPoints.Add(controlPoints[controlPoints.Count-1]);
        return drawingPoints;
    }
}
