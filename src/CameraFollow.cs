/*
 * Eases the camera along X toward fixed stops. Once the tracked object is at least moveShift away
 * from the camera, the stop in pointsX nearest to it becomes the goal, and the camera lerps there
 * each late update. Setup waits 0.1 s, then reads the play area, start position and target. Until
 * a target exists, it is taken from Truck.instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraFollow : MonoBehaviour
{
    public GameObject target;
    public Vector3 toPosition;
    public Vector2 min;
    public Bounds playArea;
    public float speed = 1f;
    public float moveShift = 2f;
    public float parkShift = 1f;
    public int[] pointsX;
    int curPoint;

    void StartInit()
    {
        playArea = DrawLineManager.instance.bounds;
        toPosition = transform.position;
        target = Truck.instance.gameObject;
    }

    int GetNearestPosition()
    {
        if (target != null)
        {
            // Returns index 0 when pointsX is empty; with stops 0, 10, 20 and the object at x=13,
            // index 1 wins with a delta of 3.
            int ret = 0; float min = 100000;
            var truckPos = target.transform.position;
            var curPosX = truckPos.x;
            for (int i = 0; i < pointsX.Length; i++)
            {
                var delta = Mathf.Abs(curPosX - pointsX[i]);
                if (delta < min)
                {
                    min = delta;
                    ret = i;
                }
            }
            return ret;
        }
        return 0;
    }

    // Use this for initialization
    void Start()
    {
        Invoke("StartInit", 0.1f);
    }

    void LateUpdate()
    {
        if (target != null)
        {
            var delta = target.transform.position.x - transform.position.x;
            if (Mathf.Abs(delta) >= moveShift)
            {
                int nearestX = GetNearestPosition();
                var newPos = pointsX[nearestX];
                toPosition.x = newPos;
            }
            transform.position = Vector3.Lerp(transform.position, toPosition, Time.deltaTime * speed);
        }
        else
        {
            if (Truck.instance != null)
                target = Truck.instance.gameObject; 
        }
    }
}
