/*
 * Starts the Upsight SDK once with the configured Android token and secret and sends an app-open
 * request; later calls do nothing. After initialization, each resume from pause sends another
 * app-open request.
 */
using UnityEngine;

public class UpsightInitializer : Initializer {

	public static bool Initialized { get; private set; }
	public override bool Finished { get { return Initialized; } }
	public override void Initialize() { RequireInitializedSdk(); }

	public static void RequireInitializedSdk() {
		if (!Initialized) {
			Upsight.init(Configuration.UpsightAndroidAppToken, Configuration.UpsightAndroidAppSecret, null);
			// The flag is set before requestAppOpen, so a call re-entering from there won't
			// initialize twice.
			Initialized = true;
			Debug.Log("[UPSIGHT] SDK Initialized.");

			Upsight.requestAppOpen();
		}
	}

	protected void OnApplicationPause(bool paused) {
		if (!paused && Initialized) {
			Upsight.requestAppOpen();
		}
	}

}
