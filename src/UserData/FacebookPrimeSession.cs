/*
 * Performs two Facebook Graph API operations through Facebook.instance.graphRequest. LoadUser
 * fetches the current user's id, first name and picture and turns them into a SocialUser.
 * CheckPermissions fetches the user's permission list and compares the granted names with the
 * required ones. Transport errors map to GenericError. A reply that cannot be parsed maps to
 * InsufficientPermissions in LoadUser and to GenericError in CheckPermissions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SLinq;
using UnityEngine;

namespace UserData
{
	/// <summary>
	/// Base class for implementing a Facebook session that works with the Facebook CAIR (P31's Prime server).
	/// </summary>
	public abstract class FacebookPrimeSession : FacebookSession
	{
		protected void LoadUser (Action<WebError, SocialUser> callback)
		{
			Log ("Fetching userdata from Facebook.");
			Facebook.instance.graphRequest ("/me?fields=id,first_name,picture", (error, data) => {
				Log ("Facebook response: " + (data == null ? "null" : JSON.ToJson (data, false).ToString ()));
				if (string.IsNullOrEmpty (error)) {
					try {
						// ParseUserData throws if any expected key is missing, and that is
						// reported as InsufficientPermissions.
						SocialUser socialUser = ParseUserData (data);
						callback (null, socialUser);
					} catch (Exception ex) {
						Log (string.Format ("Unable to login from Facebook userdata.\n{0}", ex.ToString ()));
						callback (WebErrorLookup.ErrorFromCode (WebError.ErrorCode.InsufficientPermissions), null);
					}
				} else {
					Log (string.Format ("Error retrieving userdata from Facebook:\n{0}", error));
					callback (WebErrorLookup.ErrorFromCode (WebError.ErrorCode.GenericError), null);
				}
			});
		}

		/// <summary>
		/// Expects the shape {id, first_name, picture: {data: {url}}}. Email is passed as null.
		/// SocialUser.Create may return an existing cached instance instead of a new one.
		/// </summary>
		private static SocialUser ParseUserData (object data)
		{
			Dictionary<string, object> facebookUserData = data as Dictionary<string, object>;
			string id = facebookUserData ["id"].ToString ();
			string name = facebookUserData ["first_name"].ToString ();
			string picture = null;
			Dictionary<string, object> facebookImageData = facebookUserData ["picture"] as Dictionary<string, object>;
			Dictionary<string, object> facebookImageUrl = facebookImageData ["data"] as Dictionary<string, object>;
			picture = facebookImageUrl ["url"] as string;

			return SocialUser.Create (SocialPlatformId.facebook, id, null, name, picture);
		}

		public override void CheckPermissions (string[] permissions, Action<WebError> callback)
		{
			Log (string.Format ("Verifying Facebook permissions:\n{0}", string.Join (",\n", permissions)));
			Facebook.instance.graphRequest ("me/permissions/", (error, data) => {
				WebError resultError = null;
				if (string.IsNullOrEmpty (error)) {
					try { // got an answer from Facebook
						List<string> serverPermissions = ParsePermissions (data);
						// compare permissions
						if (permissions.All (p => serverPermissions.Contains (p))) {
							Log ("Required permissions already granted.");
							resultError = null;
						} else {
							Log (string.Format ("Incomplete set of permissions found.\nCurrent permissions on Facebook server:\n{0}", JSON.ToJson (serverPermissions, false)));
							resultError = WebErrorLookup.ErrorFromCode (WebError.ErrorCode.InsufficientPermissions);
						}
					} catch (Exception ex) {
						Log (string.Format ("Error parsing Facebook permissions: {0}", ex.ToString ()));
						resultError = WebErrorLookup.ErrorFromCode (WebError.ErrorCode.GenericError);
					}
				} else { // error fetching permissions list from Facebook server
					Log (string.Format ("Error while fetching permissions from Facebook:\n{0}", error));
					resultError = WebErrorLookup.ErrorFromCode (WebError.ErrorCode.GenericError);
				}

				// Unlike LoadUser, this method tolerates a null callback.
				if (callback != null) {
					callback (resultError);
				}
			});
		}

		private static List<string> ParsePermissions (object data)
		{
			List<string> serverPermissions = new List<string> ();
			IDictionary responseData = data as IDictionary;
			IList permissionsList = responseData ["data"] as IList;
			foreach (IDictionary permission in permissionsList) {
				string status = permission ["status"].ToString ();
				// Only entries whose status is granted, in any letter case, are kept. A declined
				// permission therefore counts as missing.
				if (status.Equals ("granted", StringComparison.OrdinalIgnoreCase)) {
					serverPermissions.Add (permission ["permission"].ToString ());
				}
			}

			return serverPermissions;
		}
	}
}
