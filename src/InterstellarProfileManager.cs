using System;

/// <summary>
/// Keeps the signed-in player's save game and its profile.
/// </summary>
public static class InterstellarProfileManager
{
	public static event Action<InterstellarProfile> onUserProfileChanged = profile => { };

	private static SaveGame currentSaveGame;

	/// <summary>
	/// The save of the player; an unregistered player starts with a fresh one.
	/// </summary>
	public static SaveGame CurrentSaveGame
	{
		get { return currentSaveGame ?? (currentSaveGame = CreateSaveGame(new InterstellarProfile(), new GameData())); }
	}

	/// <summary>
	/// The profile and the save share one GameData.
	/// </summary>
	private static SaveGame CreateSaveGame(InterstellarProfile profile, GameData gameData)
	{
		profile.GameData = gameData;
		return new SaveGame { Profile = profile, GameData = gameData };
	}
}
