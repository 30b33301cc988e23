/*
 * Runs the new-account form. Awake wires the submit button to Submit and chains tab focus from
 * display name through email and password to the password check field. Submit checks the form
 * locally and only then calls InterstellarProfileManager.RegisterEmail and shows the overlay.
 * RegisterHandler hides the overlay when the reply arrives. Each failed check opens an info popup
 * with its own serialized message, and the first failing check ends validation. On success, any
 * login conflict is resolved first; then a success popup appears, and confirming it raises
 * LoginEndedEvent and moves the ACCOUNT machine on.
 */
using GUINodes;
using P31RestKit;
using System;
using UnityEngine;

public class ScreenAccountNewAccount : ScreenInterstellar
{
	[SerializeField]
	private UIInput displayNameInput;

	[SerializeField]
	private UIInput emailInput;

	[SerializeField]
	private UIInput passwordInput;

	[SerializeField]
	private UIInput passwordCheckInput;

	[SerializeField]
	private SerializedString errorPasswords;

	[SerializeField]
	private SerializedString errorEmtpyFields;

	[SerializeField]
	private SerializedString errorServerOrEmail;

	[SerializeField]
	private SerializedString successServer;

	[SerializeField]
	private SerializedString errorIllegalCharacters;

	[SerializeField]
	private SerializedString errorPasswordContainsSpaces;

	[SerializeField]
	private SerializedString errorPasswordTooShort;

	[SerializeField]
	private SerializedString errorPasswordTooLong;

	[SerializeField]
	private UIButton submitButton;

	protected override void Awake()
	{
		base.Awake();
		submitButton.onClick += delegate
		{
			Submit();
		};
		displayNameInput.selectOnTab = emailInput.gameObject;
		emailInput.selectOnTab = passwordInput.gameObject;
		passwordInput.selectOnTab = passwordCheckInput.gameObject;
	}

	public void Submit()
	{
		if (FormValidated())
		{
			Debug.Log("Valid!");
			// RegisterHandler runs when the reply arrives, and the overlay shown after this call
			// stays up until that handler hides it.
			InterstellarProfileManager.RegisterEmail(emailInput.value, passwordInput.value, displayNameInput.value, RegisterHandler);
			ShowOverlay();
		}
		else
		{
			Debug.Log("inValid!");
		}
	}

	private bool FormValidated()
	{
		Debug.Log($"[{displayNameInput.value}] [{emailInput.value}]");
		bool displayNameMissing = string.IsNullOrEmpty(displayNameInput.value);
		bool emailMissing = string.IsNullOrEmpty(emailInput.value);
		bool passwordMissing = string.IsNullOrEmpty(passwordInput.value);
		bool passwordCheckMissing = string.IsNullOrEmpty(passwordCheckInput.value);
		// Empty fields are checked first, so an empty email with mismatched passwords reports only
		// the empty-field message.
		if (displayNameMissing || emailMissing || passwordMissing || passwordCheckMissing)
		{
			OpenPopup(new InfoPopupRequest(null, errorEmtpyFields));
			return false;
		}
		// An asterisk anywhere in the display name is rejected; this is the only character
		// checked.
		if (displayNameInput.value.Contains("*"))
		{
			OpenPopup(new InfoPopupRequest(null, errorIllegalCharacters));
			return false;
		}
		if (passwordInput.value != passwordCheckInput.value)
		{
			OpenPopup(new InfoPopupRequest(null, errorPasswords));
			return false;
		}
		// Password rules run only after the two entries match; any result other than the three
		// named failures counts as valid.
		InterstellarValidationUtils.PasswordValidity passwordValidity = InterstellarValidationUtils.ValidatePassword(passwordInput.value);
		switch (passwordValidity)
		{
		case InterstellarValidationUtils.PasswordValidity.CONTAINS_SPACES:
			OpenPopup(new InfoPopupRequest(null, errorPasswordContainsSpaces));
			return false;
		case InterstellarValidationUtils.PasswordValidity.TOO_SHORT:
			OpenPopup(new InfoPopupRequest(null, errorPasswordTooShort));
			return false;
		case InterstellarValidationUtils.PasswordValidity.TOO_LONG:
			OpenPopup(new InfoPopupRequest(null, errorPasswordTooLong));
			return false;
		default:
			return true;
		}
	}

	private void OpenPopup(PopupRequest popupRequest)
	{
		UnitySingleton<GUINodesMachineEventSystem>.Instance.InvokePopupEvent(popupRequest);
	}

	private void RegisterHandler(WebError error, LoginResult result)
	{
		ScreenInterstellar.HideOverlay();
		// The error is tested by its truth value; a false value is taken as success.
		if (!error)
		{
			Action onResolved = delegate
			{
				OpenPopup(new InfoPopupRequest(null, successServer, SuccessPopupResonseHandler));
			};
			// onResolved runs either once the conflict popup resolves or at once, so the success
			// popup follows in both paths.
			if (result.HasConflict)
			{
				ShowLoginConflictPopup(result, onResolved);
			}
			else
			{
				onResolved();
			}
		}
		else if (error.code == WebErrorLookup.CODE_INTERNAL_ERROR)
		{
			OpenPopup(new InfoPopupRequest(null, errorServerOrEmail));
		}
		else
		{
			ShowWebErrorRetryPopup(error, Submit);
		}
	}

	private void SuccessPopupResonseHandler()
	{
		// The LoginEndedEvent goes out before the ACCOUNT machine is told to leave this screen.
		GameEvents.Invoke(new LoginEndedEvent(loggedIn: true));
		SendUIEvent(GUINodesMachineType.ACCOUNT, new ToWaitConditionEvent());
	}
}
