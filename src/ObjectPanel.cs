/*
 * Slides a UI panel horizontally between two anchored x values with a half-second DOTween
 * animation; the parameterless ChangePosition toggles using isOpen, which starts false.
 */
using DG.Tweening;
using UnityEngine;


public class ObjectPanel : Singleton<ObjectPanel>
{
    public float openPositionPoint;
    public float closePositionPoint;

    RectTransform rectTransform;
    bool isOpen;
    void Start()
    {
        // Both ChangePosition overloads use this cached reference, so they must not run before
        // Start.
        rectTransform = GetComponent<RectTransform>();
    }

    public void ChangePosition()
    {
        ChangePosition(!isOpen);
    }

    public void ChangePosition(bool toOpen)
    {
       
        Vector2 pos = rectTransform.anchoredPosition;
        if (toOpen)
        {
            pos.x = openPositionPoint;
            rectTransform.DOAnchorPos(pos, 0.5f);
        }
        else
        {
            pos.x = closePositionPoint;
            rectTransform.DOAnchorPos(pos, 0.5f);
        }
        isOpen = toOpen;
    }

}
