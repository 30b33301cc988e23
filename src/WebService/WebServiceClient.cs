using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using SLinq;
using WebService.Request;

namespace WebService {

	/// <summary>
	/// Client implementation of our web service API
	/// </summary>
	public static class WebServiceClient {

		/// <summary>
		/// Registers a user with the given information
		/// </summary>
		/// <param name="email">Email.</param>
		/// <param name="password">Password.</param>
		/// <param name="displayName">Display name.</param>
		/// <param name="language">Language to pass to the profile to set as default</param>
		public static void RegisterUser(string email, string password, string displayName, string language, Action<WebError,InterstellarProfile> callback) {
			Web.Invoke<InterstellarProfile>("user/register", new Dictionary<string, string>() {
				{"email", email},
				{"password", password},
				{"name", displayName},
				{"lang", language}
			}, callback, Web.RequestMethod.POST);
		}

		/// <summary>
		/// Loads an email based user
		/// </summary>
		/// <param name="email">Email.</param>
		/// <param name="password">Password.</param>
		/// <param name="callback">Callback.</param>
		public static void LoadEmailUser(string email, string password, Action<WebError,InterstellarProfile> callback) {
			Web.Invoke<InterstellarProfile>("user/load", new Dictionary<string, string>() {
				{"email", email},
				{"password", password}
			}, callback, Web.RequestMethod.POST);
		}

		/// <summary>
		/// Loads a social user
		/// </summary>
		/// <param name="user">User.</param>
		/// <param name="callback">Callback.</param>
		public static void LoadSocialUser(UserData.SocialUser user, Action<WebError, InterstellarProfile> callback) {
			Web.Invoke<InterstellarProfile>("user/load", new Dictionary<string, string>() {
				{"social_platform", user.socialPlatform.ToString().ToLower()},
				{"social_id", user.socialId},
				{"name", user.name},
				{"picture", user.pictureUrl}
			}, callback, Web.RequestMethod.POST);
		}

		/// <summary>
		/// Loads a user
		/// </summary>
		/// <param name="id">Identifier.</param>
		/// <param name="callback">Callback.</param>
		public static void LoadUser(string id, Action<WebError, InterstellarProfile> callback) {
			// The single-id calls share this one-slot array; its value is read right away by
			// string.Join, before the request is sent.
			singleIdContainer[0] = id;
			// A single id goes through the batch endpoint and the callback gets its first result.
			LoadGenericBatch<InterstellarProfile>("user/load", "user_id", singleIdContainer, delegate(WebError error, InterstellarProfile[] profiles) {
				InvokeSingleDataEntryCallback(error, profiles, callback);
			});
		}

		/// <summary>
		/// Updates the set of connections for the user
		/// </summary>
		/// <param name="userId">User identifier to associate connections to</param>
		/// <param name="socialIds">Social ids of the connections the user has</param>
		/// <param name="callback">Callback.</param>
		public static void UpdateConnections(string userId, string[] socialIds, Action<WebError, ConnectionsData> callback) {
			Web.Invoke<ConnectionsData>("update/connections", new Dictionary<string, string>() {
				{"user_id", userId},
				{"connections", socialIds.ToJson()}
			}, callback, Web.RequestMethod.POST);
		}
		
		/// <summary>
		/// Sends a password reset request to the given email address
		/// </summary>
		/// <param name="email">Email.</param>
		/// <param name="callback">Callback.</param>
		public static void SendPasswordReset(string email, Action<WebError> callback) {
			Web.Invoke("forgot-password", new Dictionary<string, string>() {
				{"email", email}
			}, callback, Web.RequestMethod.POST);
		}

		/// <summary>
		/// Changes the password.
		/// </summary>
		/// <param name="email">Email.</param>
		/// <param name="currentPassword">Current password.</param>
		/// <param name="newPassword">New password.</param>
		/// <param name="callback">Callback.</param>
		public static void ChangePassword(string email, string currentPassword, string newPassword, Action<WebError> callback) {
			Web.Invoke("user/change-password", new Dictionary<string, string>() {
				{"email", email},
				{"password", currentPassword},
				{"new_password", newPassword}
			}, callback, Web.RequestMethod.POST);

		}

