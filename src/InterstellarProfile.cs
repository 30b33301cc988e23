/*
 * Holds a server profile whose public fields map to JSON keys, with defaults that describe an
 * unregistered user. The game data is kept out of JSON. Assigning it hooks its experience-changed
 * event, so Level follows experience and a level-up event fires whenever the level rises. The
 * solar system properties look up SolarSystemId again on every access.
 */
using static JSON;
using System.Linq;

/// <summary>
/// InterstellarProfile is a data wrapper class for storing profiles downloaded from the server.
/// </summary>
public class InterstellarProfile
{
    /// <summary>
    /// IsRegistered compares Id against this value, so a profile keeps reporting unregistered until
    /// the server gives it another id.
    /// </summary>
    public const string UNREGISTERED_USER_ID = "-1";
    public const int DEFAULT_USER_LEVEL = 0;

    [JsonName("level")]
    public int Level = DEFAULT_USER_LEVEL;

    [JsonName("id")]
    public string Id = UNREGISTERED_USER_ID;
  
    [JsonName("user_details")]
    public UserData.SocialUser User = new UserData.SocialUser();
  
    [JsonName("connections")]
    public string[] ConnectionIds = new string[0];
    
    [JsonName("solarsystem")]
    public string SolarSystemId = "-1";

    [JsonIgnore]
    private GameData gameData = new GameData();

    /// <summary>
    /// Whether the profile has any submitted game data attached to it
    /// </summary>
    public bool IsRegistered { get { return Id != UNREGISTERED_USER_ID; } }

    public bool HasConnections { get { return ConnectionIds.Length > 0; } }

    /// <summary>
    /// The GameData attached to the profile downloaded fromm the server
    /// </summary>
    public GameData GameData
    {
        get
        {
            return gameData;
        }
        set
        {
            // The handler is unhooked from the old data first, so changes to a replaced object no
            // longer alter this profile's Level.
            if (gameData != null)
                gameData.Resources.onExperienceAmountChanged -= OnExperienceAmountChanged;

            gameData = value;

            if (gameData != null)
            {
                gameData.Resources.onExperienceAmountChanged += OnExperienceAmountChanged;
                // This runs at once to sync Level to the new data. If the derived level exceeds
                // the current Level (0 by default), a LevelUpEvent fires during assignment.
                OnExperienceAmountChanged(gameData.Resources.Experience);
            }
        }
    }

    private void OnExperienceAmountChanged(int amount)
    {
        // The passed amount is ignored, and the level is recomputed from the total experience in
        // the current data.
        int currLevel = GameSettings.GetLevelFromXP(GameData.Resources.Experience);

        // Only a rise raises the event, while a drop just lowers Level silently.
        if (currLevel > Level)
            GameEvents.Invoke(new LevelUpEvent(currLevel));

        Level = currLevel;
    }

    /// <summary>
    /// Each call runs a full SolarSystemData lookup, and nothing is cached.
    /// </summary>
    public bool HasSolarSystem { get { return SolarSystem != null; } }

    public BasicSolarSystemData BasicSolarSystem {
        get {
            return SolarSystemDataManager.GetBasicSolarSystemData(SolarSystemId);
        }
    }

    public SolarSystemData SolarSystem { 
        get {
            return SolarSystemDataManager.GetSolarSystemData(SolarSystemId);
        }
    }
}
