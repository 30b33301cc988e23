using System;

namespace UserData
{
	/// <summary>
	/// Represents an authenticated session with the Facebook platform.
	/// </summary>
	public abstract class FacebookSession : Session
	{
		/// <summary>
		/// Requested at login. Publish permissions are requested separately, when an upload needs
		/// them.
		/// </summary>
		protected static readonly string[] loginPermissions = new string[] {
			"user_friends"
		};

		private static FacebookSession instance;

		/// <summary>
		/// Creates a new instance of a FacebookSession or returns an existing one.
		/// </summary>
		/// <value>A Facebook session.</value>
		public static FacebookSession Instance {
			// Always creates a FacebookMobileSession and initializes it once, on first access.
			// There is no locking, so the first access must not race.
			get {
				if (instance == null) {
					instance = new FacebookMobileSession ();
					instance.Initialize ();
				}

				return instance;
			}
		}

		public abstract void CheckPermissions (string[] permissions, Action<WebError> callback);

		public abstract void RequestReadPermissions (string[] permissions, Action<WebError> callback);

		public abstract void RequestPublishPermissions (string[] permissions, Action<WebError> callback);

		protected virtual void Initialize ()
		{
			Log ("Initializing platform");
		}
	}
}
