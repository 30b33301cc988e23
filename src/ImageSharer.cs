using System;
using UnityEngine;

/// <summary>
/// Defines an social image uploader.
/// </summary>
public abstract class ImageSharer
{
	/// <summary>
	/// Implementations pass null to the callback on success and a WebError on failure.
	/// </summary>
	public abstract void ShareImage (Texture2D image, string text, Action<WebError> callback);
}
