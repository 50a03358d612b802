/*
 * Watches whether GameController's cargo lies within estimate of this object's starting position
 * on both x and y, raising eOnTarget once on entry and eOnDropTarget once on leaving, and tinting
 * dotedView to colorOnTarget while inside and back to its starting colour afterwards.
 */
using UnityEngine;

public class TargetPosition : MonoBehaviour {

    public static string eOnTarget = "OnTarget";
    public static string eOnDropTarget = "OnDropTarget";

    public SpriteRenderer dotedView;
    public Color colorOnTarget;
    Color colorStart;

    public Transform target;
    Vector3 myPosition;
    public float estimate = 0.2f;

    bool trigger = false;

    // Use this for initialization
    void Start () {
        // The reference point is captured once, so moving this object later does not move the
        // target zone.
        myPosition = transform.position;
        colorStart = dotedView.color;
    }
	
	// Update is called once per frame
	void Update () {
        // The cargo is looked up each frame until both GameController and its cargo exist.
        if(target == null)
        {
            if (GameController.instance == null) return;
            GameObject obj = GameController.instance.cargo;
            if (obj == null) return;
            target = obj.transform;
        }

        // estimate is the tolerance. With 0.2, an offset of (0.1, 0.15) is inside and (0.25, 0)
        // is outside; z is ignored.
        Vector3 offset = target.position - myPosition;

        if(Mathf.Abs(offset.x)< estimate && Mathf.Abs(offset.y) < estimate && !trigger)
        {
            EventManager.SetEvent(eOnTarget, null);
            dotedView.color = colorOnTarget;
            // trigger stops the entry event from repeating every frame while the cargo stays
            // inside, and lets the leave event fire only after an entry.
            trigger = true;
        }

        if (Mathf.Abs(offset.x) >= estimate || Mathf.Abs(offset.y) >= estimate)
        {
            if(trigger == true)
            {
                trigger = false;
                dotedView.color = colorStart;
                EventManager.SetEvent(eOnDropTarget, null);
            }
        }
    }
}
