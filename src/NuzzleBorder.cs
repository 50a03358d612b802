/*
 * Shifts path points relative to nearby colliders. Each point is probed in eight directions with
 * SimplePath.ColliderDistance, up to twice the given size. The point then moves along the
 * direction with the smallest reported distance.
 */
using UnityEngine;
using System.Collections.Generic;

public static class NuzzleBorder
{
    private static Vector2[] directions =
    {
        new Vector2(1, 0),
        new Vector2(1, 1),
        new Vector2(0, 1),
        new Vector2(-1, 1),
        new Vector2(-1, 0),
        new Vector2(-1, -1),
        new Vector2(0, -1),
        new Vector2(1, -1)};

    /// <summary>
    /// Same order as directions, scaled to roughly unit length; 0.7 approximates each diagonal
    /// component.
    /// </summary>
    private static Vector2[] pointByDir =
    {
        new Vector2(1, 0),
        new Vector2(0.7f,0.7f),
        new Vector2(0, 1),
        new Vector2(-0.7f, 0.7f),
        new Vector2(-1, 0),
        new Vector2(-0.7f, -0.7f),
        new Vector2(0, -1),
        new Vector2(0.7f, -0.7f)
    };

    public static Vector2 Nuzzle(Vector2 point, float size)
    {
        int dirIndex = -1;
        // Only a direction reporting less than twice size counts; if none does, dirIndex stays -1
        // and the point comes back unchanged.
        float distance = size * 2;

        for (int i = 0; i < directions.Length; i++)
        {
            float d = SimplePath.ColliderDistance(directions[i], point, size*2);
            if(d < distance)
            {
                distance = d;
                dirIndex = i;
            }
        }

        if(dirIndex >= 0)
        {
            // With size 0.4 and a distance of 0.5, the point moves 0.5 - 0.2 = 0.3 along that
            // direction; a distance below size/2 makes the factor negative and moves it the
            // opposite way.
            return point + pointByDir[dirIndex] * (distance - size/2);
        }
        else
        {
            return point;
        }
    }
    /// <summary>
    /// Points beyond maxPoints are dropped from the result, not passed through unchanged.
    /// </summary>
    public static List<Vector2> Nuzzle(List<Vector2> path, float size, int maxPoints)
    {
        List<Vector2> result = new List<Vector2>();
        int count = path.Count;
        if (count > maxPoints)
            count = maxPoints;
        for (int i = 0; i < count; i++)
        {
            result.Add(Nuzzle(path[i], size));
        }
        return result;
    }

}
