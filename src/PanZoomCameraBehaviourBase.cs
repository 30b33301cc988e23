/*
 * Places the camera between a far and a near limit pose according to a zoom level, adds a pan
 * offset, and converts the result from this object's local space to world space. The ZoomLevel and
 * PanOffset setters may overshoot their limits by a stretch amount. Each LateUpdate then eases the
 * values back inside, which gives the edges an elastic feel. PanAnimated and ZoomAnimated run
 * eased coroutines that write the backing fields, and an optional blocking flag ignores further
 * input until the animation ends.
 */
using System;
using System.Collections;
using UnityEngine;

public class PanZoomCameraBehaviourBase : CameraBehaviour, IZoomBehaviour {

	#region variables

	[SerializeField]
	private CameraLimit nearLimit;
	public CameraLimit NearLimit { get { return this.nearLimit; } }
	[SerializeField]
	private CameraLimit farLimit;
	public CameraLimit FarLimit { get { return this.farLimit; } }

	[SerializeField]
	private bool useRealTime;

	protected Transform trans;
	/// <summary>
	/// The ZoomLevel setter sets this, and every UpdateZoom clears it, so it marks a direct zoom
	/// since the last LateUpdate.
	/// </summary>
	protected bool zoomed;
	protected bool panned;
	/// <summary>
	/// While this is true, the ZoomLevel setter and ZoomAnimated do nothing; only the end of
	/// AnimateZoomLevel or OnEnable clears it. blockPan works the same way for panning.
	/// </summary>
	protected bool blockZoom;
	protected bool blockPan;

	[SerializeField]
	private Vector3 panOffset = Vector3.zero;
	[SerializeField]
	private float animatedPanDuration = 0.75f;

	[SerializeField]
	[Range(0, 1)]
	private float zoomLevel = 0.5f;
	[SerializeField]
	private float animatedZoomDuration = 0.75f;
	[SerializeField]
	private bool useFieldOfView = true;

	[SerializeField]
	private float gizmosScale = 1f;

	/// <summary>
	/// Null here turns off pan clamping and stretch-back; subclasses supply a limit.
	/// </summary>
	public virtual PanLimit PanningLimit { get { return null; } }
	public Vector3 PanOffset { get { return this.panOffset; } set {
			if (blockPan) return;
			// A direct set cancels a running pan animation; stopping by string name matches the
			// string-based StartCoroutine.
			StopCoroutine("AnimatePanOffset");
			
			PanLimit panLimit = PanningLimit;
			// Clamps against the stretched limit, so a drag can pass the edge by MaxStretchAmount
			// before UpdatePan pulls it back.
			panOffset = panLimit != null && panLimit.Enabled ? panLimit.Clamp(value, max: true) : value;
			panned = true;
		}
	}

	public float AnimatedPanDuration { get { return this.animatedPanDuration; } set { this.animatedPanDuration = value; } }
	public float ZoomLevel { get { return this.zoomLevel; }
		set {
			if (blockZoom) return;

			this.zoomed = true;
			// With both stretch amounts at their default of 0.1, the allowed range is -0.1 to 1.1,
			// so setting 1.3 stores 1.1.
			this.zoomLevel = Mathf.Clamp(value, -NearLimit.MaxStretchAmount, 1 + FarLimit.MaxStretchAmount);
		}
	}
	public float AnimatedZoomDuration { get { return this.animatedZoomDuration; } set { this.animatedZoomDuration = value; } }

	public bool UseFieldOfView { get { return this.useFieldOfView; } set { this.useFieldOfView = value; } }
	public bool UseRealTime { get { return this.useRealTime; } set { this.useRealTime = value; } }

	/// <summary>
	/// Real time keeps zoom, pan and stretch-back running while Time.timeScale is zero.
	/// </summary>
	protected float DeltaTime { get { return UseRealTime ? Time.unscaledDeltaTime : Time.deltaTime; } }

	#endregion

	#region Monobehavior functions

	protected void Awake() {
		this.trans = this.transform;
	}

	/// <summary>
	/// Clears the block flags so that a blocking animation cut off before its end does not leave
	/// pan and zoom locked.
	/// </summary>
	protected void OnEnable() {
		blockPan = false;
		blockZoom = false;
	}

