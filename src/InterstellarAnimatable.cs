/*
 * Slides the component in from 200 units off to one side while fading in the widgets it owns.
 * Awake records each owned widget's colour, and Awake must run before Sample, which reads that
 * table. On its first call, Sample captures the resting position. Each call then sets every stored
 * widget's alpha to t times its stored alpha. It also moves the component from the offset position
 * to the resting one along an ease-out-quart curve. Position goes through a UIAnchor's pixelOffset
 * when one is present, otherwise through the transform's localPosition.
 */
using UnityEngine;
using System.Collections.Generic;
using SLinq;

public class InterstellarAnimatable : UIAnimation {

	public enum AnimDirection {

		LEFT,
		RIGHT,
		TOP,
		BOTTOM

	}

	const float PIXEL_OFFSET = 200;
	Dictionary <UIWidget, Color> widgetColors;
	Transform trans;
	UIAnchor anchor;

	Vector3 startPos;

	bool initialized;

	float _duration = 0.1f;
	public override float duration { get { return _duration; } }

	public UIAnimationPlayer Player {get;set;}
	public AnimDirection Direction {get;set;}

	IEnumerable<UIWidget> Widgets {
		get {
			// Keeps only widgets whose nearest InterstellarAnimatable parent is this one, so
			// widgets under a nested animatable are left to that animatable.
			return GetComponentsInChildren<UIWidget>(true).Where(w => w.GetComponentInParents<InterstellarAnimatable>() == this);
		}
	}

	Vector3 currentPos {
		get {
			if (anchor != null) {
				return anchor.pixelOffset;
			} else {
				return trans.localPosition;
			}
		}
		set {
			if (anchor != null) {
				anchor.pixelOffset = value;
			} else {
				trans.localPosition = value;
			}
		}
	}

	/// <summary>
	/// Start of the slide, on the side named by Direction: for LEFT and a resting position of
	/// (0,0,0) this gives (-200,0,0).
	/// </summary>
	Vector3 positionA {
		get {
			Vector3 offset = Vector3.zero;
			switch (Direction) {

				case AnimDirection.BOTTOM:
					offset = Vector3.down * PIXEL_OFFSET;
					break;
				
				case AnimDirection.LEFT:
					offset = Vector3.left * PIXEL_OFFSET;
					break;

				case AnimDirection.RIGHT:
					offset = Vector3.right * PIXEL_OFFSET;
					break;

				case AnimDirection.TOP:
					offset = Vector3.up * PIXEL_OFFSET;
					break;

				default:
					break;
			}

			return startPos + offset;
		}
	}

	Vector3 positionB {
		get {
			return startPos;
		}
	}

	public void SetDuration(float duration) {
		this._duration = duration;
	}

	public override void Sample (float t)
	{
		// check for widget alpha, and animate them as well
		foreach (var widgetPair in widgetColors) {

			// lerp the alpha
			widgetPair.Key.alpha = Mathf.Lerp(0, widgetPair.Value.a, t);
			
		}

		// we do this stuff on the first frame to avoid weirdness with Awake timing
		if (!initialized) {
			Initialize();
		}

		float easedT = Easing.EaseOutQuart(0, 1, t);

		// At t = 0 the widget sits at positionA; at t = 1 it rests at startPos; the easing spends
		// most of the motion early.
		currentPos = Math.Lerp(positionA, positionB, easedT);
	}

	protected void Awake() {
		// store widgets colors for alpha lerping
		widgetColors = new Dictionary <UIWidget, Color>();
		
		foreach (var widget in Widgets) {
			widgetColors[widget] = widget.color;
		}

	}

	void Initialize() {
		trans = transform;
		anchor = GetComponent<UIAnchor>();
		// Captured once, on first Sample, so later Sample calls always slide back to this same
		// resting spot.
		startPos = currentPos;
		initialized = true;
	}

}
