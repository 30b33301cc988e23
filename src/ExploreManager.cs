using System;
using GUINodes;

/// <summary>
/// Starts exploring a solar system: keeps it as the system to load and leads to the explore
/// init screen, which loads and instantiates it.
/// </summary>
public static class ExploreManager
{
	public static event Action ExploreStarted = delegate { };

	public static BasicSolarSystemData SelectedSystem { get; set; }

	public static void Explore(BasicSolarSystemData system)
	{
		SelectedSystem = system;
		ExploreStarted();
		UnitySingleton<GUINodesMachineEventSystem>.Instance.InvokeUIEvent(GUINodesMachineType.MAIN, new MainExploreInitConditionEvent());
	}
}
