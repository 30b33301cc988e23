using System;
using UnityEngine;

/// <summary>
/// The screen of a popup: it is given the request it shows and reports when the player closed it.
/// </summary>
public class PopupScreen : MonoBehaviour
{
	[SerializeField]
	private UILabel titleLabel;
	[SerializeField]
	private UILabel descriptionLabel;

	public event Action onFinished = () => { };

	public PopupRequest Request { get; private set; }

	public virtual void Initialize(PopupRequest request)
	{
		Request = request;
		if (titleLabel != null)
		{
			titleLabel.text = request.Title;
		}
		if (descriptionLabel != null)
		{
			descriptionLabel.text = request.Description;
		}
	}

	protected void OnFinish()
	{
		onFinished();
	}
}

/// <summary>
/// Shows an InfoPopupRequest; its button closes it.
/// </summary>
public class ScreenPopupInfo : PopupScreen
{
	public void Close()
	{
		OnFinish();
		Action onClose = ((InfoPopupRequest)Request).OnClose;
		if (onClose != null)
		{
			onClose();
		}
	}
}

/// <summary>
/// Shows a ConfirmCancelPopupRequest; either button closes it.
/// </summary>
public class ScreenPopupConfirmCancel : PopupScreen
{
	public void Confirm()
	{
		Answer(((ConfirmCancelPopupRequest)Request).OnConfirm);
	}

	public void Cancel()
	{
		Answer(((ConfirmCancelPopupRequest)Request).OnCancel);
	}

	private void Answer(Action answer)
	{
		OnFinish();
		if (answer != null)
		{
			answer();
		}
	}
}