	protected void LateUpdate() {
		UpdateZoom();
		UpdatePan();
	}

	#endregion

	#region calculations

	private void UpdateZoom() {
		// The level eases back into 0..1 only when ZoomLevel was not set since the last
		// LateUpdate. Coroutines write the field directly, so they don't count as a set.
		if(!zoomed) {
			//Stretch limit behaviour
			if(ZoomLevel < 0) {
				// Exponential ease: with StretchStrength 5 and a 0.02 s frame, t is 0.1, so -0.1
				// becomes -0.09 and keeps shrinking toward 0.
				zoomLevel = Mathf.Lerp(ZoomLevel, 0, NearLimit.StretchStrength * DeltaTime);
			}
			if(ZoomLevel > 1) {
				zoomLevel = Mathf.Lerp(ZoomLevel, 1, FarLimit.StretchStrength * DeltaTime);
			}
		}
		zoomed = false;
	}

	private void UpdatePan() {
		//Stretch limit behaviour
		PanLimit panLimit = PanningLimit;
		// Unlike zoom, this runs every frame whether or not PanOffset was set, so a held drag past
		// the edge is pulled back while it is happening.
		if(panLimit != null && panLimit.Enabled && !blockPan) {
			// Writes the field, so a running pan animation goes on; a blocking one is left alone.
			panOffset = Math.Lerp(PanOffset, panLimit.Clamp(PanOffset, max: false), panLimit.StretchStrength * DeltaTime);
		}
		panned = false;
	}

	public override CameraPositioning GetPositionAndOrientation(CameraPositioning currentPositioning) {
		currentPositioning = CalculateCameraPositionAndRotation(ZoomLevel, currentPositioning);
		return currentPositioning;
	}

	private CameraPositioning CalculateCameraPositionAndRotation(float blend, CameraPositioning currentPositioning) {
		// Blend 0 gives the far pose and 1 the near pose. For example, far (0,10,-10) and near
		// (0,2,-2) at 0.5 give local (0,6,-6) plus PanOffset.
		currentPositioning.position = Math.Lerp(FarLimit.Position, NearLimit.Position, blend) + PanOffset;
		currentPositioning.rotation = Quaternion.Slerp(FarLimit.Rotation, NearLimit.Rotation, blend);
		currentPositioning.position = trans.TransformPoint(currentPositioning.position);
		// The local rotation is turned by this transform's rotation, as the position is.
		currentPositioning.rotation = trans.rotation * currentPositioning.rotation;
		if(UseFieldOfView) {
			// Uses the far limit's field of view at zoom 0 and the near limit's at 1; with
			// UseFieldOfView off, the incoming value is kept.
			currentPositioning.fieldOfView = Mathf.Lerp(FarLimit.FieldOfView, NearLimit.FieldOfView, ZoomLevel);
		}

		return currentPositioning;
	}
	#endregion

	#region Public functions

	public void PanAnimated(Vector3 targetOffset, bool isBlocking = false) {
		if(blockPan) return;
		
		// A non-blocking call leaves blockPan false, so later input can still interrupt it; a
		// blocking call locks panning until AnimatePanOffset ends.
		blockPan = isBlocking;
		StopCoroutine("AnimatePanOffset");
		StartCoroutine("AnimatePanOffset", targetOffset);
	}

	private IEnumerator AnimatePanOffset(Vector3 targetOffset) {
		// Starts from the current offset, so a restarted animation carries on from where the
		// previous one stopped.
		Vector3 startOffset = PanOffset;
		Timer panTimer = new Timer(AnimatedPanDuration, UseRealTime);
		while(panTimer) {
			float t = Easing.EaseOutCubic(0, 1, panTimer.progress);
			panOffset = Math.Lerp(startOffset, targetOffset, t);
			yield return null;
		}
		// Snaps to the exact target and releases the block; this write skips the PanOffset clamp,
		// so an out-of-limit target is pulled in afterwards by UpdatePan.
		panOffset = targetOffset;
		blockPan = false;
	}

	public void ZoomAnimated(float targetZoom, bool isBlocking = false) {
		if(blockZoom) return;

		blockZoom = isBlocking;
		StopCoroutine("AnimateZoomLevel");
		StartCoroutine("AnimateZoomLevel", targetZoom);
	}

