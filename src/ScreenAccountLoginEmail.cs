/*
 * Submit checks both fields, starts the login and shows the overlay until LoginHandler hides it. A
 * login that succeeds, at once or after the conflict popup, announces itself and moves the account
 * machine on.
 */
using GUINodes;
using UnityEngine;

/// <summary>
/// Login screen: signs in with email and password; a failure is reported in a popup that offers
/// to try again.
/// </summary>
public class ScreenAccountLoginEmail : ScreenInterstellar
{
	[SerializeField]
	private UIInput emailInput;

	[SerializeField]
	private UIInput passwordInput;

	[SerializeField]
	private SerializedString errorEmptyFields;

	[SerializeField]
	private SerializedString errorLogin;

	[SerializeField]
	private UIButton submitButton;

	protected override void Awake()
	{
		base.Awake();
		submitButton.onClick += Submit;
		// Tab in the email field moves to the password field.
		emailInput.selectOnTab = passwordInput.gameObject;
	}

	public void Submit()
	{
		if (string.IsNullOrEmpty(emailInput.value) || string.IsNullOrEmpty(passwordInput.value))
		{
			ShowInfoPopup(null, errorEmptyFields, null);
			return;
		}
		InterstellarProfileManager.LoginEmail(emailInput.value, passwordInput.value, LoginHandler);
		ShowOverlay();
	}

	private void LoginHandler(WebError error, LoginResult result)
	{
		HideOverlay();
		if (error)
		{
			// Retry calls Submit again with whatever the fields hold at that moment.
			ShowAccountErrorPopup(error, errorLogin, Submit, null);
		}
		else if (result.HasConflict)
		{
			// OnLoginSuccessful waits until the player answers the conflict popup, whichever
			// answer it is.
			ShowLoginConflictPopup(result, OnLoginSuccessful);
		}
		else
		{
			OnLoginSuccessful();
		}
	}

	/// <summary>
	/// The login event goes out before the account machine moves on.
	/// </summary>
	private void OnLoginSuccessful()
	{
		GameEvents.Invoke(new LoginEndedEvent(true));
		SendUIEvent(GUINodesMachineType.ACCOUNT, new ToWaitConditionEvent());
	}
}
