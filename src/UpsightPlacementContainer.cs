/*
 * Shows one Upsight content placement on request and draws a fading, tinted full-screen quad
 * behind it while the content displays. A static flag lets only one container at a time have a
 * placement pending or shown. After a close, a shared timer and this container's own timer must
 * both expire before TryDisplay shows again. Display subscribes to the SDK's dismiss, failure and
 * will-display events, waits out any popup, then sends the request. Close unsubscribes, fades out,
 * replaces both timers and preloads again when autoPreloadNext is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UpsightPlacementContainer : MonoBehaviour {
	/// <summary>
	/// Wait applied to every container after any placement closes, since Close replaces the shared
	/// timer with one of this length.
	/// </summary>
	private const float GLOBAL_TIMEOUT = 5f;
	
	private static Timer globalTimeoutTimer;
	/// <summary>
	/// Shared by all containers, so only one placement is pending or shown at a time.
	/// </summary>
	private static bool placementActive;
	
	[SerializeField] private string placementId;
	[SerializeField] private bool autoPreloadNext = true;
	[SerializeField] private float timeout;
	[SerializeField] private Color backgroundColor;

	private Timer timeoutTimer;
	private bool hasPreloaded;
	/// <summary>
	/// True from Display until Close; OnDestroy uses it to know whether the events are still
	/// subscribed.
	/// </summary>
	private bool displaying;
	/// <summary>
	/// Background opacity from 0 to 1, driven by FadeAlpha; it scales the configured colour's
	/// alpha.
	/// </summary>
	private float alpha;

	private static Material _backgroundMaterial;
	public static Material backgroundMaterial {
		get {
			if (_backgroundMaterial == null) {
				// Built once from inline shader source with depth writes and depth tests off and
				// alpha blending on, so the quad draws over everything in its vertex colour.
				_backgroundMaterial = new Material(@"
					Shader ""Hidden/GUIVTX"" 
					{
						SubShader 
						{
							ZWrite Off
							ZTest Always
							BindChannels { Bind ""Vertex"", vertex Bind ""Color"", color } 
							Blend SrcAlpha OneMinusSrcAlpha
							Pass { SetTexture [_] { combine primary } }
						}
					}");
			}
			return _backgroundMaterial;
		}
	}

	protected void Awake() {
		if (autoPreloadNext) { Preload(); }
	}

	/// <summary>
	/// A placement still pending or shown when the container goes lets go of the shared events and
	/// of the active flag, so later placements can show.
	/// </summary>
	protected void OnDestroy() {
		if (displaying) {
			UpsightManager.contentDismissedEvent -= OnPlacementClosed;
			UpsightManager.contentRequestFailedEvent -= OnPlacementClosed;
			UpsightManager.contentWillDisplayEvent -= OnContentDisplaying;
			placementActive = false;
		}
	}

	#region UI Drawing

	protected void OnGUI() {
		// Drawing only on Repaint keeps the quad from being issued again for the layout and input
		// events that also reach OnGUI.
		if (alpha > 0f && Event.current.type == EventType.Repaint) {
			DrawBackground();
		}
	}

	#endregion

	#region Definition

	public void Preload() {
		// RequireInitializedSdk returns at once when the SDK is already up, so calling it on every
		// Preload costs nothing.
		UpsightInitializer.RequireInitializedSdk();

		// hasPreloaded turns repeat calls into no-ops until Display clears it.
		if (!hasPreloaded) {
			Upsight.preloadContentRequest(placementId, null);
			hasPreloaded = true;
			Debug.Log(string.Format("[UPSIGHT] Preloading placement '{0}'", placementId));
		}
	}

	public bool TryDisplay() {
		UpsightInitializer.RequireInitializedSdk();

		Debug.Log(string.Format("[UPSIGHT] Testing placement display '{0}' - Timer: {1:N2}/{2:N2}",
			placementId, timeoutTimer.time, timeoutTimer.duration));

		// All three must hold: no placement is active in any container, and both the shared wait
		// and this container's own wait have run out.
		if (!placementActive && globalTimeoutTimer.expired && timeoutTimer.expired) {
			StartCoroutine(Display());
			return true;
		}
	
		return false;
	}

	private IEnumerator Display() {
		// Hook the dismissal and failure events so the placement can always be cleaned up.
		UpsightManager.contentDismissedEvent += OnPlacementClosed;
		UpsightManager.contentRequestFailedEvent += OnPlacementClosed;
		UpsightManager.contentWillDisplayEvent += OnContentDisplaying;

		// Set before waiting, so no other container can start while this one waits for a popup to
		// close.
		placementActive = true;
		displaying = true;

		// Wait until no popup is active before sending the content request.
		while (GUINodes.PopupState.PopupActive) { yield return null; }
	
		Upsight.sendContentRequest(placementId, true, true, null);
		Debug.Log(string.Format("[UPSIGHT] Display placement '{0}'", placementId));

		// Consume the preload flag.
		// We'll either auto-preload the next, or suffer a display delay.
		hasPreloaded = false;
	}
	
	private void OnContentDisplaying(string id) {
		FadeInBackground();
	}

	private void OnPlacementClosed(string id, string reason) {
		// The events reach every subscribed listener, so only an event for this placement ID,
		// compared ignoring case, closes it.
		if (id.Equals(this.placementId, System.StringComparison.OrdinalIgnoreCase)) {
			Close();
			Debug.Log(string.Format("[UPSIGHT] Placement closed '{0}': {1}", id, reason));
		}
	}

	protected void Close() {
		UpsightManager.contentDismissedEvent -= OnPlacementClosed;
		UpsightManager.contentRequestFailedEvent -= OnPlacementClosed;
		UpsightManager.contentWillDisplayEvent -= OnContentDisplaying;
	
		FadeOutBackground();

		placementActive = false;
		displaying = false;
		// Fresh timers of GLOBAL_TIMEOUT and timeout replace the old ones here, and TryDisplay
		// checks both.
		globalTimeoutTimer = new Timer(GLOBAL_TIMEOUT, true);
		timeoutTimer = new Timer(timeout, true);

		if (autoPreloadNext) { Preload(); }
	}

	private void DrawBackground() {
		backgroundMaterial.SetPass(0);
		// Multiplying by alpha fades the configured colour; a colour alpha of 0.8 at fade 0.5
		// draws at 0.4.
		Color backgroundColor = new Color(this.backgroundColor.r, this.backgroundColor.g, this.backgroundColor.b,
			this.backgroundColor.a * alpha);
	
		GL.PushMatrix();
		// LoadOrtho maps 0 to 1 onto the full screen, so these four corners cover all of it.
		GL.LoadOrtho();
		GL.Begin(GL.QUADS);
		GL.Color(backgroundColor);
		GL.Vertex3(0f, 1f, 0f); // TL
		GL.Vertex3(1f, 1f, 0f); // TR
		GL.Vertex3(1f, 0f, 0f); // BR
		GL.Vertex3(0f, 0f, 0f); // BL
		GL.End();
		GL.PopMatrix();
	}
	
	private void DrawEditorOverlay() {
		GUI.color = new Color(1f, 1f, 1f, alpha);
	
		const float WIDTH = 250f;
		const float HEIGHT = 25f;
		Rect rect = new Rect((Screen.width - WIDTH) / 2f, (Screen.height - HEIGHT) / 2f,
			WIDTH, HEIGHT);
		GUI.Box(rect, "UPSIGHT PLACEMENT");

		rect = new Rect(0, 0, Screen.width, Screen.height);
		if (GUI.Button(rect, string.Empty, GUI.skin.label)) {
			OnPlacementClosed(placementId, "Editor click");
		}

		GUI.color = Color.white;
	}

	#endregion

	#region Background Fade

	protected void FadeInBackground() {
		// Stopping by name first lets a fade-out started during a fade-in take over from the
		// current alpha, so the two don't run together.
		StopCoroutine("FadeAlpha");
		StartCoroutine("FadeAlpha", 1f);
	}

	protected void FadeOutBackground() {
		StopCoroutine("FadeAlpha");
		StartCoroutine("FadeAlpha", 0f);
	}

	private IEnumerator FadeAlpha(float to) {
		float from = alpha;
		// Duration scales with the distance to cover: a fade from 0 to 1 takes 0.15, and a fade
		// from 0.4 to 0 takes 0.06.
		float duration = Mathf.Abs(to - from) * 0.15f;
		Timer t = new Timer(duration, true);

		while (t) {
			alpha = Mathf.Lerp(from, to, t.progress);
			yield return null;
		}

		// Snaps to the target after the loop so the last frame's lerp value can't leave alpha
		// short of it.
		alpha = to;
	}

	#endregion

}
