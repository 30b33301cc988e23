using System.Collections.Generic;
using UnityEngine;

using SLinq;

/// <summary>
/// Script that spawns the different Galaxy map icons onto the scene. It ensures that no two icons
/// are put on top of eachother.
/// </summary>
public class GalaxyMapSpawner : MonoBehaviour
{
    #region Nested classes

    //links an icon type with the locations it's allowed to be at. Only 1 icon of each type per location.
    [System.Serializable]
    private class ContextIconInfo
    {
        //the prefab for this type of icon
        [SerializeField]
        public GalaxyMapIconBase iconPrefab;
        //locations this type of icon is allowed at
        [SerializeField]
        public GalaxyMapLocator[] allowedLocations;
    }

    #endregion

    #region Serialized variables

    //list of types of icons to display in the map. each icon has a list of locations to spawn at
    [SerializeField]
    private List<ContextIconInfo> iconTypes = new List<ContextIconInfo>();
    [SerializeField]
    private ScreenMainGalaxyMap map;
    //the root of the news icons (they're children of this object). This gets positioned at 0,0,0 on the
    //map prefab instance (this script's gameobject)
    [SerializeField]
    private Transform iconRoot;

    #endregion

    #region Member variables

    private List<GalaxyMapIconBase> spawnedIcons = new List<GalaxyMapIconBase>();

    [SerializeField]
    private GalaxyMapCameraDirector cameraBehaviour;

    #endregion

    #region Properties

    public IEnumerable<GalaxyMapIconBase> SpawnedIcons
    {
        get
        {
            return spawnedIcons;
        }
    }

    public bool HasIcons
    {
        get
        {
            return spawnedIcons.Count > 0;
        }
    }

    public Bounds IconBounds
    {
        get
        {
            // A default Bounds starts at the origin with zero size, so the result always includes
            // the origin; with no icons it is an empty box at 0,0,0.
            var bounds = new Bounds();
            // Outside play mode nothing is spawned, so the bounds come from every allowed locator
            // instead, letting the editor frame the map.
            if (Application.isPlaying)
            {
                foreach (var icon in spawnedIcons)
                {
                    if (icon.Locator != null)
                    {
                        bounds.Encapsulate(icon.Locator.position);
                    }
                }
            }
            else
            {
                foreach (var loc in iconTypes.SelectMany(it => it.allowedLocations))
                {
                    bounds.Encapsulate(loc.transform.position);
                }
            }

            return bounds;
        }
    }

    #endregion

    #region Private functions

    //returns the ContextIconInfo for the specified location
    private ContextIconInfo GetContextInfo(SolarSystemContext context)
    {
        // Returns null when no icon type has a prefab for this context; callers then fail on
        // info.allowedLocations.
        return iconTypes.Find(it => it.iconPrefab.Context == context);
    }

    #endregion

    #region Public functions

    /// <summary>
    /// Gets if the object has an icon for the data
    /// </summary>
    /// <typeparam name="T">The type of data</typeparam>
    /// <param name="data">The data</param>
    /// <returns>GalaxyMapIcon</returns>
    public GalaxyMapIcon<T> GetIcon<T>(T data)
    {
        // Matches only icons whose data type is exactly T, compared with Equals; returns null when
        // none match.
        return SpawnedIcons
            .Select(i => i as GalaxyMapIcon<T>)
            .Where(i => i != null && i.Data.Equals(data))
            .FirstOrDefault();
    }

    /// <summary>
    /// Returns the user's icon
    /// </summary>
    /// <returns>UserGalaxyMapIcon</returns>
    public UserGalaxyMapIcon GetUserIcon()
    {
        // The cast throws if the icon matching the home system is not a UserGalaxyMapIcon.
        return (UserGalaxyMapIcon)GetIcon(InterstellarProfileManager.CurrentSaveGame.Profile.BasicSolarSystem);
    }

    /// <summary>
    /// Iniitalizes all of the icons for the object
    /// </summary>
    /// <param name="galaxyData">The amount of data to initialize with</param>
    public void Build(GalaxyMapData galaxyData)
    {
        //clear out the existing icons
        RemoveAll();

        //spawn the player's home solar system icon
        InstantiateSingleIcon(SolarSystemContext.MySolarSystem,
            SolarSystemDataManager.GetBasicSolarSystemData(InterstellarProfileManager.CurrentSaveGame.Profile.SolarSystemId));

        // Journeys go in as they are; friend and random ids are looked up first and unknown ids
        // are dropped.
        InstantiateIconGroup(SolarSystemContext.Journey, galaxyData.journeys);

        InstantiateIconGroup(SolarSystemContext.FriendSystem,
            galaxyData.friendSystemIds
                .Select(id => SolarSystemDataManager.GetBasicSolarSystemData(id))
                .Where(i => i != null));

        InstantiateIconGroup(SolarSystemContext.RandomSystem,
            galaxyData.randomSystemIds
                .Select(id => SolarSystemDataManager.GetBasicSolarSystemData(id))
                .Where(i => i != null));
    }

