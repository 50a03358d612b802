/*
 * Toggles the flame and turns the engine's local up axis toward a direction.
 */
using UnityEngine;

public class SpaceEngine : MonoBehaviour
{
    public GameObject engineTarget;
    public GameObject fire;

    public void EngineEnable(bool isEnable)
    {
        fire.SetActive(isEnable);
    }

    public void SetDirection(Vector2 direction)
    {
        if (direction != Vector2.zero)
        {
            engineTarget.transform.position = transform.position + (Vector3)direction;

            Vector3 relativePos = transform.InverseTransformPoint(engineTarget.transform.position);
            // Atan2(x, y) is the clockwise angle from local up; a target to the local right gives
            // 90, and rotating by -90 turns up onto it.
            float angle = Mathf.Atan2(relativePos.x, relativePos.y) * Mathf.Rad2Deg;
            transform.Rotate(0, 0, -angle);
        }
    }


}
