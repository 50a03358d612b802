/*
 * Spins the object one degree about z per frame, so its speed follows the frame rate.
 */
using UnityEngine;

public class SpaceStone : MonoBehaviour
{
    Quaternion rightTurn;

    void Start()
    {
        rightTurn = Quaternion.Euler(0, 0, 1);
    }

    void Update()
    {
        transform.rotation = transform.rotation * rightTurn;
    }
}
