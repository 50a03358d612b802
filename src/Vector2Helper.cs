/*
 * Extension that treats two vectors as equal when each axis differs by strictly less than
 * accuracy; (0, 0) and (0.1, 0) with accuracy 0.1 are not equal.
 */
using DG.Tweening;
using UnityEngine;

public static class Vector2Helper
{
    public static bool Equal(this Vector2 one, Vector2 two, float accuracy)
    {
        float dX = Mathf.Abs(one.x - two.x);
        float dY = Mathf.Abs(one.y - two.y);
        return dX < accuracy && dY < accuracy;
    }

}