		/// <summary>
		/// Changes the display name.
		/// </summary>
		/// <param name="email">Email.</param>
		/// <param name="password">Password.</param>
		/// <param name="displayName">Display name.</param>
		/// <param name="callback">Callback.</param>
		public static void ChangeDisplayName(string email, string password, string displayName, Action<WebError> callback) {
			Web.Invoke("user/name", new Dictionary<string, string>() {
				{"email", email},
				{"password", password},
				{"new_name", displayName}
			}, callback, Web.RequestMethod.POST);
		}
		
		/// <summary>
		/// load galaxy map data for user based on friends and journeys
		/// </summary>
		/// <param name="userId">User identifier.</param>
		/// <param name="friendCount">Friend count.</param>
		/// <param name="randomCount">Random count.</param>
		/// <param name="journeyCount">Journey count.</param>
		/// <param name="callback">Callback.</param>
		public static void LoadGalaxyMap(string userId, int friendCount, int randomCount, int journeyCount, Action<WebError, GalaxyMapData> callback) {
			Web.Invoke<GalaxyMapData>("galaxymap", new Dictionary<string, string>() {
				{"user_id", userId},
				{"friends", friendCount.ToString()},
				{"random", randomCount.ToString()},
				{"journeys", journeyCount.ToString()}
			}, callback, Web.RequestMethod.GET);
		}

		/// <summary>
		/// Loads basic information for a given solar system
		/// </summary>
		/// <param name="id">Solar System identifier</param>
		/// <param name="callback">Callback.</param>
		public static void LoadBasicSystemData(string id, Action<WebError, BasicSolarSystemData> callback) {
			singleIdContainer[0] = id;
			LoadGenericBatch <BasicSolarSystemData>("basic-solar-system", "solar_system_id", singleIdContainer, delegate(WebError error, BasicSolarSystemData[] systems) {
				InvokeSingleDataEntryCallback(error, systems, callback);
			});
		}

		/// <summary>
		/// Loads the basic solar system data from token.
		/// </summary>
		/// <param name="token">Token.</param>
		/// <param name="callback">Callback.</param>
		public static void LoadBasicSolarSystemFromToken(string token, Action<WebError, BasicSolarSystemData> callback) {
			Web.Invoke<BasicSolarSystemData>("basic-solar-system", new Dictionary<string, string>() {
				{"token", token}
			}, callback, Web.RequestMethod.GET);
		}

		/// <summary>
		/// Loads the name and url name of a random solar system
		/// </summary>
		/// <param name="userId">User identifier.</param>
		/// <param name="level">Level.</param>
		/// <param name="callback">Callback.</param>
		public static void LoadRandomBasicSolarSystem(string userId, int level, Action<WebError, BasicSolarSystemData> callback) {
			Web.Invoke<BasicSolarSystemData>("random-solar-system", new Dictionary<string, string>() {
				{"user_id", userId},
				{"level", level.ToString()}
			}, callback, Web.RequestMethod.GET);
		}
		
		/// <summary>
		/// Loads the system data for a given solar system
		/// </summary>
		/// <param name="id">Solar System identifier</param>
		/// <param name="callback">Callback.</param>
		public static void LoadSystemData(string id, Action<WebError, SolarSystemData> callback) {
			Action<WebError, SolarSystemDataResponse> callbackWrapper = delegate(WebError error, SolarSystemDataResponse data) {
				// A null response gives the callback the default SolarSystemData.
				if (callback != null) { callback(error, data.Configuration); }
			};
			singleIdContainer[0] = id;
			LoadGenericBatch<SolarSystemDataResponse>("solar-system-configuration", "solar_system_id", singleIdContainer, delegate(WebError error, SolarSystemDataResponse[] data) {
				InvokeSingleDataEntryCallback(error, data, callbackWrapper);
			});
		}

