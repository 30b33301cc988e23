/*
 * Holds a user identity from a social platform or email login, together with a profile picture
 * texture filled asynchronously. Create interns instances in a static dictionary keyed by the
 * identifying fields, returning the existing object for an identical combination. The static
 * constructor registers a Hashtable importer, so JSON decoding goes through the same path. Setting
 * pictureUrl to a new value starts a coroutine that downloads into the user's own texture or falls
 * back to the default icon's pixels. The picture property returns the shared default icon instead
 * whenever public user content is disabled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UserData
{
	public class SocialUser
	{
		/// <summary>
		/// These are matched as substrings anywhere in the URL and with case sensitivity. So
		/// "a.jpg?size=2" passes but "A.JPG" fails.
		/// </summary>
		private static readonly string[] imageExtensions = { ".png", ".jpg", ".jpeg" };
		[JSON.JsonName ("social_platform")]
		public SocialPlatformId socialPlatform = SocialPlatformId.email;
		[JSON.JsonName ("social_id")]
		public string socialId = string.Empty;
		public string name = string.Empty;
		public string email = string.Empty;
		public string password = string.Empty;
		[SerializeField]
		[JSON.JsonName ("picture")]
		string _pictureUrl = string.Empty;
		Texture2D _picture;

		/// <summary>
		/// Create writes entries keyed by GetUserKey, and nothing in this class removes them.
		/// </summary>
		private static Dictionary<string, SocialUser> createdUsers = new Dictionary<string, SocialUser> ();

		static SocialUser ()
		{
			JSON.RegisterImporter<SocialUser, Hashtable> (Create);
		}

		public string pictureUrl {
			get { return _pictureUrl; }
			set {
				// Only a changed value starts a download. For example, a new user whose pictureUrl
				// is "" matches the default "", so no download runs and picture later lazily
				// creates a default copy.
				if (_pictureUrl != value) {
					_pictureUrl = value;
					DownloadPicture (value);
				}
			}
		}

		public Texture2D picture {
			get { 
				// The private copy is created lazily even while public content is disabled, so
				// Download always has a texture of its own to write into.
				if (_picture == null) {
					_picture = CreateUniqueIcon ();
					ObjectDestroyer.Create ();
				}
					
				return PublicUserContentHandler.DisablePublicUserContent ? defaultIcon : _picture;
			}
            private set {
                _picture = value;
                ObjectDestroyer.Create ();
            }
		}

		#region Social User Stuff

		private static Texture2D _defaultIcon;

		/// <summary>
		/// Gets the default icon.
		/// </summary>
		/// <value>The default icon.</value>
		public static Texture2D defaultIcon {
			get {
				if (_defaultIcon == null) {
					_defaultIcon = LoadDefaultIcon ();
				}

				return _defaultIcon; }
		}

		~SocialUser ()
		{
			ObjectDestroyer.DestroyObj (this._picture);
		}

		public bool HasSession ()
		{
			SocialPlatform platform = SocialPlatformManager.GetPlatform (socialPlatform);
			return platform != null && platform.Session != null && platform.Session.IsActive;
		}

		/// <summary>
		/// The password is not part of the key. Two calls that differ only in password return the
		/// first instance, with its first password.
		/// </summary>
		public static SocialUser Create (SocialPlatformId socialPlatform, string socialId, string email, string name, string pictureUrl, string password = null)
		{
			SocialUser createdUser = GetUser (socialPlatform, name, socialId, email, pictureUrl);
			if (createdUser == null) {
				createdUser = new SocialUser {
					socialPlatform = socialPlatform,
					socialId = socialId,
					email = email,
					password = password,
					name = name,
					pictureUrl = pictureUrl,
				};
			

			// Only newly built users are stored; a cache hit returns the existing object
			// unchanged.
			string userKey = GetUserKey (socialPlatform, name, socialId, email, pictureUrl);
			createdUsers [userKey] = createdUser;
			}
			return createdUser;
		}

		public static SocialUser Create (Hashtable data)
		{
			// A missing social_platform or name throws. A missing picture becomes "No picture",
			// which fails IsSupportedImage and gives the user default icon pixels.
			SocialPlatformId socialPlatform = (SocialPlatformId)Enum.Parse (typeof(SocialPlatformId), data ["social_platform"].ToString ());
			string socialId = (data ["social_id"] ?? string.Empty).ToString ();
			string email = (data ["email"] ?? string.Empty).ToString ();
			string password = data.ContainsKey ("password") && data ["password"] != null ? data ["password"].ToString () : null;
			string name = data ["name"].ToString ();
			string pictureUrl = (data ["picture"] ?? "No picture").ToString ();
			return Create (socialPlatform, socialId, email, name, pictureUrl, password);
		}

		private static SocialUser GetUser (SocialPlatformId socialPlatform, string name, string socialID, string email, string pictureUrl)
		{
			string userKey = GetUserKey (socialPlatform, name, socialID, email, pictureUrl);
			SocialUser user;
			return createdUsers.TryGetValue (userKey, out user) ? user : null;
		}

		private static string GetUserKey (SocialPlatformId socialPlatform, string name, string socialID, string email, string pictureUrl)
		{
			// The field order here differs from the parameter order. For example, facebook with
			// email null, name "A", id "7" and url "u" gives "facebook__A_7_u". Because null
			// formats as empty, a null email and an empty email share a key.
			return string.Format ("{0}_{1}_{2}_{3}_{4}", socialPlatform, email, name, socialID, pictureUrl);
		}

		private static Texture2D LoadDefaultIcon ()
		{
			// DontDestroyOnLoad keeps the shared icon alive across scene loads.
			_defaultIcon = Resources.Load ("default_usericon") as Texture2D;
			if (_defaultIcon == null) {
				Debug.LogWarning (string.Format ("[User] No default picture found at '{0}'. Using clear texture instead.", "default_usericon"));
				_defaultIcon = new Texture2D (1, 1, TextureFormat.ARGB32, false);
				_defaultIcon.name = "[User] dummy icon";
				_defaultIcon.SetPixel (0, 0, Color.clear);
				_defaultIcon.Apply ();
			}
			UnityEngine.Object.DontDestroyOnLoad (_defaultIcon);
			return _defaultIcon;
		}

		private static Texture2D CreateUniqueIcon ()
		{
			// create a basic texture to act as the default user icon (must be a new object since the shared texture compression might be different)
			Texture2D texture = new Texture2D (defaultIcon.width, defaultIcon.height, TextureFormat.ARGB32, false);
			texture.name = "[User icon]";
			texture.SetPixels (defaultIcon.GetPixels ());
			texture.Apply ();
			UnityEngine.Object.DontDestroyOnLoad (texture);
			return texture;
		}
		#endregion	
		public static bool IsSupportedImage (string url)
		{
			if (string.IsNullOrEmpty (url)) {
				return false;
			}

			foreach (string ext in imageExtensions) {
				if (url.Contains (ext)) {
					return true;
				}
			}

			return false;
		}

		private void DownloadPicture (string url)
		{
			Coroutines.Run (Download (url));
		}

		/// <summary>
		/// An unsupported URL or a failed download copies the default icon pixels into the private
		/// texture, first sized back to the default icon's dimensions, which a download changes.
		/// </summary>
		private IEnumerator Download (string url)
		{
			// Downloads write into the user's own texture, never into the shared default icon that
			// picture returns while public user content is disabled.
			if (_picture == null) {
				// This goes through the private setter so the new texture is created the same way
				// as a lazy creation by the getter.
				picture = CreateUniqueIcon ();
			}
			if (IsSupportedImage (url)) {
				WWW download = new WWW (url);
				// The coroutine pauses here until the WWW request finishes, successfully or not.
				yield return download;

				if (string.IsNullOrEmpty (download.error)) {
					// Replaces the private texture's contents with the downloaded image.
					download.LoadImageIntoTexture (_picture);
					yield break;
				} else {
					Debug.LogError (string.Format ("[SocialUser] Error downloading picture for user '{0}' ({1}).", name, url));
				}
			} 
			
			_picture.Resize (defaultIcon.width, defaultIcon.height);
			_picture.SetPixels32 (defaultIcon.GetPixels32 ());
			_picture.Apply ();
		}

		public override string ToString ()
		{
			return string.Format ("[SocialUser: name={0}, social_platform={1}, social_id={2}, email={3}, picture_url={4}]",
			                      name, socialPlatform, socialId, email, pictureUrl);
		}
	}
}
