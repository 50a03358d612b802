/*
 * Drives an on-screen joystick: a press near the button starts control, dragging moves the button
 * and publishes its offset each frame, and release publishes a stop only after a delay. Drawing
 * and the help panel lock input while they are active, and the end of the game resets the button
 * and locks it. Subscribers receive start, update with controlValue, and stop through
 * EventManager.
 */
using System.Collections;
using UnityEngine;

public class SpaceControll : Singleton<SpaceControll>
{
    public static string eOnSpaceControllStart = "OnSpaceControllStart";
    public static string eOnSpaceControllStop = "OnSpaceControllStop";
    public static string eOnSpaceControllUpdate = "OnSpaceControllUpdate";

    public float maxTouchShift = 1f;
    public float maxButtonShift = 1f;
    public Vector2 controlValue;
    public Vector2 touchPosition;
    public float delayStopTime = 1f;

    /// <summary>
    /// World position of the button at Start; every offset is added to it.
    /// </summary>
    Vector2 buttonPosition;
    bool touchMode;
    bool byTouch;
    /// <summary>
    /// Set by draw start, help enabled and game end; cleared by draw stop, help disabled and
    /// unlockInput.
    /// </summary>
    bool lockInput = false;

    public GameObject arrowsView;

    void Start()
    {
        buttonPosition = transform.position;
        controlValue = Vector2.zero;
        EventManager.Subscribe(GameController.eEndTheGame, OnEndGame);
        EventManager.Subscribe(DrawLineManager.eOnStartDraw, OnStartDraw);
        EventManager.Subscribe(DrawLineManager.eOnstopDraw, OnStopDraw);
        EventManager.Subscribe(HelpPanel.eOnHelpEnabled, OnStartDraw);
        EventManager.Subscribe(HelpPanel.eOnHelpDisabled, OnStopDraw);
    }

    void OnStartDraw(object arg)
    {
        lockInput = true;
    }

    void OnStopDraw(object arg)
    {
        lockInput = false;
    }

    public void unlockInput()
    {
        lockInput = false;
    }

    void OnDestroy()
    {
        EventManager.Unsubscribe(GameController.eEndTheGame, OnEndGame);
        EventManager.Unsubscribe(DrawLineManager.eOnStartDraw, OnStartDraw);
        EventManager.Unsubscribe(DrawLineManager.eOnstopDraw, OnStopDraw);
        EventManager.Unsubscribe(HelpPanel.eOnHelpEnabled, OnStartDraw);
        EventManager.Unsubscribe(HelpPanel.eOnHelpDisabled, OnStopDraw);
    }

    void OnEndGame(object arg)
    {
        SetButtonStartPosition();
        controlValue = Vector2.zero;
        arrowsView.SetActive(false);
        lockInput = true;
    }

    void SetButtonInMaxPosition(Vector2 direction)
    {
        controlValue = direction * maxButtonShift;
        transform.position = buttonPosition + controlValue;
    }

    void SetButtonStartPosition()
    {
        transform.position = buttonPosition;
    }

    bool ButtonPosition(Vector2 position)
    {
        // A press counts when it falls in a square of half side maxTouchShift around the button,
        // and it records touchPosition as the drag origin.
        position = Camera.main.ScreenToWorldPoint(position);

        Vector2 diff = position - buttonPosition;

        if (Mathf.Abs(diff.x) <= maxTouchShift && Mathf.Abs(diff.y) <= maxTouchShift)
        {
            touchPosition = position;

            return true;

        }

        return false;
    }

    void UpdateButtonPosition(Vector2 position)
    {
        position = Camera.main.ScreenToWorldPoint(position);
        // The offset is measured from where the press landed, not from the button centre.
        Vector2 dir = position - touchPosition;
        dir.Normalize();

        float dist = Vector2.Distance(position, touchPosition);

        // max position
        if (dist > maxButtonShift)
            SetButtonInMaxPosition(dir);
        else
        {
            // With maxButtonShift 1, a drag of 0.05 gives zero, 0.5 to the right gives (0.5, 0),
            // and 3 to the right is clamped to (1, 0).
            if (dist < 0.1f)
                controlValue = Vector2.zero;
            else
                controlValue = dir * dist;
            transform.position = buttonPosition + controlValue;
        }
    }

    void OnTouchStart()
    {
        Debug.Log("touch start");

        // A new press during the stop delay skips the start event and cancels the pending stop.
        if (inDelayMode)
        {
            inDelayMode = false;
            // StopAllCoroutines ends every coroutine on this component, here the pending
            // coDelayEnd.
            StopAllCoroutines();
        }
        else
            EventManager.SetEvent(eOnSpaceControllStart);

        arrowsView.SetActive(true);
    }

    void OnTouchStop()
    {
        Debug.Log("touch stop");

        SetButtonStartPosition();

        // The stop event waits for coDelayEnd, while the button snaps back and controlValue is
        // zeroed right away.
        StartCoroutine(coDelayEnd());

        controlValue = Vector2.zero;
        arrowsView.SetActive(false);
    }

    bool inDelayMode = false;

    IEnumerator coDelayEnd()
    {
        inDelayMode = true;
        float dt = 0f;

        // Waits `delayStopTime` seconds; at zero or below, the stop fires at once.
        while (dt < delayStopTime)
        {
            dt += Time.deltaTime;
            // Yielding 0 resumes on the next frame, so the delay is counted in frame times.
            yield return 0;
        }

        inDelayMode = false;
        EventManager.SetEvent(eOnSpaceControllStop);
    }

    void Update()
    {
        if (!lockInput)
        {
            if (!touchMode)
            {
                // The mouse is tried first; the first touch is checked only when no mouse press
                // landed on the button this frame.
                if (Input.GetMouseButtonDown(0) && ButtonPosition(Input.mousePosition))
                {
                    byTouch = false;
                    touchMode = true;
                }
                else if (Input.touchCount > 0 && ButtonPosition(Input.touches[0].position))
                {
                    byTouch = true;
                    touchMode = true;
                }

                if (touchMode)
                {
                    OnTouchStart();
                }
            }
            else
            {
                // The drag is always read from Input.mousePosition, even for touch input.
                UpdateButtonPosition(Input.mousePosition);
                EventManager.SetEvent(eOnSpaceControllUpdate, controlValue);

                // Touch control ends when all touches lift; mouse control ends when the left
                // button is released.
                if (Input.touchCount == 0 && byTouch)
                {
                    touchMode = false;
                }

                if (Input.GetMouseButtonUp(0) && !byTouch)
                {
                    touchMode = false;
                }

                if (!touchMode)
                {
                    OnTouchStop();
                }
            }
        }
    }
}
