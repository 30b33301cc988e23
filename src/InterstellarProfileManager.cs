using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UserData;
using WebService;

/// <summary>
/// Signs the player in with the game's web service and keeps the player's save game: on the device
/// (PlayerPrefs), so a later start signs in again, and on the server for a registered player.
/// </summary>
public static class InterstellarProfileManager
{
	private const string SAVE_GAME_KEY = "SaveGame";
	private const string DISTANCE_LEADERBOARD_ID = "distance";

	public static event Action<InterstellarProfile> onUserProfileChanged = profile => { };

	private static SaveGame currentSaveGame;

	/// <summary>
	/// Profiles of other players, loaded by LoadProfiles.
	/// </summary>
	private static Dictionary<string, InterstellarProfile> loadedProfiles = new Dictionary<string, InterstellarProfile>();

	/// <summary>
	/// The save kept on the device; without one, the fresh save of an unregistered player.
	/// </summary>
	public static SaveGame CurrentSaveGame
	{
		get
		{
			if (currentSaveGame == null)
			{
				string json = PlayerPrefs.GetString(SAVE_GAME_KEY, string.Empty);
				currentSaveGame = json.Length == 0 ? CreateSaveGame(new GameData(), null) : Attach(JSON.ToObject<SaveGame>(json));
				onUserProfileChanged(currentSaveGame.Profile);
			}
			return currentSaveGame;
		}
	}

	/// <summary>
	/// Signs in again with the account of the save kept on the device: by email with its password,
	/// else with a social platform that still holds a sign-in.
	/// </summary>
	public static void AutoLogin(Action<WebError, LoginResult> callback = null)
	{
		SocialUser user = CurrentSaveGame.Profile.User;
		if (!CurrentSaveGame.Profile.IsRegistered)
		{
			Report(callback, WebErrorLookup.ErrorFromCode(WebErrorLookup.CODE_NOT_AUTHORIZED), null);
		}
		else if (user.socialPlatform == SocialPlatformId.email)
		{
			LoginEmail(user.email, user.password, callback);
		}
		else
		{
			SocialPlatformManager.AutoLogin(platform => {
				if (platform == null)
				{
					Report(callback, WebErrorLookup.ErrorFromCode(WebErrorLookup.CODE_NOT_AUTHORIZED), null);
				}
				else
				{
					LoadSocialUser(platform, callback);
				}
			});
		}
	}

	public static void LoginEmail(string email, string password, Action<WebError, LoginResult> callback)
	{
		WebServiceClient.LoadEmailUser(email, password, (error, profile) => OnProfileLoaded(error, profile, password, callback));
	}

	public static void RegisterEmail(string email, string password, string displayName, Action<WebError, LoginResult> callback)
	{
		string language = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
		WebServiceClient.RegisterUser(email, password, displayName, language, (error, profile) => OnProfileLoaded(error, profile, password, callback));
	}

	/// <summary>
	/// Opens the platform's session, then signs in with the account of its user.
	/// </summary>
	public static void LoginSocial(SocialPlatformId platformId, Action<WebError, LoginResult> callback)
	{
		SocialPlatform platform = SocialPlatformManager.GetPlatform(platformId);
		if (platform == null)
		{
			Report(callback, WebErrorLookup.ErrorFromCode(WebError.ErrorCode.GenericError), null);
			return;
		}
		platform.Session.Open(error => {
			if (error)
			{
				Report(callback, error, null);
			}
			else
			{
				LoadSocialUser(platform, callback);
			}
		});
	}

	/// <summary>
	/// Signs in with the account of the platform's user; its connections become the platform's
	/// friends who play, as the web service finds them.
	/// </summary>
	private static void LoadSocialUser(SocialPlatform platform, Action<WebError, LoginResult> callback)
	{
		WebServiceClient.LoadSocialUser(platform.Session.User, (error, profile) => {
			if (error)
			{
				Report(callback, error, null);
				return;
			}
			platform.GetFriends((friendsError, friendIds) => {
				if (friendsError)
				{
					OnProfileLoaded(null, profile, null, callback);
					return;
				}
				WebServiceClient.UpdateConnections(profile.Id, friendIds, (connectionsError, connections) => {
					if (!connectionsError)
					{
						profile.ConnectionIds = connections.Connections;
					}
					OnProfileLoaded(null, profile, null, callback);
				});
			});
		});
	}

	/// <summary>
	/// Closes the social sessions and makes the player unregistered; the progress stays on the
	/// device unless it is cleared.
	/// </summary>
	public static void Logout(bool clearProgress)
	{
		foreach (SocialPlatform platform in SocialPlatformManager.AvailablePlatforms)
		{
			if (platform.Session.IsActive)
			{
				platform.Session.Close(null);
			}
		}
		Use(clearProgress ? CreateSaveGame(new GameData(), null) : CreateSaveGame(CurrentSaveGame.GameData, CurrentSaveGame.SystemData));
	}

	/// <summary>
	/// The current player's profile or one loaded by LoadProfiles; null for an unknown id.
	/// </summary>
	public static InterstellarProfile GetProfile(string id)
	{
		InterstellarProfile profile;
		if (id == CurrentSaveGame.Profile.Id)
		{
			return CurrentSaveGame.Profile;
		}
		return loadedProfiles.TryGetValue(id, out profile) ? profile : null;
	}

