using System;
using UnityEngine;

namespace UserData
{
	/// <summary>
	/// Represents a social platform. Social platforms are used to authenticate with the Prime backend servers
	/// and to carry out social actions such as sending friend invites or sharing an image or activity on Facebook.
	/// </summary>
	public abstract class SocialPlatform
	{
		/// <summary>
		/// Gets the platform identifier.
		/// </summary>
		public abstract SocialPlatformId PlatformId { get; }
	
		/// <summary>
		/// Gets the current user session (authenticated).
		/// </summary>
		public abstract Session Session { get; }

		/// <summary>
		/// Share an image in the connected social platform.
		/// </summary>
		/// <param name="image">Image to share.</param>
		/// <param name="text">Text to set along with the image.</param>
		/// <param name="callback">Action to perform when completing the share request.</param>
		public abstract void ShareImage (Texture2D image, string text, string link, Action<WebError> callback);
		
		/// <summary>
		/// Send an invite request to the user's friends.
		/// </summary>
		/// <param name="popupTitle">Title of the request popup.</param>
		/// <param name="message">Body of the request popup.</param>
		/// <param name="callback">Action to call when the request completes.</param>
		public abstract void SendInvite (string popupTitle, string message, Action<WebError> callback);

		/// <summary>
		/// Default for platforms with no friends list: an empty array while the session is active,
		/// GenericError otherwise. Session must not be null.
		/// </summary>
		public virtual void GetFriends (Action<WebError, string[]> callback)
		{
			if (Session.IsActive) {
				callback (null, new string[0]);
			} else {
				callback (WebErrorLookup.ErrorFromCode (WebError.ErrorCode.GenericError), null);
			}
		}
	}
}
