/*
 * Caches basic and full solar system data in two dictionaries keyed by system id, filled either
 * from a save game or from web service callbacks. Most Load methods ask
 * WebService.WebServiceClient and, on success, write the result into the cache before passing the
 * error and the data to the optional callback. On error the cache is left unchanged, but the
 * callback still runs. The Get methods read only the cache and return null for ids never loaded.
 * The Current properties bypass the cache and read the current save game's profile instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class SolarSystemDataManager {
	
	public static string GetSolarSystemToken()
	{
		return ParameterGetter.GetParameter(SOLAR_SYSTEM_TOKEN_PARAMETER, null);
	}

	#region Loaded Data

	public const string SOLAR_SYSTEM_TOKEN_PARAMETER = "solar_system_token";

	static Dictionary<string, BasicSolarSystemData> loadedBasicData = new Dictionary<string, BasicSolarSystemData>();
	static Dictionary<string, SolarSystemData> loadedData = new Dictionary<string, SolarSystemData>();

	public static void LoadFromSaveGame(SaveGame saveGame) {
		// Missing system data is only logged, not rejected; the assignment below substitutes a
		// default so the cache still gets an entry.
		if (saveGame.SystemData == null) {
			Debug.LogError("Savegame without solar system data detected!");
		}

		string id = saveGame.BasicSystemData.Id;

		// A later load for the same id overwrites both entries.
		loadedBasicData[id] = saveGame.BasicSystemData;
		loadedData[id] = saveGame.SystemData == null ? SolarSystemData.CreateDefault() : saveGame.SystemData;
    }

	#endregion

	#region Basic Data

	public static BasicSolarSystemData CurrentBasicData { get { return InterstellarProfileManager.CurrentSaveGame.Profile.BasicSolarSystem; } }

	public static BasicSolarSystemData GetBasicSolarSystemData(string id)
	{
		BasicSolarSystemData value;
		if (loadedBasicData.TryGetValue(id, out value))
		{
			return value;
		}
		else
		{
			return null;
		}
	}

	public static void LoadBasicSolarSystemData(string id, Action<WebError, BasicSolarSystemData> callback = null)
	{
		WebService.WebServiceClient.LoadBasicSystemData(id, (error, data) =>
		{
			if (!error)
			{
				loadedBasicData[id] = data;
			}
			if (callback != null) callback(error, data);
		});
	}

	/// <summary>
	/// Each requested id present in the response replaces its cache entry; ids missing from the
	/// response keep any older entry, as do all on error.
	/// </summary>
	public static void LoadBasicSolarSystemData(string[] ids, Action<WebError, IEnumerable<BasicSolarSystemData>> callback = null)
	{
		WebService.WebServiceClient.LoadBasicSystemData(ids, (error, data) =>
		{
			if (!error)
			{
				foreach (var id in ids)
				{
					// Matches on Id, so if the response repeats an id, the first match is cached.
					var sys = data.Where(bssd => bssd.Id == id).FirstOrDefault();
					if (sys != null)
					{
						loadedBasicData[id] = sys;
					}
				}
			}
				
			// The callback gets the whole response, including entries for ids that were not
			// requested.
			if (callback != null) callback(error, data);
		});
	}

	public static void LoadBasicSolarSystemFromToken(string token, Action<WebError, BasicSolarSystemData> callback = null)
	{
		WebService.WebServiceClient.LoadBasicSolarSystemFromToken(token, (error, system) =>
		{
			if (!error)
			{
				// Cached under the id the response reports, not under the token.
				loadedBasicData[system.Id] = system;
			}
			if (callback != null) callback(error, system);
		});
	}

	public static void LoadRandomBasicSolarSystem(string userId, int level, System.Action<WebError, BasicSolarSystemData> callback = null)
	{
		// The callback is passed straight through, so this result is never cached and
		// GetBasicSolarSystemData will not find it unless it is loaded another way.
		WebService.WebServiceClient.LoadRandomBasicSolarSystem(userId, level, callback);
	}

	#endregion
	
	#region System Data

	public static SolarSystemData CurrentSystemData { get { return InterstellarProfileManager.CurrentSaveGame.Profile.SolarSystem; } }

	public static SolarSystemData GetSolarSystemData(string id)
	{
		SolarSystemData value;
		if (loadedData.TryGetValue(id, out value))
		{
			return value;
		}
		else
		{
			return null;
		}
	}

	public static void LoadSystemData(string id, Action<WebError, SolarSystemData> callback = null)
	{
		WebService.WebServiceClient.LoadSystemData(id, (error, data) =>
		{
			if (!error)
			{
				loadedData[id] = data;
			}
			if (callback != null) callback(error, data);
		});
	}

	public static void LoadSystemData(string[] ids, Action<WebError, IEnumerable<SolarSystemData>> callback = null)
	{
		WebService.WebServiceClient.LoadSystemData(ids, (error, data) =>
		{
			// Stays null on error, so the callback then receives null rather than an empty
			// sequence.
			IEnumerable<SolarSystemData> responses = null;
			if(!error)
			{
				foreach (var id in ids)
				{
					var sys = data.Where(response => response.SolarSystemId == id).FirstOrDefault();
					// Only responses that carry a Configuration are cached, and they are stored
					// under the requested id.
					if (sys.Configuration != null)
					{
						loadedData[id] = sys.Configuration;
					}
				}

				// The query is lazy, so it runs when the callback enumerates it, and it drops
				// responses without a Configuration.
				responses = from entry in data
							select entry.Configuration into config
							where config != null
							select config;
			}
				
			if (callback != null) callback(error, responses);
		});
	}

	#endregion

}
