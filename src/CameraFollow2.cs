/*
 * Pans the camera in half-screen steps to keep the tracked object inside a margin. When the object
 * passes leftPoint, the goal X moves left; when it passes rightPoint, the goal moves right, but
 * only while the goal is below zero. LateUpdate lerps toward that goal and takes Truck.instance as
 * the target if none is set.
 */
using UnityEngine;

public class CameraFollow2 : MonoBehaviour
{
    public Transform target;

    public float toX;
    public float screenWigth;
    public float leftPoint;
    public float rightPoint;
    public float shift = 7;
    public float speed= 2;

    Vector3 toPosition;
    Transform cameraTransform;
                  
    void Start()
    {
        cameraTransform = transform;
        toPosition = cameraTransform.position;
        toX = toPosition.x;
        Vector3 v = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0));
        screenWigth = v.x * 2;
        shift = screenWigth / 4.5f;
        UpdatePoints();
    }

    void UpdatePoints()
    {
        // With screenWigth 18, shift is 4, so a goal X of 0 puts the points at -5 and 5.
        leftPoint = toX - screenWigth / 2 + shift;
        rightPoint = toX + screenWigth / 2 - shift;
    }

    void MoveLeft()
    {
        toX -= screenWigth / 2;
        UpdatePoints();
    }

    void MoveRight()
    {
        if (toX < 0)
        {
            toX += screenWigth / 2;
            UpdatePoints();
        }
    }

    void Update()
    {
        if (target != null)
        {
            if (target.position.x <= leftPoint)
                MoveLeft();
            if (target.position.x >= rightPoint)
                MoveRight();
        }
    }

    void LateUpdate()
    {
        if (target != null)
        {
            toPosition.x = toX;
            cameraTransform.position =
                Vector3.Lerp(cameraTransform.position, toPosition, Time.deltaTime * speed);
        }
        else
        {
            if (Truck.instance != null)
                target = Truck.instance.gameObject.transform;
        }
    }
}
