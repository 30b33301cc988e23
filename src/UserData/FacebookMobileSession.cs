/*
 * Signs a player in to Facebook through the Prime31 plugin. Open and both permission requests go
 * through Login, which listens to the plugin's two login events for a single answer and then loads
 * the user. TryOpen only loads a user when the plugin still holds a valid session. Every path that
 * reaches OnUserLoaded clears IsBusy, sets User and reports to the callback.
 */
using System;
using Prime31;

namespace UserData
{
	/// <summary>
	/// Facebook session of the Android and iOS builds, through the Prime31 plugin.
	/// </summary>
	public class FacebookMobileSession : FacebookPrimeSession
	{
		public override void Open (Action<WebError> callback)
		{
			RequestReadPermissions (loginPermissions, callback);
		}

		public override void TryOpen (Action<WebError> callback)
		{
			// Without a valid plugin session nothing is shown to the player: the callback gets a
			// generic error at once, and IsBusy and User stay as they were.
			if (FacebookCombo.isSessionValid ()) {
				IsBusy = true;
				LoadUser ((error, user) => OnUserLoaded (error, user, callback));
			} else if (callback != null) {
				callback (WebErrorLookup.ErrorFromCode (WebError.ErrorCode.GenericError));
			}
		}

		public override void Close (Action<WebError> callback)
		{
			FacebookCombo.logout ();
			// Clearing User makes IsActive false. The callback gets a null error right away,
			// without waiting for any answer from the plugin.
			User = null;
			Log ("Logged out");
			if (callback != null) {
				callback (null);
			}
		}

		public override void RequestReadPermissions (string[] permissions, Action<WebError> callback)
		{
			Login (() => FacebookCombo.loginWithReadPermissions (permissions), callback);
		}

		public override void RequestPublishPermissions (string[] permissions, Action<WebError> callback)
		{
			Login (() => FacebookCombo.loginWithPublishPermissions (permissions), callback);
		}

		/// <summary>
		/// The plugin answers a login with one of its two events; the user is then read from Facebook.
		/// </summary>
		private void Login (Action login, Action<WebError> callback)
		{
			IsBusy = true;
			// Both handlers are declared as null first so that each lambda can refer to itself and
			// to the other. Whichever event fires first removes both, so a later login cannot call
			// this callback a second time.
			Action opened = null;
			Action<P31Error> failed = null;
			opened = () => {
				FacebookManager.sessionOpenedEvent -= opened;
				FacebookManager.loginFailedEvent -= failed;
				LoadUser ((error, user) => OnUserLoaded (error, user, callback));
			};
			failed = (error) => {
				FacebookManager.sessionOpenedEvent -= opened;
				FacebookManager.loginFailedEvent -= failed;
				Log ("Login failed: " + error.message);
				// A failed login ends the same way as a loaded user: IsBusy is cleared and User is
				// set to null.
				OnUserLoaded (WebErrorLookup.ErrorFromCode (WebError.ErrorCode.GenericError), null, callback);
			};
			FacebookManager.sessionOpenedEvent += opened;
			FacebookManager.loginFailedEvent += failed;
			login ();
		}

		private void OnUserLoaded (WebError error, SocialUser user, Action<WebError> callback)
		{
			// This runs on success and on failure alike, so IsBusy never stays set after a
			// finished login. User takes whatever user arrived, so IsActive follows it.
			IsBusy = false;
			User = user;
			if (callback != null) {
				callback (error);
			}
		}
	}
}
