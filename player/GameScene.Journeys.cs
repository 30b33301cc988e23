// The first scene's journey screens: the overview of the journey's stops, the result at its end
// and the black hole minigame's wormhole calculation, each given to its MAIN state.
using GUINodes;
using UnityEngine;

namespace Player
{
	public static partial class GameScene
	{
		static partial void JourneyScreens(Transform canvas)
		{
			GameObject overview = UnderCanvas(canvas, (GameObject)Object.Instantiate(Resources.Load("Screens/JourneyOverview")));
			overview.name = "ScreenMainJourneyOverview";
			AddButton(overview, "JourneyContinue", overview.GetComponent<ScreenMainJourneyOverview>().Continue);
			AddEventButton<MainGalaxyMapConditionEvent>(overview, "JourneyGalaxyMap", GUINodesMachineType.MAIN);
			ShowScreen<StateMainJourneyOverview>(overview);

			GameObject result = UnderCanvas(canvas, (GameObject)Object.Instantiate(Resources.Load("Screens/JourneyResult")));
			result.name = "ScreenMainJourneyResult";
			AddEventButton<NextScreenEvent>(result, "JourneyResultContinue", GUINodesMachineType.MAIN);
			ShowScreen<StateMainJourneyResult>(result);

			GameObject blackhole = UnderCanvas(canvas, new GameObject("ScreenMainBlackholeMinigame"));
			WormholeCaluclationUI wormhole = AddChild<WormholeCaluclationUI>(blackhole, "WormholeCalculation");
			Set(wormhole, "slider", AddChild<UISlider>(wormhole.gameObject, "WormholeProgress"));
			Set(wormhole, "openWormholeLabel", AddChild<UILabel>(wormhole.gameObject, "OpenWormhole").gameObject);
			ShowScreen<StateMainBlackholeMinigame>(blackhole);
		}
	}
}
