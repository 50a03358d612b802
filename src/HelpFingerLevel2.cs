/*
 * Removes this object as soon as drawing starts: the handler unsubscribes and destroys it, and
 * OnDestroy unsubscribes too for any other way it is destroyed.
 */
using UnityEngine;

public class HelpFingerLevel2 : MonoBehaviour {
    private void OnStartDraw(object arg) {
        EventManager.Unsubscribe(DrawLineManager.eOnStartDraw, OnStartDraw);
        Destroy(gameObject);
    }

    private void Start() {
        EventManager.Subscribe(DrawLineManager.eOnStartDraw, OnStartDraw);
    }

    private void OnDestroy() {
        EventManager.Unsubscribe(DrawLineManager.eOnStartDraw, OnStartDraw);
    }
}
