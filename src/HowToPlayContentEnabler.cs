using System;
using UnityEngine;

/// <summary>
/// Shows the how-to-play pages that belong to the current game mode.
/// </summary>
public class HowToPlayContentEnabler : MonoBehaviour
{
	[Serializable]
	public class ModeContent
	{
		public NavigationHub.Mode mode;
		public GameObject content;
	}

	[SerializeField]
	private ModeContent[] contents = new ModeContent[0];

	public Action RefreshGameMode { get { return Refresh; } }

	private void Refresh()
	{
		foreach (ModeContent modeContent in contents)
		{
			modeContent.content.SetActive(modeContent.mode == Hub.Navigation.GameMode);
		}
	}
}
