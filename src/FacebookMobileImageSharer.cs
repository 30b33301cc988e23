using System;

/// <summary>
/// Implementation of the Facebook image uploader renderer for Android and iOS platforms.
/// </summary>
public class FacebookMobileImageSharer : FacebookImageSharer
{
	protected override void UploadData (byte[] image, string text, Action<WebError> callback)
	{
		Facebook.instance.postImage (image, text, (error, data) => {
			// Any non-empty error string maps to GenericError. The response data is ignored.
			WebError resultError = string.IsNullOrEmpty (error) ? null : WebErrorLookup.ErrorFromCode (WebError.ErrorCode.GenericError);

			if (callback != null) {
				callback (resultError);
			}
		});
	}
}
