using System;
using UnityEngine;

/// <summary>
/// The loading screen shown while the game starts; it reports when it has been hidden.
/// </summary>
public class ScreenLoading : MonoBehaviour
{
	public event Action LoadingScreenHidden = () => { };

	private void OnDisable()
	{
		LoadingScreenHidden();
	}
}
