using System;
using UnityEngine;

/// <summary>
/// A request to show a popup; of several waiting requests the one with the highest priority is
/// shown first, equal priorities in the order they came.
/// </summary>
public abstract class PopupRequest
{
	public readonly StringItem Title;
	public readonly StringItem Description;
	public readonly int Priority;

	protected PopupRequest(StringItem title, StringItem description, int priority)
	{
		Title = title;
		Description = description;
		Priority = priority;
	}
}

/// <summary>
/// A message with one button that closes it.
/// </summary>
public class InfoPopupRequest : PopupRequest
{
	public readonly Action OnClose;

	public InfoPopupRequest(StringItem title, StringItem description, Action onClose = null, int priority = 0) : base(title, description, priority)
	{
		OnClose = onClose;
	}
}

/// <summary>
/// A question with a confirm and a cancel button.
/// </summary>
public class ConfirmCancelPopupRequest : PopupRequest
{
	public readonly Action OnConfirm;
	public readonly Action OnCancel;

	public ConfirmCancelPopupRequest(StringItem title, StringItem description, Action onConfirm, Action onCancel, int priority = 0) : base(title, description, priority)
	{
		OnConfirm = onConfirm;
		OnCancel = onCancel;
	}
}

/// <summary>
/// Offers a screenshot of the player's solar system for sharing.
/// </summary>
public class ShareSolarSystemPopupRequest : PopupRequest
{
	public readonly Texture2D ScreenshotData;
	public readonly string Link;
	public readonly UserData.SocialPlatformId SharePlatform;
	private readonly Action onClose;

	public ShareSolarSystemPopupRequest(Texture2D screenshotData, string link, UserData.SocialPlatformId sharePlatform, Action onClose, int priority) : base(null, null, priority)
	{
		ScreenshotData = screenshotData;
		Link = link;
		SharePlatform = sharePlatform;
		this.onClose = onClose;
	}

	public void InvokeOnClose()
	{
		if (onClose != null)
		{
			onClose();
		}
	}
}
