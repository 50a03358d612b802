/*
 * Merges mouse and single-touch input into one pointer with a position and one-shot down and up
 * flags. Reading isDown or isUp returns the flag and clears it, so each press or release is seen
 * by one read. The mouse is used only while no touch exists; otherwise the first touch's finger is
 * followed until it lifts or vanishes. Nothing updates while DrawLineManager locks input.
 */
using UnityEngine;

public class InputSystem : MonoBehaviour {
	private bool _isUp;

	private bool _isDown;

	private bool inputLast;

	private bool inputCur;

	private bool touchMode;

	private int touchID;

	private bool isTouch;

	public bool isUp {
		get {
			bool result = _isUp;
			_isUp = false;
			return result;
		}
		private set {
			_isUp = value;
		}
	}

	public bool isDown {
		get {
			bool result = _isDown;
			_isDown = false;
			return result;
		}
		private set {
			_isDown = value;
		}
	}

	public Vector2 touchPosition {
		get;
		private set;
	}

	/// <summary>
	/// Clears pending flags and the mouse press but leaves touch tracking unchanged.
	/// </summary>
	public void reset() {
		_isDown = false;
		_isUp = false;
		isTouch = false;
	}

	private void Update() {

		if (DrawLineManager.instance && DrawLineManager.instance.lockInput) return;

		// A mouse press counts only when no finger is down, leaving touches to the branch below.
		if (Input.GetMouseButtonDown(0) && Input.touchCount == 0) {
			_isDown = true;
			_isUp = false;
			isTouch = true;
		}

		if (isTouch) {
			if (Input.GetMouseButtonUp(0)) {
				_isUp = true;
				_isDown = false;
				isTouch = false;
			}
			touchPosition = Input.mousePosition;
		}

		if (!isTouch) {
			if (!touchMode) {
				if (Input.touchCount <= 0) return;
				// Only the first touch is followed, by fingerId, so later fingers do not move the
				// pointer.
				touchID = Input.touches[0].fingerId;
				touchPosition = Input.touches[0].position;
				touchMode = true;
				_isDown = true;
				_isUp = false;
			}
			else if (Input.touchCount > 0) {
				if (touchID != -1) {
					foreach (Touch t in Input.touches) {
						if (t.fingerId == touchID) {
							touchPosition = t.position;
							return;
						}
					}
					// The followed finger is gone while others remain: release once and set -1 so
					// the rest are ignored until every finger lifts.
					touchID = -1;
					_isDown = false;
					_isUp = true;
				}
			}
			else {
				// All fingers lifted, so a new touch can start; up is raised only if the finger
				// was not already released above.
				touchMode = false;
				if (touchID != -1) {
					_isUp = true;
					_isDown = false;
				}
			}
		}
	}
}
