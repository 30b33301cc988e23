using System;
using System.Collections.Generic;
using SLinq;

/// <summary>
/// Loads the galaxy map from the web service, then the basic data of every system on it (friends',
/// random ones and the journeys' stops) and the friends' profiles and systems, and reports the
/// outcome once.
/// </summary>
public class GalaxyMapDataLoader
{
	public event Action<WebError, GalaxyMapData> onLoadingFinished = delegate { };

	public bool IsLoading { get; private set; }

	/// <summary>
	/// The error of the last finished load; null after a success.
	/// </summary>
	public WebError LastError { get; private set; }

	public GalaxyMapData LoadedData { get; private set; }

	public void LoadData(string userId, int friendCount, int randomCount, int journeyCount)
	{
		IsLoading = true;
		WebService.WebServiceClient.LoadGalaxyMap(userId, friendCount, randomCount, journeyCount, (error, data) =>
		{
			if (error)
			{
				Finish(error, null);
				return;
			}
			List<string> ids = new List<string>(data.friendSystemIds);
			ids.AddRange(data.randomSystemIds);
			foreach (JourneyData journey in data.journeys)
			{
				ids.AddRange(journey.SystemIds);
			}
			SolarSystemDataManager.LoadBasicSolarSystemData(ids.ToArray(), (systemsError, systems) =>
			{
				if (systemsError)
				{
					Finish(systemsError, data);
					return;
				}
				// A friend's icon shows its owner's profile and the system's name.
				string[] owners = data.friendSystemIds.Select(id => SolarSystemDataManager.GetBasicSolarSystemData(id)).Where(system => system != null).Select(system => system.OwnerId).ToArray();
				InterstellarProfileManager.LoadProfiles(owners, profilesError => SolarSystemDataManager.LoadSystemData(data.friendSystemIds, (friendsError, friendSystems) => Finish(profilesError ?? friendsError, data)));
			});
		});
	}

	private void Finish(WebError error, GalaxyMapData data)
	{
		IsLoading = false;
		LastError = error;
		if (!error)
		{
			LoadedData = data;
		}
		onLoadingFinished(error, data);
	}
}
