using UnityEngine;

/// <summary>
/// Simple Component that attempts to save the current game on any requested termination event.
/// 
/// Though Unity does fire OnApplicationQuit for us, with engine-supported OS termination messages (pushed home button to 
/// background on iOS for example is not officially supported), we fire off a few other messages that we'll use to
/// limit possible data loss on a target platform.
/// </summary>
public class SaveOnApplicationQuit : MonoBehaviour
{
	[UnityEngine.SerializeField]
	private bool SaveOnQuit;

	[UnityEngine.SerializeField]
	private bool SaveOnPause;

	[UnityEngine.SerializeField]
	private bool SaveOnFocus;


	/// <summary>
	/// Callback for unity to recieve window closing event.
	/// </summary>
	private void OnApplicationQuit()
	{
		// All three handlers save the same profile from CurrentSaveGame and pass null as the
		// second argument. Each save is gated by its own serialized toggle.
		if( SaveOnQuit )
		{
			// Save the game
			InterstellarProfileManager.SaveGameData( InterstellarProfileManager.CurrentSaveGame.Profile, null );
		}
	}

	/// <summary>
	/// Callback for OS-specific messages that might indicate loss of game focus.
	/// 
	/// Very OS dependant.
	/// </summary>
	/// <param name="pauseStatus">If set to <c>true</c> pause status.</param>
	private void OnApplicationPause( bool pauseStatus )
	{
		// Saves only on entering pause. Resuming calls this with false and does nothing.
		if( pauseStatus && SaveOnPause )
		{
			// Save the game
			InterstellarProfileManager.SaveGameData( InterstellarProfileManager.CurrentSaveGame.Profile, null );
		}
	}

	/// <summary>
	/// Callback for OS-specific messages that might indicate loss of game focus.
	/// 
	/// Pretty OS dependent.
	/// </summary>
	/// <param name="focusStatus">If set to <c>true</c> focus status.</param>
	private void OnApplicationFocus( bool focusStatus )
	{
		// Saves when the focus is lost. Regaining it does nothing.
		if( !focusStatus && SaveOnFocus )
		{
			// Save the game
			InterstellarProfileManager.SaveGameData( InterstellarProfileManager.CurrentSaveGame.Profile, null );
		}
	}
}
