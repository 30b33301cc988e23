/*
 * Builds solar-system, profile and galaxy-map data from serialized text assets and a list of user
 * names. An ID is the prefix followed by a file index. Each loader strips the prefix and parses
 * the rest, then uses that index into solarSystemFiles or userNames, or takes a random entry when
 * it doesn't parse. MapData produces prefixed IDs in the form these loaders expect.
 */
using UnityEngine;
using System.Collections.Generic;

public class OfflineGalaxyData : ScriptableObjectBase<OfflineGalaxyData> {

	[SerializeField] private TextAsset[] solarSystemFiles;
	[SerializeField] private string[] userNames;

	private const string PREFIX = "OfflineMap";

	public static BasicSolarSystemData LoadBasicSolarSystemData(string id) {
		BasicSolarSystemData data = new BasicSolarSystemData();
		// Replace removes every occurrence of the prefix, so "OfflineMap3" becomes "3". An ID that
		// doesn't parse leaves Id and OwnerId as the new object had them.
		id = id.Replace(PREFIX, string.Empty);
		
		int dataFile;
		if (int.TryParse(id, out dataFile)) {
			data.Id = id;
			data.OwnerId = id;
		}

		return data;
	}

	public static SolarSystemData LoadSolarSystemData(string id) {
		SolarSystemData data = new SolarSystemData();
		id = id.Replace(PREFIX, string.Empty);
		
		int dataFile;
		if (int.TryParse(id, out dataFile)) {
			// The parsed index must lie within solarSystemFiles.
			data = JSON.ToObject<SolarSystemData>(instance.solarSystemFiles[dataFile].text);
		} else {
			data = JSON.ToObject<SolarSystemData>(
				instance.solarSystemFiles[Random.Range(0, instance.solarSystemFiles.Length)].text);
		}

		return data;
	}

	public static InterstellarProfile LoadProfile(string id) {
		InterstellarProfile profile = new InterstellarProfile();
		// Id and SolarSystemId keep the prefixed form; only the name lookup uses the stripped
		// index.
		profile.Id = id;
		profile.SolarSystemId = id;
		id = id.Replace(PREFIX, string.Empty);

		int dataFile;
		if (int.TryParse(id, out dataFile)) {
			profile.User.name = instance.userNames[dataFile];
		} else {
			profile.User.name = instance.userNames[Random.Range(0, instance.userNames.Length)];
		}

		return profile;
	}

	public static GalaxyMapData MapData {
		get {
			int dataFilesLength = instance.solarSystemFiles.Length;

			GalaxyMapData mapData = new GalaxyMapData();
			mapData.friendSystemIds = new string[0];
			
			// With 3 files, randomSystemIds holds OfflineMap0, OfflineMap1 and OfflineMap2.
			mapData.randomSystemIds = new string[dataFilesLength];
			for (int i = 0; i < dataFilesLength; i++) {
				mapData.randomSystemIds[i] = PREFIX + i.ToString();
			}

			// Each journey picks 5 distinct files without replacement, so at least 5 files are
			// needed.
			if (dataFilesLength >= 5) {
				mapData.journeys = new JourneyData[5];
				for (int i = 0; i < mapData.journeys.Length; i++) {
					JourneyData journeyData = new JourneyData();
					journeyData.SystemIds = new string[5];

					// The index list is refilled for each journey, so a file repeats across
					// journeys but never within one. With exactly 5 files, every journey is an
					// ordering of all five.
					List<int> files = new List<int>();
					for (int j = 0; j < dataFilesLength; j++) { files.Add(j); }

					for (int j = 0; j < journeyData.SystemIds.Length; j++) {
						int dataFile = Random.Range(0, files.Count);
						journeyData.SystemIds[j] = PREFIX + files[dataFile].ToString();
						files.RemoveAt(dataFile);
					}

					mapData.journeys[i] = journeyData;
				}
			} else { mapData.journeys = new JourneyData[0]; }

			return mapData;
		}
	}

}
