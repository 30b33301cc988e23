/*
 * Holds game tuning data in a ScriptableObject asset and exposes it only through static accessors.
 * The first accessor call loads the asset named DEFAULT_FILENAME from Resources and caches it, and
 * throws if no asset is found. Level tables map XP to a level, a level to its XP threshold, and
 * the current profile's level to a minigame difficulty or an objective count. Solar-system layout
 * limits pass through unchanged.
 */
using System;
using SLinq;
using SLinq.Dictionary;
using UnityEngine;

public class GameSettings : ScriptableObject
{
    public const string DEFAULT_FILENAME = "GameSettings";

    private static GameSettings _instance;
    /// <summary>
    /// Every static accessor goes through this getter, so the asset loads on first use and is
    /// reused after that. Because the check uses Unity's overloaded null comparison, a destroyed
    /// asset also triggers a reload.
    /// </summary>
    private static GameSettings instance
    {
        get
        {
            if (_instance == null)
            {
                Load();
            }
            
            return _instance;
        }
        set => _instance = value;
    }

    /// <summary>
    /// The private constructor stops plain code from creating instances with new, so values come
    /// from the loaded asset.
    /// </summary>
    private GameSettings()
    {
    }
    
    /// <summary>
    /// The as cast yields null for a missing asset or one of another type, and either case throws.
    /// A call that returns has therefore set instance.
    /// </summary>
    private static void Load()
    {
        var settings = Resources.Load(DEFAULT_FILENAME, typeof(GameSettings)) as GameSettings;
        
        if (settings == null)
        {
            throw new Exception("Can't find a 'GameSettings' in a resources folder");
        }

        instance = settings;
    }

    /// <summary>
    /// XP thresholds indexed by level, where entry i is the minimum XP for level i. GetLevelFromXP
    /// only gives correct results if the values rise with the index.
    /// </summary>
    [SerializeField]
    private int[] xpRequirementsForLevels;
    
    /// <summary>
    /// Entries pairing a level with a minigame difficulty, used by GetMinigameDifficulty.
    /// </summary>
    [SerializeField]
    private LevelBasedSettingData[] levelBasedData;
    
    /// <summary>
    /// These three tables are level-stepped counts read by GetCountFromPlayerLevel.
    /// </summary>
    [SerializeField]
    private UserLevelCountData[] simultaneousObjectivesPerUserLevel;

    [SerializeField]
    private UserLevelCountData[] requiredObjectivesCompletedPerUserLevel;
    
    [SerializeField]
    private UserLevelCountData[] researchPointsPerObjectiveCompletedPerUserLevel;
    
    [SerializeField]
    private ObjectiveData[] objectives;

    /// <summary>
    /// Solar-system layout limits, returned unchanged by the static properties below.
    /// </summary>
    [SerializeField] private float maxSolarSystemSize = 400f;
    [SerializeField] private float minBodySpacingFraction = 1.7f;
    [SerializeField] private float bodyRingSpaceMult = 1f;
    [SerializeField] private float fixedBodyWidth = 50f;
    [SerializeField] private float fixedMoonWidth = 10f;
    [SerializeField] private float maxEllipseFrac = 0.25f;
    [SerializeField] private int maxBodiesPerOrbit = 5;
    [SerializeField] private int maxMoonsAroundPlanetCount = 4;
    [SerializeField] private int maxAsteroidFieldCount = 4;
    [SerializeField] private int minCelestialBodyCount = 2;
    [SerializeField] private int maxCelestialBodyCount = 20;
    [SerializeField] private int maxOrbitCount = 5;
    [SerializeField] private float designerOrbitSpeedMultiplier = 10f;

    // Solar system settings.
    public static float MaxSolarSystemSize => instance.maxSolarSystemSize;
    public static float MinBodySpacingFraction => instance.minBodySpacingFraction;
    public static float BodyRingSpaceMult => instance.bodyRingSpaceMult;
    public static float FixedBodyWidth => instance.fixedBodyWidth;
    public static float FixedMoonWidth => instance.fixedMoonWidth;
    public static float MaxEllipseFrac => instance.maxEllipseFrac;
    public static int MaxBodiesPerOrbit => instance.maxBodiesPerOrbit;
    public static int MaxMoonsAroundPlanetCount => instance.maxMoonsAroundPlanetCount;
    public static int MaxAsteroidFieldCount => instance.maxAsteroidFieldCount;
    public static int MinCelestialBodyCount => instance.minCelestialBodyCount;
    public static int MaxCelestialBodyCount => instance.maxCelestialBodyCount;
    public static int MaxOrbitCount => instance.maxOrbitCount;
    public static float DesignerOrbitSpeedMultiplier => instance.designerOrbitSpeedMultiplier;

