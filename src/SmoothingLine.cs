/*
 * Rounds sharp corners in a polyline by inserting short arc points wherever consecutive segments
 * turn by more than angleStep plus a tenth of it. Each inserted point turns the incoming direction
 * by angleStep and steps shiftStep along it from the previous result point. The Vector3 and
 * Vector2 overloads run the same loop.
 */
using System.Collections.Generic;
using UnityEngine;

public class SmoothingLine
{
    public static float angleStep = 30f;
    public static float shiftStep = 0.005f;

    public static Vector2 Rotate(Vector2 dir, float angle)
    {
        float ang = angle * Mathf.Deg2Rad;
        float cos = Mathf.Cos(ang);
        float sin = Mathf.Sin(ang);

        float nx = dir.x * cos - dir.y * sin;
        float ny = dir.x * sin + dir.y * cos;

        return new Vector2(nx, ny);
    }

    public static Vector2 Direction(Vector2 point0, Vector2 point1)
    {
        float dist = Vector2.Distance(point1, point0);

        // Coincident points give zero distance, and the direction then has NaN components.
        return (point1 - point0) / dist;
    }

    private static Vector2 StepPoint(Vector2 from, ref Vector2 dir, float angle)
    {
        dir = Rotate(dir, angle);
        return from + dir * shiftStep;
    }

    public static List<Vector3> Smothing(List<Vector3> input)
    {
        if (input == null) return new List<Vector3>();

        // Short lists come back as the same list object, not a copy.
        if (input.Count < 3) return input;

        var limit = angleStep + angleStep / 10f;
        var result = new List<Vector3>();

        result.Add(input[0]);
        result.Add(input[1]);

        for (int i = 2; i < input.Count; i++)
        {
            Vector2 dir0 = Direction(input[i - 2], input[i - 1]);
            Vector2 dir1 = Direction(input[i - 1], input[i]);
            float angle = Vector2.Angle(dir0, dir1);

            if (angle > limit)
            {
                // With the default 30, turns above 33 degrees are rounded: a 90-degree turn gives
                // (int)(90/30) = 3 inserted points, each 0.005 from the last.
                int segmentCount = (int)(angle / angleStep);
                var localCross = Vector3.Cross(dir0, dir1);

                // A positive cross z means the turn is counterclockwise, so the steps rotate by
                // +angleStep; otherwise they rotate by -angleStep.
                int direction = (localCross.z > 0 ? 1 : -1);
                while (segmentCount-- > 0)
                {
                    // Points are computed in 2D, so inserted points carry z = 0 whatever the z of
                    // the input.
                    result.Add(StepPoint(result[result.Count - 1], ref dir0, angleStep * direction));
                }
            }

            result.Add(input[i]);
        }

        return result;
    }

    public static List<Vector2> Smothing(List<Vector2> input)
    {
        if (input.Count < 3) return input;

        var limit = angleStep + angleStep / 10f;
        var result = new List<Vector2>();

        result.Add(input[0]);
        result.Add(input[1]);

        for (int i = 2; i < input.Count; i++)
        {
            Vector2 dir0 = Direction(input[i - 2], input[i - 1]);
            Vector2 dir1 = Direction(input[i - 1], input[i]);
            float angle = Vector2.Angle(dir0, dir1);

            if (angle > limit)
            {
                int segmentCount = (int)(angle / angleStep);
                var localCross = Vector3.Cross(dir0, dir1);

                int direction = (localCross.z > 0 ? 1 : -1);
                while (segmentCount-- > 0)
                {
                    result.Add(StepPoint(result[result.Count - 1], ref dir0, angleStep * direction));
                }
            }

            result.Add(input[i]);
        }

        return result;
    }
}
