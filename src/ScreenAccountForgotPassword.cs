using GUINodes;
using UnityEngine;

/// <summary>
/// Asks the web service to mail a password reset to the email typed, then goes back to the login.
/// </summary>
public class ScreenAccountForgotPassword : ScreenInterstellar
{
	[SerializeField]
	private UIInput emailInput;

	[SerializeField]
	private SerializedString errorEmptyFields;

	[SerializeField]
	private SerializedString successSent;

	[SerializeField]
	private UIButton submitButton;

	protected override void Awake()
	{
		base.Awake();
		submitButton.onClick += Submit;
	}

	public void Submit()
	{
		if (string.IsNullOrEmpty(emailInput.value))
		{
			ShowInfoPopup(null, errorEmptyFields, null);
			return;
		}
		WebService.WebServiceClient.SendPasswordReset(emailInput.value, ResetHandler);
		ShowOverlay();
	}

	private void ResetHandler(WebError error)
	{
		HideOverlay();
		if (error)
		{
			ShowWebErrorRetryPopup(error, Submit);
		}
		else
		{
			ShowInfoPopup(null, successSent, () => SendUIEvent(GUINodesMachineType.ACCOUNT, new PreviousScreenEvent()));
		}
	}
}
