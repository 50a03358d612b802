/*
 * Runs an in-scene level editor. Each frame, a press raycasts at the touch's world point and
 * selects the first hit tagged LevelShape or NotChangeable, tinting it and enabling the edit
 * buttons only for LevelShape. While the touch lasts, the selection is dragged by the touch's
 * frame-to-frame movement. Edit buttons start a coroutine that steps scale or rotation every 0.1 s
 * until OnEditButtonUp clears isEdit. selectedObject is static, so every instance shares it, and
 * an InputSystem component must sit on the same GameObject.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;


public class EditorController : Singleton<EditorController> {

	private enum EditParametersType {
		incScale,
		decScale,
		rotate
	};

	public static GameObject selectedObject;

	Color objectNormalColor;
	public Color objectSelectColor;

	InputSystem input;

	bool inTouch = false;
	bool isEdit = false;

	public Toggle toggleHigh;
	public Toggle toggleWidth;
	/// <summary>
	/// With no toggle assigned, the axis is always scaled.
	/// </summary>
	bool isHighScale {
		get {
			if (toggleHigh == null)
				return true;

			return toggleHigh.isOn;
		}
	}

	bool isWidthScale {
		get {
			if (toggleWidth == null)
				return true;
			
			return toggleWidth.isOn;
		}
	}

	Vector3 lastTouchPosition;

	public float angleStep = 1.0f;
	public float scaleStep = 0.1f;

	/// <summary>
	/// FindTouchObject sets this from the hit object's tag; SelectObject reads it to decide whether
	/// the edit buttons are enabled.
	/// </summary>
	bool notChangeable = true;

	void Awake () {
		input = GetComponent<InputSystem>();
	}

	/// <summary>
	/// With a scale of (1, 1), a scaleStep of 0.1 and both toggles on, one increase gives (1.1,
	/// 1.1); with only the height toggle on, it gives (1, 1.1).
	/// </summary>
	void ChangeScaleStep(bool isInc) {
		Vector3 scale = selectedObject.transform.localScale;
		if (isHighScale)
			scale.y += (isInc ? scaleStep : -scaleStep);

		if (isWidthScale)
			scale.x += (isInc ? scaleStep : -scaleStep);
		
		selectedObject.transform.localScale = scale;
	}

	void ChangeAngleStep () {
		// This rotates about z by angleStep degrees per tick; at 1 degree every 0.1 s, that is
		// about 10 degrees per second.
		selectedObject.transform.Rotate(new Vector3(0f,0f,angleStep));
	}

	void StepParameter (EditParametersType type) {
		if (selectedObject != null) {
			switch (type) {
			case EditParametersType.incScale:
				ChangeScaleStep(true);
				break;
			case EditParametersType.decScale:
				ChangeScaleStep(false);
				break;
			case EditParametersType.rotate:
				ChangeAngleStep();
				break;
			}
		}
	}

	IEnumerator coChangeEditValue (int type) {

		// Steps the parameter every 0.1 s while the button is held.
		isEdit = true;
		
		while (isEdit) {
			StepParameter((EditParametersType)type);
			yield return new WaitForSeconds(0.1f);
		}
	}

	/// <summary>
	/// The int maps onto EditParametersType in declaration order: 0 increases scale, 1 decreases it
	/// and 2 rotates.
	/// </summary>
	public void OnEditButtonDown (int type) {
		StartCoroutine(coChangeEditValue(type));
		
	}

	public void OnEditButtonUp () {
		isEdit = false;
	}

	public void OnDeleteObject () {
		if (selectedObject != null) {
			Destroy(selectedObject);
		}
	}

	/// <summary>
	/// Objects without a SpriteRenderer are ignored. The previous selection is restored before
	/// objectNormalColor is overwritten with the new object's colour.
	/// </summary>
	public void SelectObject (GameObject go) {


		SpriteRenderer sr = go.GetComponent<SpriteRenderer>() ;
		if (sr != null) {
			DeselectObject();

			objectNormalColor = sr.color;
			sr.color = objectSelectColor;
			selectedObject = go;

			if (notChangeable)
				EditorButtons.instance.EnableButtons(false);
			else
				EditorButtons.instance.EnableButtons(true);
		}
	}

	public void DeselectObject () {
		if (selectedObject != null) {
			selectedObject.GetComponent<SpriteRenderer>().color = objectNormalColor;
			selectedObject = null;
			EditorButtons.instance.EnableButtons(false);
		}
	}

	GameObject FindTouchObject () {
		RaycastHit2D [] hits;
		// This casts downward 10 units from the touch point; the first hit in the returned array
		// with a matching tag wins, and untagged hits are skipped.
		hits = Physics2D.RaycastAll(GetTouchPosition(),Vector3.down,10f);
		foreach (RaycastHit2D hit in hits) {

			
			GameObject touchedObject = hit.collider.gameObject;
			if (touchedObject != null && touchedObject.CompareTag("LevelShape")) {
				notChangeable = false;
				return touchedObject;
			}
			else if (touchedObject != null && touchedObject.CompareTag("NotChangeable")) {
				notChangeable = true;
				return touchedObject;
			}
		}
		return null;
	}

	Vector2 GetTouchPosition() {
		
		return Camera.main.ScreenToWorldPoint(input.touchPosition);
	}

	void MoveSelectedObject(Vector3 pos) {
		if (selectedObject != null) {
			// For example, a last point of (1, 1) and a new one of (1.5, 1.2) move the object by
			// (0.5, 0.2), and its own z is kept.
			Vector3 shift = pos - lastTouchPosition;

			Vector3 newPos = selectedObject.transform.position + shift;
			newPos.z = selectedObject.transform.position.z;

			selectedObject.transform.position = newPos;

			lastTouchPosition = pos;
		}
	}
	

	void Update () {
		
		Vector3 tpos = GetTouchPosition();
		// A press that hits no tagged object leaves the current selection and inTouch as they
		// were.
		if (input.isDown) {
			GameObject touchObject = FindTouchObject();
			
			if (touchObject != null) {
				inTouch = true;
				lastTouchPosition = tpos;
				SelectObject(touchObject);
				
			}
		}
		else if (inTouch) {
			// On the release frame the object still moves once more before dragging stops.
			if (input.isUp) {
				inTouch = false;
			}
			MoveSelectedObject(tpos);
		}
		
	}
}
