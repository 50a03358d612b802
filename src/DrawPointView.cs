/*
 * Shows a sprite marker for path drawing, driven by the PathfinderController.eOnDrawPoint event
 * that Start subscribes to. OnPoint casts the event argument to DrawPointEvent and sends start,
 * stop and next to StartDraw, StopDraw and SetPosition. The viewColor setter tweens the sprite
 * colour over 0.3 s, but only when the state actually changes. Awake must find the renderer before
 * the first colour tween, and Start must cache the transform before any draw call moves or scales
 * the marker.
 */
using UnityEngine;
using DG.Tweening;

public class DrawPointView : MonoBehaviour {
	
	public enum DrawPointViewState {
		unactive,
		error,
		valid
	}
	Transform myTransform;
	SpriteRenderer sRenderer;
	
	/// <summary>
	/// Start replaces this value with the object's own localScale, so the pop-in tween grows the
	/// marker back to its scale as placed.
	/// </summary>
	Vector3 normalScale = new Vector3(0.4f,0.4f,1f);
	Vector3 unactiveScale = new Vector3(0.01f,0.01f,1f);

	public Color errorColor = Color.red;
	public Color validColor = Color.green;
	public Color notVisible = Color.white;

	/// <summary>
	/// This starts as error so that Awake's assignment of unactive counts as a change and starts
	/// the first fade.
	/// </summary>
	DrawPointViewState _viewColor = DrawPointViewState.error;
	public DrawPointViewState viewColor {
		set {
			// Repeating the same state starts no new tween, so a stream of next events with
			// unchanged validity leaves the running colour tween alone.
			if (_viewColor != value) {

				_viewColor = value;
				switch (value) {
				case DrawPointViewState.unactive :
					sRenderer.DOColor(notVisible,0.3f);
					break;
				case DrawPointViewState.valid :
					sRenderer.DOColor(validColor,0.3f);
					break;
				case DrawPointViewState.error :
					sRenderer.DOColor(errorColor,0.3f);
					break;
				}
			}
		}
	}

	/// <summary>
	/// The renderer is found here, before the setter tweens its colour.
	/// </summary>
	void Awake () {
		sRenderer = GetComponent<SpriteRenderer>();
		viewColor = DrawPointViewState.unactive;
	}

	/// <summary>
	/// The argument must be a DrawPointEvent; the cast throws for any other type.
	/// </summary>
	void OnPoint(object arg) {

		DrawPointEvent evnt = (DrawPointEvent)arg;
		switch (evnt.state) {
		case DrawPointEvent.DrawPointEventState.start:
			StartDraw(evnt.position,evnt.isWalkable);
			break;
		case DrawPointEvent.DrawPointEventState.stop:
			StopDraw(evnt.position);
			break;
		case DrawPointEvent.DrawPointEventState.next:
			SetPosition(evnt.position,evnt.isWalkable);
			break;
		}
	}

	void Start () {
		myTransform = transform;

		normalScale = myTransform.localScale;
		EventManager.Subscribe(PathfinderController.eOnDrawPoint,OnPoint);
	}

	void OnDisable () {
	}

	void OnDestroy () {
		EventManager.Unsubscribe(PathfinderController.eOnDrawPoint,OnPoint);
	}

	public void StartDraw (Vector3 position,bool valid) {
		if (valid) {
			viewColor = DrawPointViewState.valid;
		}
		else {
			viewColor = DrawPointViewState.error;
		}
		// The scale is reset to the tiny size before tweening, so each start replays the elastic
		// pop-in from nothing.
		myTransform.localScale = unactiveScale;
		myTransform.DOScale(normalScale,0.3f).SetEase(Ease.OutElastic);
		myTransform.position = position;
	}

	public void StopDraw (Vector3 position) {
		// This mirrors StartDraw: the marker shrinks back to unactiveScale while its colour fades
		// to notVisible.
		myTransform.DOScale(unactiveScale,0.3f).SetEase(Ease.InElastic);
		viewColor = DrawPointViewState.unactive;
		myTransform.position = position;
	}
	
	public void SetPosition (Vector3 position, bool valid) {
		if (valid) {
			viewColor = DrawPointViewState.valid;
		}
		else {
			viewColor = DrawPointViewState.error;
		}
		myTransform.position = position;
	}
}
