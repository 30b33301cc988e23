/*
 * Gives lazy, cached access to the solar system scene components found by tag. It also wraps solar
 * system loading and saving, so callers get only a WebError, or a WebError with one
 * SolarSystemData. Loading goes through SolarSystemDataManager, and saving sends the current
 * profile's system to WebServiceClient.
 */
using UnityEngine;
using System;
using System.Linq;
using WebService;

public class SolarSystemHub {
    private SolarSystemSpawner spawner;
    private SystemExitSpawner exitSpawner;
    private DesignerSystemManager designerManager;

    public SolarSystemSpawner Spawner {
        get {
            return spawner != null ? spawner : (spawner = Hierarchy.GetComponentWithTag<SolarSystemSpawner>());
        }
    }

    public SystemExitSpawner ExitSpawner {
        get {
            return exitSpawner != null ? exitSpawner : (exitSpawner = Hierarchy.GetComponentWithTag<SystemExitSpawner>());
        }
    }

    public DesignerSystemManager DesignerManager {
        get {
            return designerManager != null ? designerManager : (designerManager = Hierarchy.GetComponentWithTag<DesignerSystemManager>());
        }
    }

    public SolarSystemHandle Instance {
        get {
            return Spawner.SolarSystemInstance;
        }
    }

    public string CurrentSolarSystemId {
        get {
            // Falls back to the id "0" when no GameManager is found.
            return (Hub.Game.GameManager != null ? Hub.Game.GameManager.CurrentSolarSystem.Id : "0");
        }
    }

    public void SaveSolarSystem(Action<WebError> callback) {
        // The data the service returns is dropped; the callback gets only the error, whether null
        // or not.
        WebServiceClient.SaveSolarSystem(InterstellarProfileManager.CurrentSaveGame.Profile.SolarSystemId, InterstellarProfileManager.CurrentSaveGame.Profile.SolarSystem, (error, data) => {
            callback(error);
        });
    }

    public void PreloadSolarSystems(string[] solarSystemIds, Action<WebError> callback) {
        SolarSystemDataManager.LoadSystemData(solarSystemIds, (error, data) => {
            callback(error);
        });
    }

    public void LoadSolarSystem(string solarSystemId, Action<WebError, SolarSystemData> callback, bool cached = true) {
        // With cached true and the data already held, the callback runs at once and then again
        // when the load below completes; with cached false it runs once. The load result is
        // reduced to its first entry, or null when there is none.
        if (cached) {
            var data = SolarSystemDataManager.GetSolarSystemData(solarSystemId);
            if (data != null) {
                callback(null, data);
            }
        }

        SolarSystemDataManager.LoadSystemData(new string[] { solarSystemId }, (error, data) => {
            callback(error, data == null ? null : data.FirstOrDefault());
        });
    }


}
