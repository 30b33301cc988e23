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
			foreach (string label in new[] { "ResearchPoints", "LocalTime", "EarthTime" })
			{
				result.transform.Find(label).GetComponent<UILabel>().text = AccountText("journeyresult_" + label.ToLower());
			}
			// Placed in the scene, the screen's labels have had Awake before the screen is first shown.
			Behaviour resultScreen = result.GetComponent<ScreenMainJourneyResult>();
			resultScreen.enabled = false;
			result.SetActive(true);
			result.SetActive(false);
			resultScreen.enabled = true;
			AddEventButton<NextScreenEvent>(result, "JourneyResultContinue", GUINodesMachineType.MAIN);
			ShowScreen<StateMainJourneyResult>(result);

			GameObject blackhole = UnderCanvas(canvas, new GameObject("ScreenMainBlackholeMinigame"));
			WormholeCaluclationUI wormhole = AddChild<WormholeCaluclationUI>(blackhole, "WormholeCalculation");
			Set(wormhole, "slider", AddChild<UISlider>(wormhole.gameObject, "WormholeProgress"));
			Set(wormhole, "openWormholeLabel", TextLabel(wormhole.gameObject, "OpenWormhole", "blackhole_open_wormhole").gameObject);
			ShowScreen<StateMainBlackholeMinigame>(blackhole);
		}
	}
}
