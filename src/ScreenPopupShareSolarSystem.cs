/*
 * Shows a screenshot in a popup and lets the user either post it with a typed message to a social
 * platform or write it to the device gallery. Initialize stores the request, shows its texture and
 * subscribes to login events. Close finishes the popup, unsubscribes and destroys the texture.
 * Sharing requires a registered profile: otherwise the account flow opens, and a later successful
 * login calls Share again. Share and Save show an overlay while they work; their handlers hide it,
 * then show a result popup one priority above the request.
 */
using static Localization;
using GUINodes;
using UnityEngine;
using Fan;
using System.IO;
using UserData;
public class ScreenPopupShareSolarSystem : PopupScreen {
	#region Inspector
	[SerializeField] UITexture screenshotTexture;
	[SerializeField] UILabel inputField;
	#endregion

	/// <summary>
	/// Set in Initialize and read by every other method, so Initialize must run before any of them.
	/// </summary>
	ShareSolarSystemPopupRequest shareRequest;

	// React when the user logs in while sharing.
	public override void Initialize (PopupRequest request) {
		base.Initialize (request);
		GameEvents.Subscribe<LoginEndedEvent>(OnShareLoginEnded);
		shareRequest = (ShareSolarSystemPopupRequest)request;
		screenshotTexture.mainTexture = shareRequest.ScreenshotData;
	}

	public void Close () {
		OnFinish();
		GameEvents.Unsubscribe<LoginEndedEvent>(OnShareLoginEnded);
		// The texture is destroyed last, so Share and Save must not run after Close.
		GameObject.Destroy(shareRequest.ScreenshotData);
	}

	public void Share () {
		if (shareRequest == null) Debug.Log ("[ScreenPopupShareSolarSystem] shareRequest == null");
		if (InterstellarProfileManager.CurrentSaveGame.Profile.IsRegistered) {
			SocialPlatformId platformType = shareRequest.SharePlatform;
			SocialPlatform platform = SocialPlatformManager.GetPlatform (platformType, false);
			if (platform == null) {
				Debug.LogError (string.Format ("[SHARE] Unable to share. Platform {0} is not supported.", platformType));
				// An unsupported platform closes the popup at once, without an overlay or an error
				// popup.
				Close ();
				return;
			}

			ScreenInterstellar.ShowOverlay ();

			string message = inputField.localizedText;
			
			Debug.Log (string.Format ("[SHARE] Send screenshot to {0} with text '{1}'", platformType, message));
			// A guest's system has no link until the login that resumes the share gives it one.
			platform.ShareImage (shareRequest.ScreenshotData, message, shareRequest.Link ?? InterstellarProfileManager.CurrentSaveGame.Profile.BasicSolarSystem.Link, OnScreenshotShared);
		}
		else {
			// The subscription made in Initialize resumes the share once this login succeeds.
			UnitySingleton<GUINodesMachineEventSystem>.Instance.InvokeUIEvent<NextScreenEvent>(GUINodesMachineType.ACCOUNT, new NextScreenEvent());
		}
	}

	private void OnShareLoginEnded (LoginEndedEvent evt) {
		// A login that ends without LoggedIn leaves the popup as it is.
		if (evt.LoggedIn)
			Share();
	}

	private void OnScreenshotShared (WebError error) {
		ScreenInterstellar.HideOverlay();
		// The negated WebError is true when the share succeeded.
		if (!error) {
			Debug.Log ("[SHARE] Screenshot shared");
			StringItem textItem = new LocalizedStringItem( "text", "social_share_success", StringItem.Effect.NoEffect );
			ScreenInterstellar.ShowInfoPopup(null, textItem, null, shareRequest.Priority + 1);
		}
		else {
			Debug.LogError (string.Format ("[SHARE] Sharing screenshot failed: {0}", error));
			StringItem textItem = new LocalizedStringItem( "text", "social_share_error", StringItem.Effect.NoEffect );
			// Retry calls Share again; cancel closes the popup and frees the texture.
			ScreenInterstellar.ShowRetryCancelPopup(null, textItem, Share, Close, shareRequest.Priority + 1);
		}
	}

	public void Save () {
		ScreenInterstellar.ShowOverlay();
		byte[] bytes = shareRequest.ScreenshotData.EncodeToPNG();
		// ToFileTime counts 100 ns ticks, so repeated saves get different file names.
		string name = string.Format("scrn_{0}.png", System.DateTime.Now.ToFileTime().ToString());
		string path = Application.persistentDataPath + "/" + name;
		File.WriteAllBytes(path, bytes);
		// The PNG is written to persistentDataPath first, and that path is handed to the Android
		// plugin; its bool result picks the handler.
		bool saveSuccess = EtceteraAndroid.saveImageToGallery(path, name);
		if (saveSuccess)
			OnImageSaveSuccessful();
		else       
        	OnImageSaveFailed("plugin error");
	}

	void OnImageSaveSuccessful() {
		OnSaveFinished();
		Debug.Log("[SAVE] Image saved.");

		StringItem textItem = new LocalizedStringItem( "text", "image_save_success", StringItem.Effect.ForcedUpper );
		ScreenInterstellar.ShowInfoPopup(null, textItem, null, shareRequest.Priority + 1);
	}

	void OnImageSaveFailed(string error = "") {
		OnSaveFinished();
		Debug.Log("[SAVE] Image could not be saved: " + error);
		StringItem textItem = new LocalizedStringItem( "text", "image_save_error", StringItem.Effect.ForcedUpper );
		// Retry runs Save again under a new file name; no cancel handler is passed.
		ScreenInterstellar.ShowRetryCancelPopup(null, textItem, Save, null, shareRequest.Priority + 1);
	}

	void OnSaveFinished() {
		ScreenInterstellar.HideOverlay();
	}
}