	private IEnumerator AnimateZoomLevel(float targetZoom) {
		float startZoom = ZoomLevel;
		Timer zoomTimer = new Timer(AnimatedZoomDuration, UseRealTime);
		while(zoomTimer) {
			float t = Easing.EaseOutCubic(0, 1, zoomTimer.progress);
			// Writes the field directly, skipping the ZoomLevel clamp and the zoomed flag, so
			// targets outside 0..1 are still eased back by UpdateZoom.
			zoomLevel = Math.Lerp(startZoom, targetZoom, t);
			yield return null;
		}
		zoomLevel = targetZoom;
		blockZoom = false;
	}
	#endregion

	#region sublcasses and gizmos

	protected void OnDrawGizmosSelected() {
		Color initialColor = Gizmos.color;

		// Awake does not run in edit mode, so the transform is cached here before the limit poses
		// are computed.
		this.trans = this.transform;
		
		//Draw near and far limits
		CameraPositioning camPos = new CameraPositioning();
		DrawCameraGizmos(CalculateCameraPositionAndRotation(0, camPos));
		DrawCameraGizmos(CalculateCameraPositionAndRotation(1, camPos));

		//Draw panning limit
		PanLimit panLimit = PanningLimit;
		if(panLimit != null) {
			panLimit.DrawGizmos();
		}

		//Draw pan offset
		Gizmos.color = initialColor * Color.blue;
		Gizmos.DrawWireSphere(PanOffset, 0.5f);

		Gizmos.color = initialColor;
	}

	void DrawCameraGizmos(CameraPositioning camPos) {
		Color initialColor = Gizmos.color;
		Gizmos.color = initialColor	 * new Color(1, 1, 1, 0.1f);
		Gizmos.DrawLine(camPos.position, camPos.rotation * Vector3.forward * 999999);

		// The red, green and blue rays show the pose's right, up and forward axes, each
		// gizmosScale long.
		Gizmos.color = initialColor * Color.red;
		Gizmos.DrawRay(camPos.position, camPos.rotation * Vector3.right * gizmosScale);
		Gizmos.color = initialColor * Color.green;
		Gizmos.DrawRay(camPos.position, camPos.rotation * Vector3.up * gizmosScale);
		Gizmos.color = initialColor * Color.blue;
		Gizmos.DrawRay(camPos.position, camPos.rotation * Vector3.forward * gizmosScale);
		Gizmos.color = initialColor;
	}

	[Serializable]
	public abstract class Limit {
		[SerializeField]
		private float maxStretchAmount = 0.1f;
		/// <summary>
		/// The setter keeps the amount in 0..1; for zoom it is in zoom-level units, and for
		/// BoundsPanLimit it is world units added to the box size.
		/// </summary>
		public float MaxStretchAmount { get { return this.maxStretchAmount; } set { this.maxStretchAmount = Mathf.Clamp01(value); } }

		[SerializeField]
		private float stretchStrength = 5f;
		public float StretchStrength { get { return this.stretchStrength; } set { this.stretchStrength = value; } }
	}

	[Serializable]
	public class CameraLimit : Limit {

		[SerializeField]
		private Vector3 position;
		public Vector3 Position { get { return this.position; } set { this.position = value; } }

		[SerializeField]
		public Vector3 rotation;
		/// <summary>
		/// Stored as Euler angles in degrees; the property converts them to and from a quaternion.
		/// </summary>
		public Quaternion Rotation { get { return Quaternion.Euler(rotation); } set { rotation = value.eulerAngles; } }

		[SerializeField]
		private float fieldOfView = 60;
		public float FieldOfView { get { return this.fieldOfView; } set { this.fieldOfView = value; } }
	}

	[Serializable]
	public abstract class PanLimit : Limit {

		/// <summary>
		/// A max of true asks for the limit grown by MaxStretchAmount, and false asks for the plain
		/// limit.
		/// </summary>
		public abstract Vector3 Clamp(Vector3 point, bool max);

		#region variables

		[SerializeField]
		private bool enabled;
		public bool Enabled { get { return this.enabled; } set { this.enabled = value; } }

		#endregion

		public virtual void DrawGizmos() {
		}
	}
	#endregion
}