    public static ObjectiveData[] Objectives => instance.objectives;

    /// <summary>
    /// The highest level index, one less than the threshold count; with an empty table it is -1.
    /// </summary>
    public static int Maximumlevel => instance.xpRequirementsForLevels.Length - 1;
    
    /// <summary>
    /// Scans thresholds from the highest level down and returns the first level whose requirement
    /// xp meets. Example: thresholds {0, 100, 250} and xp 180 fail at 250, pass at 100, and give
    /// level 1. XP below every threshold, or an empty table, returns 0.
    /// </summary>
    public static int GetLevelFromXP(int xp)
    {
        for (int i = instance.xpRequirementsForLevels.Length - 1; i >= 0; i--)
        {
            if (xp >= instance.xpRequirementsForLevels[i])
            {
                return i;
            }
        }
        return 0;
    }
    
    /// <summary>
    /// Level is clamped into the table, so -3 reads entry 0 and any level past the end reads the
    /// last entry. Example: {0, 100, 250} with level 7 returns 250. An empty table throws instead
    /// of clamping to a bad range.
    /// </summary>
    public static int GetXPReqForLevel(int level)
    {
        if (instance.xpRequirementsForLevels.Length == 0)
        {
            throw new Exception("No xp requirements have been setup");
        }

        return instance.xpRequirementsForLevels[Mathf.Clamp(level, 0, instance.xpRequirementsForLevels.Length - 1)];
    }
    
    /// <summary>
    /// Chooses among the levelBasedData entries using SLinq's Best over each entry's distance
    /// |Level - level|. Example: level 7 against entries at levels 5 and 10 gives distances 2 and
    /// 3.
    /// </summary>
    public static BlackholeGameManager.Difficulty GetMinigameDifficulty(int level)
    {
        return instance.levelBasedData.Best(d => Mathf.Abs(d.Level - level)).MinigameDifficulty;
    }

    /// <summary>
    /// Matches on exact Type equality of the selected implementation type, so a subtype or base
    /// type of type does not match.
    /// </summary>
    public static ObjectiveData GetObjectiveOfType(Type type)
    {
        return instance.objectives.Where(d => d.ImplementationType.SelectedType.Equals(type)).First();
    }

    /// <summary>
    /// These counts are resolved against the current save game's profile level each time they are
    /// read, so they need a loaded profile.
    /// </summary>
    public static int SimultaneousObjectiveCount => GetCountFromPlayerLevel(instance.simultaneousObjectivesPerUserLevel);

    public static int RequiredObjectivesCompletionCount => GetCountFromPlayerLevel(instance.requiredObjectivesCompletedPerUserLevel);

    public static int ObjectiveRewardPerUserLevel => GetCountFromPlayerLevel(instance.researchPointsPerObjectiveCompletedPerUserLevel);
    
    /// <summary>
    /// Starts at 1 and overwrites the result with the count of every entry whose UserLevel is at or
    /// below the profile level. The last qualifying entry in array order therefore wins, and with
    /// entries sorted by level that is the highest tier reached. Example: entries (1→2), (5→3),
    /// (10→4) at level 7 give 3. An empty array or no qualifying entry gives 1.
    /// </summary>
    private static int GetCountFromPlayerLevel(UserLevelCountData[] items)
    {
        int level = InterstellarProfileManager.CurrentSaveGame.Profile.Level;

        int result = 1;
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i].UserLevel <= level)
            {
                result = items[i].Count;
            }
        }
        return result;
    }
    
    /// <summary>
    /// Inspector-editable pair of a level and the minigame difficulty tied to it.
    /// </summary>
    [Serializable]
    private class LevelBasedSettingData
    {
        [SerializeField]
        private int level;
        public int Level => level;
        
        [SerializeField]
        private BlackholeGameManager.Difficulty minigameDifficulty;
        public BlackholeGameManager.Difficulty MinigameDifficulty => minigameDifficulty;
    }

    /// <summary>
    /// Inspector-editable pair of a user level and a count that GetCountFromPlayerLevel applies
    /// once the profile reaches that level.
    /// </summary>
    [Serializable]
    private class UserLevelCountData
    {
        [SerializeField]
        private int userLevel;
        public int UserLevel => userLevel;
        
        [SerializeField]
        private int count;
        public int Count => count;
    }
}
