/*
 * Static 2D physics helpers for straight-line path checks. A position is walkable when no collider
 * overlaps a circle of half the tile size, and a line is clear when a circle cast along it hits
 * nothing. GetFirstPoint uses these to place a point on the segment from a free target toward a
 * blocked start.
 */
using UnityEngine;
using System.Collections.Generic;

public static class SimplePath
{
    /// <summary>
    /// Shared result buffers, so at most 10 overlaps or ray hits are counted per query.
    /// </summary>
    public static Collider2D[] hits = new Collider2D[10];
    public static RaycastHit2D[] rayHits = new RaycastHit2D[10];

    public static bool isWalkableCollider(GameObject go)
    {
        return false;
    }

    public static bool isWalkablePosition(Vector2 position, float tileSize)
    {
        int hitRes = Physics2D.OverlapCircleNonAlloc(position, tileSize / 2, hits);

        return (hitRes == 0);
    }

    public static float ColliderDistance(Vector2 direction, Vector2 position, float maxDistance)
    {
        int hitRes = Physics2D.RaycastNonAlloc(position, direction, rayHits, maxDistance);
        // When nothing is hit within maxDistance, the method reports 1000 as the distance.
        if (hitRes <= 0) return 1000.0f;
        return rayHits[0].distance;
    }

    public static Vector2 Dirrection(Vector2 from, Vector2 to)
    {
        Vector2 a = to - from;
        // Equal points give a zero magnitude, and the direction then has NaN components.
        return a / a.magnitude;
    }

    public static RaycastHit2D[] RayLine(Vector2 from, Vector2 to, float tileSize)
    {
        return Physics2D.CircleCastAll(from, tileSize / 2f, Dirrection(from, to), Vector2.Distance(from, to));
    }

    public static bool Visible(Vector2 from, Vector2 to, float tileSize)
    {
        RaycastHit2D[] hits = RayLine(from, to, tileSize);
        // isWalkableCollider returns false for every object, so any collider crossed by the cast
        // makes the line not visible.
        foreach (var item in hits)
        {
            if (!isWalkableCollider(item.collider.gameObject))
                return false;
        }

        return true;
    }

    public static float DistanceToCollider(Vector2 from, Vector2 to, float tileSize)
    {
        float len = (Vector2.Distance(from, to));
        RaycastHit2D[] hits = RayLine(from, to, tileSize);
        foreach (var item in hits)
        {
            float val = item.distance;
            if (!isWalkableCollider(item.collider.gameObject) && val < len)
            {
                len = val;
            }
        }

        return len;
    }

    public static Vector2 GetPosition(Vector2 from, Vector2 direction, float distance)
    {
        return from + (direction * distance);
    }

    public static bool IsSimple(Vector2 from, Vector2 to, float width)
    {
        return (isWalkablePosition(to, width)) && (Visible(from, to, width));
      
    }

    // return true if point path process
    public static bool GetFirstPoint(List<Vector2> points, Vector2 from, Vector2 to, float lineWidth)
    {
        bool fromWalkable = isWalkablePosition(from, lineWidth);
        bool toWalkable = isWalkablePosition(to, lineWidth);

        float minDistance = lineWidth / 10f;

        if (toWalkable && !fromWalkable)
        {
            float distance = DistanceToCollider(to, from, lineWidth);
            if (distance < minDistance)
                distance = minDistance;
            // With lineWidth 1, a collider 0.5 from to gives a point 0.4 from to toward from; a
            // distance below 0.1 is raised to 0.1, so the point lands on to itself.
            points.Add(GetPosition(to, Dirrection(to,from), distance - (lineWidth / 10f)));
            return true;
        }

        return false;

    }
   
}
