/*
 * Shares an image to Facebook, one upload at a time. ShareImage sets IsBusy and passes a wrapper
 * callback into AuthorizeUpload. AuthorizeUpload opens the shared FacebookSession if it is not
 * active, then checks the publish permissions and requests them if they are insufficient. It then
 * JPEG-encodes the texture and hands the bytes to the subclass's UploadData. The wrapper clears
 * IsBusy on every outcome before forwarding the result.
 */
using System;
using UnityEngine;

/// <summary>
/// Base class for implementations of the Facebook upload image renderer.
/// </summary>
public abstract class FacebookImageSharer : ImageSharer
{
	public bool IsBusy { get; protected set; }

	public static readonly string[] UPLOAD_PERMISSIONS = new string[] {
		"publish_actions"
	};

	protected const float IMAGE_QUALITY = 75f;

	public override void ShareImage (Texture2D image, string text, Action<WebError> callback)
	{
		// A second call during an upload fails at once with GenericError. The upload in flight
		// keeps its own callback.
		if (IsBusy) {
			Debug.LogWarning ("[FACEBOOK] Unable to share image. Another image is still being uploaded.");
			if (callback != null) {
				callback (WebErrorLookup.ErrorFromCode (WebError.ErrorCode.GenericError));
			}
			return;
		}
 
		Debug.Log ("[FACEBOOK] Start sharing image");
		IsBusy = true;
		// IsBusy stays true until this wrapper runs. So an UploadData override that never invokes
		// its callback leaves sharing blocked.
		AuthorizeUpload (UPLOAD_PERMISSIONS, image, text, (code) => {
			IsBusy = false;
			if (callback != null) {
				callback (code);
			}
		});
	}

	private void AuthorizeUpload (string[] permissions, Texture2D image, string text, Action<WebError> callback)
	{
		// if we don't have permissions already, ask for them
		if (UserData.FacebookSession.Instance.IsActive) {
			UserData.FacebookSession.Instance.CheckPermissions (permissions, (checkError) => {
				if (!checkError) { // no error
					UploadImage (image, text, callback);
				} else if (checkError.code == WebError.ErrorCode.InsufficientPermissions) {
					// we need more permission
					UserData.FacebookSession.Instance.RequestPublishPermissions (permissions, (reqError) => {
						if (!reqError) { // no error
							UploadImage (image, text, callback);
						} else {
							callback (reqError);
						}
					});
				} else { // any other error!
					callback (checkError);
				}
			});
		} else {
			// After a successful login this re-enters AuthorizeUpload, so the now-active session
			// takes the permission-check branch. A refused login reports GenericError rather than
			// the session's own error.
			UserData.FacebookSession.Instance.Open ((error) => {
				if (!error) { // no error
					this.AuthorizeUpload (permissions, image, text, callback);
				} else {
					Debug.LogWarning ("[FACEBOOK] Unable to upload image. User refused to login to Facebook.");
					if (callback != null) {
						callback (WebErrorLookup.ErrorFromCode (WebError.ErrorCode.GenericError));
					}
				}
			});
		}
	}

	private void UploadImage (Texture2D imageToUpload, string textToUpload, Action<WebError> callback)
	{
		byte[] data = EncodeImage (imageToUpload);
		UploadData (data, textToUpload, callback);
	}

	protected static byte[] EncodeImage (Texture2D image)
	{
		JPGEncoder encoder = new JPGEncoder (image, IMAGE_QUALITY);
		encoder.DoEncoding ();

		return encoder.GetBytes ();
	}

	/// <summary>
	/// Subclasses receive JPEG bytes from EncodeImage and report completion through callback, with
	/// null meaning success.
	/// </summary>
	protected abstract void UploadData (byte[] image, string text, Action<WebError> callback);
}