		/// <summary>
		/// Saves the solar system data to the database
		/// </summary>
		/// <param name="solarSystemId">Solar system identifier.</param>
		/// <param name="solarSystemData">Solar system data.</param>
		/// <param name="callback">Callback.</param>
		public static void SaveSolarSystem(string solarSystemId, SolarSystemData solarSystemData, Action<WebError, BasicSolarSystemData> callback) {
			Web.Invoke<BasicSolarSystemData>("solar-system-configuration", new Dictionary<string, string>() {
				{"solar_system_id", solarSystemId},
				{"configuration", solarSystemData.ToJson()}
			}, callback, Web.RequestMethod.POST);
		}

		/// <summary>
		/// Loads the game data.
		/// </summary>
		/// <param name="userId">User identifier.</param>
		/// <param name="callback">Callback.</param>
		public static void LoadGameData(string userId, Action<WebError, GameData> callback) {
			Web.Invoke<GameData>("user/gamedata", new Dictionary<string, string>() {
				{"user_id", userId}
			}, callback, Web.RequestMethod.GET);
		}

		/// <summary>
		/// Saves the game data.
		/// </summary>
		/// <param name="userId">User identifier.</param>
		/// <param name="level">Level.</param>
		/// <param name="gameData">Game data.</param>
		/// <param name="callback">Callback.</param>
		public static void SaveGameData(string userId, int level, GameData gameData, Action<WebError> callback) {
			Web.Invoke("user/gamedata", new Dictionary<string, string>() {
				{"user_id", userId},
				{"level", level.ToString()},
				{"gamedata", gameData.ToJson()}
			}, callback, Web.RequestMethod.POST);
		}

		public static void SendFeedback(string message, Action<WebError> callback) {
			Web.Invoke("api/feedback", new Dictionary<string, string>() {
				{"message", message}
			}, callback, Web.RequestMethod.POST);
		}

		public static void PushNotificationsRegister(string userId, string deviceToken, Action<WebError> callback) {
			Web.Invoke("push-notification/register-device", new Dictionary<string, string>() {
				{"user_id", userId},
				{"device_token", deviceToken}
			}, callback, Web.RequestMethod.POST);
		}

		public static void PushNotificationsUnregister(string userId, string deviceToken, Action<WebError> callback) {
			Web.Invoke("push-notification/unregister-device", new Dictionary<string, string>() {
				{"user_id", userId},
				{"device_token", deviceToken}
			}, callback, Web.RequestMethod.POST);
		}

		/// <summary>
		/// Loads multiple users
		/// </summary>
		/// <param name="ids">User ids</param>
		/// <param name="callback">Callback.</param>
		public static void LoadUsers(string[] ids, Action<WebError, InterstellarProfile[]> callback) {
			LoadGenericBatch<InterstellarProfile>("user/load", "user_id", ids, callback);
		}

		public static void LoadBasicSystemData(string[] ids, Action<WebError, BasicSolarSystemData[]> callback) {
			LoadGenericBatch<BasicSolarSystemData>("basic-solar-system", "solar_system_id", ids, callback);
		}
		
		public static void LoadSystemData(string[] ids, Action<WebError, SolarSystemDataResponse[]> callback) {
			LoadGenericBatch<SolarSystemDataResponse>("solar-system-configuration", "solar_system_id", ids, callback);
		}

		private static void LoadGenericBatch <T>(string path, string idName, string[] ids, Action<WebError, T[]> callback) {
			// Ids are sent as one comma-joined value, e.g. {"a","b"} becomes "a,b".
			Web.Invoke<T[]>(path, new Dictionary <string, string>() {{idName, string.Join(",", ids)}}, callback, Web.RequestMethod.GET);			
		}

		/// <summary>
		/// The callback gets default(T) when there is an error, otherwise the first entry or
		/// default when there are none.
		/// </summary>
		public static void InvokeSingleDataEntryCallback <T>(WebError error, IEnumerable <T> data, Action<WebError,T> callback) {
			if (callback != null) {
				// WebError is tested as a boolean, so its own conversion decides what counts as
				// failure.
				var item = error ? default(T) : data.FirstOrDefault();
				callback(error, item);
			}
		}

		static string[] singleIdContainer = new string[]{ string.Empty };
	}

}
