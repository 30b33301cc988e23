using System;
using System.Collections;
using GUINodes;
using UnityEngine;

/// <summary>
/// Base of the game's screens: sends the screen's UI events to the GUI machines, animates the
/// screen in and out with the UIAnimationPlayers below it, and shows the shared overlay and popups.
/// </summary>
public class ScreenInterstellar : MonoBehaviour
{
	private const string TEXT_SHEET = "text";

	/// <summary>
	/// True while the loading overlay is requested.
	/// </summary>
	public static bool OverlayShown { get; private set; }

	/// <summary>
	/// The time the screen's animations take to play.
	/// </summary>
	protected float CalculatedTransitionTime
	{
		get
		{
			float longest = 0f;
			foreach (UIAnimationPlayer player in GetComponentsInChildren<UIAnimationPlayer>())
			{
				longest = Mathf.Max(longest, player.duration);
			}
			return longest;
		}
	}

	protected virtual void Awake()
	{
	}

	protected virtual void OnEnable()
	{
	}

	protected virtual void Update()
	{
	}

	public void SendUIEvent(GUINodesMachineType type, GUIEvent evt)
	{
		UnitySingleton<GUINodesMachineEventSystem>.Instance.InvokeUIEvent(type, evt);
	}

	public void SendUIEvent<T>(GUINodesMachineType type, T evt) where T : GUIEvent
	{
		SendUIEvent(type, (GUIEvent)evt);
	}

	/// <summary>
	/// Opens the account screens over this one.
	/// </summary>
	public void ShowAccounts()
	{
		SendUIEvent(GUINodesMachineType.ACCOUNT, new NextScreenEvent());
	}

	protected void AnimateScreenIn()
	{
		Play(UIAnimationPlayer.PlayDirection.Forward);
	}

	protected IEnumerator AnimateScreenOut()
	{
		Play(UIAnimationPlayer.PlayDirection.Backward);
		yield return new WaitForSeconds(CalculatedTransitionTime);
	}

	private void Play(UIAnimationPlayer.PlayDirection direction)
	{
		foreach (UIAnimationPlayer player in GetComponentsInChildren<UIAnimationPlayer>())
		{
			player.Direction = direction;
			player.Play();
		}
	}

	public static void ShowOverlay()
	{
		OverlayShown = true;
	}

	public static void HideOverlay()
	{
		OverlayShown = false;
	}

	public static void ShowInfoPopup(StringItem title, StringItem description, Action onClose, int priority = 0)
	{
		UnitySingleton<GUINodesMachineEventSystem>.Instance.InvokePopupEvent(new InfoPopupRequest(title, description, onClose, priority));
	}

	public static void ShowRetryCancelPopup(StringItem title, StringItem description, Action retry, Action cancel, int priority = 0)
	{
		UnitySingleton<GUINodesMachineEventSystem>.Instance.InvokePopupEvent(new ConfirmCancelPopupRequest(title, description, retry, cancel, priority));
	}

	/// <summary>
	/// Tells what went wrong and offers to try again.
	/// </summary>
	public static void ShowWebErrorRetryPopup(WebError error, Action retry, Action cancel = null, int priority = 0)
	{
		ShowRetryCancelPopup(null, ErrorText(error), retry, cancel, priority);
	}

	/// <summary>
	/// An account action failed: the error and what it meant for the account, with retry and cancel.
	/// </summary>
	public static void ShowAccountErrorPopup(WebError error, StringItem body, Action retry, Action cancel)
	{
		ShowRetryCancelPopup(ErrorText(error), body, retry, cancel);
	}

	/// <summary>
	/// The progress on this device and the account's progress differed: confirm keeps the
	/// account's progress, cancel keeps this device's.
	/// </summary>
	public static void ShowLoginConflictPopup(LoginResult result, Action onResolved)
	{
		ShowRetryCancelPopup(null, new Localization.LocalizedStringItem(TEXT_SHEET, "login_conflict", StringItem.Effect.NoEffect), onResolved, () => {
			InterstellarProfileManager.KeepDeviceProgress(result);
			onResolved();
		});
	}

	/// <summary>
	/// Asks an unregistered player to make an account, and opens the account screens if they agree.
	/// </summary>
	public static void ShowRegistrationRequest()
	{
		ShowRetryCancelPopup(null, new Localization.LocalizedStringItem(TEXT_SHEET, "registrationreminder_register", StringItem.Effect.NoEffect),
			() => UnitySingleton<GUINodesMachineEventSystem>.Instance.InvokeUIEvent(GUINodesMachineType.ACCOUNT, new NextScreenEvent()), null);
	}

	public static void Redirect()
	{
		Redirect(null);
	}

	/// <summary>
	/// Sends the browser to the url, or back to the game's page when there is none.
	/// </summary>
	public static void Redirect(string url)
	{
		Application.OpenURL(string.IsNullOrEmpty(url) ? Configuration.WebServiceUrl : url);
	}

	private static StringItem ErrorText(WebError error)
	{
		return new Localization.LocalizedStringItem(error.translationSheet, error.translationKey, StringItem.Effect.NoEffect);
	}
}