    /// <summary>
    /// Removes all of the icons instantiated by the galaxy map
    /// </summary>
    public void RemoveAll()
    {
        foreach (var icon in spawnedIcons)
        {
            // DestroyImmediate is used so a Build straight after finds the old icons gone in the
            // same frame.
            DestroyImmediate(icon.gameObject);
        }

        // Locator.icon is not cleared here, so locators keep pointing at destroyed icons; Unity's
        // null check on a destroyed object is what lets them count as open again.
        spawnedIcons.Clear();
    }

    /// <summary>
    /// Removes an icon the spawner holds; one it does not hold (or null) is left alone.
    /// </summary>
    public void Remove(GalaxyMapIconBase icon)
    {
        if (icon != null && spawnedIcons.Remove(icon))
        {
            DestroyImmediate(icon.gameObject);
        }
    }

    private void InstantiateIconGroup<T>(SolarSystemContext context, IEnumerable<T> dataObjects)
    {
        var info = GetContextInfo(context);

        //get a list of all open locations to put these icons
        var openLocations = new List<GalaxyMapLocator>(info.allowedLocations.Where(t => t.icon == null));

        foreach (var data in dataObjects)
        {
            if (openLocations.Count == 0)
            {
                Debug.LogError(string.Format("[GALAXY MAP] No room for a {0} icon. All GalaxyMap positions are taken.", context));
                // Extra data items are dropped once locations run out, so a group can show fewer
                // icons than it was given.
                break;
            }

            //pick a valid location at random
            var location = Collections.PickRandomAndRemove(openLocations);
            var icon = CreateIcon(data, info.iconPrefab, context, location);
            spawnedIcons.Add(icon);
        }
    }

    /// <summary>
    /// Adds a single icon to the map.
    /// </summary>
    /// <returns>GalaxyMapIconBase</returns>
    /// <param name="context">The context to add the icon for</param>
    /// <typeparam name="T">The data type</typeparam>
    /// <param name="dataObject">The data to initialize the icon with</param>
    public GalaxyMapIconBase InstantiateSingleIcon<T>(SolarSystemContext context, T dataObject)
    {
        var info = GetContextInfo(context);

        //get a list of all open locations to put these icons
        var openLocation = info.allowedLocations
            .Where(l => l.icon == null)
            .FirstOrDefault();

        if (openLocation == null)
        {
            Debug.LogError(string.Format("[GALAXY MAP] No room for a {0} icon. All GalaxyMap positions are taken.", context));
            return null;
        }

        var icon = CreateIcon(dataObject, info.iconPrefab, context, openLocation);
        spawnedIcons.Add(icon);
        return icon;
    }

    private GalaxyMapIconBase CreateIcon<T>(T data, GalaxyMapIconBase prefab, SolarSystemContext context, GalaxyMapLocator locator)
    {
        var pos = locator.transform;

        //spawn the icon and put it above the map plane
        var iconObj = Object.Instantiate(prefab.gameObject) as GameObject;
        var iconTransform = iconObj.transform;
        // Named by its kind and number, e.g. SystemIcon1, for the player to tap where it stands.
        iconObj.name = prefab.name + (spawnedIcons.FindAll(i => i.Context == context).Count + 1);
        // The cast throws if the prefab's icon component is not GalaxyMapIcon<T> for this data
        // type.
        var iconScript = (GalaxyMapIcon<T>)iconObj.GetComponent<GalaxyMapIconBase>();

        iconTransform.parent = iconRoot;
        // Reset after reparenting so the icon isn't scaled by iconRoot's scale.
        iconTransform.localScale = Vector3.one;
        iconTransform.position = pos.position;
        iconScript.Initialize(data, pos, map);
        // Marking the locator as taken is what later spawns check to find free spots.
        locator.icon = iconScript;

        return iconScript;
    }

    protected void Update()
    {
        foreach (var icon in SpawnedIcons)
        {
            icon.SetZoomLevel(cameraBehaviour.ZoomLevel);
        }
    }
    #endregion
}
