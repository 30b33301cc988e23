/*
 * Facebook implementation of SocialPlatform. Sharing and friend loading go to mobile helper
 * objects, and invites open an "apprequests" FacebookDialog. A static helper downloads a URL in a
 * coroutine and parses the JSON into T.
 */
using UnityEngine;
using System.Collections;

using Prime31;
using UserData.Result;

namespace UserData
{
	public class FacebookPlatform : SocialPlatform
	{
		private FacebookDialog inviteDialog;
		private FacebookFriendLoader friendLoader = new FacebookMobileFriendLoader();
		private FacebookImageSharer imageSharer = new FacebookMobileImageSharer();

		public override SocialPlatformId PlatformId { get { return SocialPlatformId.facebook; } }

		public override Session Session { get { return FacebookSession.Instance; } }

		public override void ShareImage( Texture2D image, string text, string link, System.Action<WebError> callback )
		{
			// Adds the link unless the text already contains it: "Hi" with link "L" becomes
			// "Hi\nL", and empty text becomes just "L".
			if( !text.Contains( link ) )
			{
				text = text.Length == 0 ? link : string.Format( "{0}\n{1}", text, link );
			}

			imageSharer.ShareImage( image, text, callback );
		}

		public override void GetFriends( System.Action<WebError, string[]> callback )
		{
			friendLoader.GetFriends( callback );
		}

		public override void SendInvite( string title, string message, System.Action<WebError> callback )
		{
			// The constructor sets "method" to the type again, so this entry is written twice with
			// the same value.
			inviteDialog = new FacebookDialog(
				"apprequests",
				new System.Collections.Generic.Dictionary<string, string> {
					{ "method", "apprequests"},
					{ "title", title },
					{ "message", message },
				}
			);
			inviteDialog.Open( callback );
		}

		public static void LoadNext<T>( string url, System.Action<WebError, T> callback )
		{
			Coroutines.Run( RunWWW( url, ( error, result ) => {
				// On error, JSON parsing is skipped and the callback gets default(T), which is
				// null for reference types.
				var list = error ? default( T ) : JSON.ToObject<T>( result );
				callback( error, list );
			} ) );
		}

		private static IEnumerator RunWWW( string url, System.Action<WebError, string> callback )
		{
			var www = new WWW( url );
			yield return www;

			// Any failure maps to the same generic error, and the response text is dropped.
			if( string.IsNullOrEmpty( www.error ) )
			{
				callback( null, www.text );
			}
			else
			{
				callback( WebErrorLookup.ErrorFromCode( WebError.ErrorCode.GenericError ), null );
			}
		}
	}
}
