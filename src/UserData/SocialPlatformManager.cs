using System;
using System.Collections.Generic;
using SLinq;

namespace UserData
{
	/// <summary>
	/// Manages all platforms that the game can log users in with (the SocialPlatformId enum represents a login id).
	/// </summary>
	public static class SocialPlatformManager
	{
		/// <summary>
		/// Built on first access, with one shared platform instance per id.
		/// </summary>
		static Dictionary<SocialPlatformId, SocialPlatform> socialPlatforms;

		/// <summary>
		/// All registered social platforms available on the current game.
		/// </summary>
		static Dictionary<SocialPlatformId, SocialPlatform> SocialPlatforms
		{
			get
			{
				if(socialPlatforms == null)
				{
					socialPlatforms = new Dictionary<SocialPlatformId, SocialPlatform>()
					{
						{ SocialPlatformId.facebook, new FacebookPlatform() },
					};
				}

				return socialPlatforms;
			}
		}

		/// <summary>
		/// List available (supported and enabled) social platforms on the current application.
		/// </summary>
		/// <value>The available platforms.</value>
		public static IEnumerable<SocialPlatform> AvailablePlatforms
		{
			get
			{
				// Disabled platforms are dropped through GetPlatform. Evaluation is lazy, so the
				// settings are read each time this is enumerated.
				return SocialPlatforms.Keys
					.Select(id => GetPlatform(id))
					.Where(platform => platform != null);
			}
		}

		/// <summary>
		/// Checks whether a platform is supported by this game and enabled.
		/// </summary>
		/// <returns><c>true</c>, if the platform with the given id is attached to the game and available, <c>false</c> otherwise.</returns>
		/// <param name="includeDisabled">True to ignore whether the platform is enabled or disabled (default false).</param>
		public static bool IsPlatformSupported (SocialPlatformId platform, bool includeDisabled = false)
		{
			// includeDisabled skips only the enabled check. The id must still be registered.
			if (!IsPlatformEnabled (platform) && !includeDisabled) {
				return false;
			}

			return SocialPlatforms.ContainsKey (platform);
		}

		/// <summary>
		/// An enable_&lt;name&gt; setting takes priority over disable_&lt;name&gt;. With neither
		/// setting present, the platform counts as enabled. For facebook the keys are
		/// "enable_facebook" and "disable_facebook".
		/// </summary>
		private static bool IsPlatformEnabled (SocialPlatformId platform)
		{
			string platformName = platform.ToString ().ToLower ();

			if (Localization.HasTranslation ("settings", string.Format ("enable_{0}", platformName))) {
				return (bool)new Localization.Bool ("settings", string.Format ("enable_{0}", platformName), false);
            }
            if (Localization.HasTranslation ("settings", string.Format ("disable_{0}", platformName))) {
                return !(bool)new Localization.Bool ("settings", string.Format ("disable_{0}", platformName), false);
            }

            return true;
        }

		/// <summary>
		/// Gets a platform, if any is available, with the specified ID.
		/// </summary>
		/// <returns>The platform instance.</returns>
		/// <param name="id">Social platform ID to search.</param>
		/// <param name="includeDisabled">True to include this if disabled (default false).</param>
		public static SocialPlatform GetPlatform (SocialPlatformId id, bool includeDisabled = false)
		{
			SocialPlatform platform;
			if (SocialPlatforms.TryGetValue (id, out platform)) {
				return (IsPlatformSupported (id, includeDisabled)) ? platform : null;
			} else {
				return null;
			}
		}

		public static SocialUser GetUser ()
		{
			SocialPlatform platform = GetLoggedInPlatform ();
			return platform == null ? null : platform.Session.User;
		}

		public static SocialPlatform GetLoggedInPlatform ()
		{
			foreach (SocialPlatform platform in SocialPlatforms.Values) {
				// Returns the first enabled platform with an active session, in dictionary
				// enumeration order.
				if (SocialPlatformManager.IsPlatformSupported (platform.PlatformId) && platform.Session != null && platform.Session.IsActive) {
					// found one!
					return platform;
				}
			}

			return null;
		}

		/// <summary>
		/// Login current social platforms.
		/// </summary>
		/// <param name="callback">Call back.</param>
		public static void AutoLogin (Action<SocialPlatform> callback = null)
		{
			// Tries every available platform in turn, sharing one enumerator.
			TryLogin (AvailablePlatforms.GetEnumerator (), callback);
		}

		/// <summary>
		/// Keeps going after a success so every platform tries to open, but the callback fires only
		/// for the first success. It gets null after all were tried only if none succeeded.
		/// </summary>
		private static void TryLogin (IEnumerator<SocialPlatform> platforms, Action<SocialPlatform> callback)
		{
			if (platforms.MoveNext ()) {
				platforms.Current.Session.TryOpen ((error) => {
					if (!error) {
						if (callback != null) {
							callback (platforms.Current);
							callback = null;
						}
					}
					TryLogin (platforms, callback);
				
				});
			} else {
				if (callback != null) {
					callback (null);
				}
			}
		}

	}
}