	public static void LoadProfiles(string[] ids, Action<WebError> callback)
	{
		WebServiceClient.LoadUsers(ids, (error, profiles) => {
			if (!error)
			{
				foreach (InterstellarProfile profile in profiles)
				{
					loadedProfiles[profile.Id] = profile;
				}
			}
			if (callback != null)
			{
				callback(error);
			}
		});
	}

	/// <summary>
	/// Keeps the save on the device and, for a registered player, sends the game data to the server
	/// and posts the distance travelled to the leaderboard.
	/// </summary>
	public static void SaveGameData(InterstellarProfile profile, Action<WebError> callback)
	{
		Store();
		if (profile.IsRegistered)
		{
			WebServiceClient.SaveGameData(profile.Id, profile.Level, profile.GameData, callback);
			Sticky.GameServices.Leaderboard.Post((long)profile.GameData.DistanceTravelled, DISTANCE_LEADERBOARD_ID);
		}
		else if (callback != null)
		{
			callback(WebErrorLookup.ErrorFromCode(WebErrorLookup.CODE_NOT_AUTHORIZED));
		}
	}

	/// <summary>
	/// Keeps the save on the device and sends the player's solar system to the server.
	/// </summary>
	public static void SaveSolarSystemData(InterstellarProfile profile, Action<WebError> callback)
	{
		Store();
		WebServiceClient.SaveSolarSystem(profile.SolarSystemId, profile.SolarSystem, (error, data) => {
			if (callback != null)
			{
				callback(error);
			}
		});
	}

	/// <summary>
	/// Settles a login conflict for the device: the account takes the progress the device held.
	/// </summary>
	public static void KeepDeviceProgress(LoginResult result)
	{
		CurrentSaveGame.GameData = result.DeviceGameData;
		Attach(CurrentSaveGame);
		onUserProfileChanged(CurrentSaveGame.Profile);
		SaveGameData(CurrentSaveGame.Profile, null);
	}

	/// <summary>
	/// Reads the account's game data and solar system and signs in with them.
	/// </summary>
	private static void OnProfileLoaded(WebError error, InterstellarProfile profile, string password, Action<WebError, LoginResult> callback)
	{
		if (error)
		{
			Report(callback, error, null);
			return;
		}
		if (password != null)
		{
			profile.User.password = password;
		}
		WebServiceClient.LoadGameData(profile.Id, (gameDataError, gameData) => {
			if (gameDataError)
			{
				Report(callback, gameDataError, null);
				return;
			}
			SolarSystemDataManager.LoadBasicSolarSystemData(profile.SolarSystemId, (basicError, basicSystemData) => {
				if (basicError)
				{
					Report(callback, basicError, null);
					return;
				}
				SolarSystemDataManager.LoadSystemData(profile.SolarSystemId, (systemError, systemData) => {
					if (systemError)
					{
						Report(callback, systemError, null);
						return;
					}
					SaveGame local = CurrentSaveGame;
					// Progress is counted in experience.
					int localExperience = local.GameData.Resources.Experience;
					bool conflict = gameData != null && local.Profile.Id != profile.Id
						&& localExperience > 0 && localExperience != gameData.Resources.Experience;
					Use(new SaveGame {
						Profile = profile,
						GameData = gameData ?? local.GameData,
						BasicSystemData = basicSystemData,
						SystemData = systemData ?? local.SystemData ?? SolarSystemData.CreateDefault()
					});
					// A new account gets the device's progress and solar system.
					if (gameData == null)
					{
						SaveGameData(profile, null);
					}
					if (systemData == null)
					{
						SaveSolarSystemData(profile, null);
					}
					Report(callback, null, new LoginResult(conflict, local.GameData));
				});
			});
		});
	}

	private static SaveGame CreateSaveGame(GameData gameData, SolarSystemData systemData)
	{
		// An unregistered player's own system is kept on the device under the profile's system id.
		InterstellarProfile profile = new InterstellarProfile();
		BasicSolarSystemData basicSystemData = new BasicSolarSystemData { Id = profile.SolarSystemId, OwnerId = profile.Id };
		return Attach(new SaveGame { Profile = profile, GameData = gameData, BasicSystemData = basicSystemData, SystemData = systemData ?? SolarSystemData.CreateDefault() });
	}

	/// <summary>
	/// The profile and the save share one GameData; the save's solar system is the profile's.
	/// </summary>
	private static SaveGame Attach(SaveGame saveGame)
	{
		saveGame.Profile.GameData = saveGame.GameData;
		if (saveGame.BasicSystemData != null)
		{
			SolarSystemDataManager.LoadFromSaveGame(saveGame);
		}
		return saveGame;
	}

	private static void Use(SaveGame saveGame)
	{
		InterstellarProfile replaced = CurrentSaveGame.Profile;
		currentSaveGame = Attach(saveGame);
		Store();
		onUserProfileChanged(saveGame.Profile);
		// The profile replaced keeps its progress as it was, no longer shared with the new one, so
		// a level is reached once.
		replaced.GameData = JSON.ToObject<GameData>(replaced.GameData.ToJson());
	}

	private static void Store()
	{
		PlayerPrefs.SetString(SAVE_GAME_KEY, CurrentSaveGame.ToJson());
	}

	private static void Report(Action<WebError, LoginResult> callback, WebError error, LoginResult result)
	{
		if (callback != null)
		{
			callback(error, result);
		}
	}
}
