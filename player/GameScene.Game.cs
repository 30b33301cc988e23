// The first scene's game screen: the flight HUD, shown while exploring and during the flight
// tutorial, and the tutorial window's buttons.
using System;
using GUINodes;
using UnityEngine;

namespace Player
{
	public static partial class GameScene
	{
		static partial void GameScreen(Transform canvas)
		{
			GameObject hud = UnderCanvas(canvas, (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Screens/Game")));
			hud.name = "ScreenMainGame";
			Set(hud.GetComponent<PowerUI>(), "warningStyle", new GUIStyle());
			Set(hud.GetComponent<HealthUI>(), "warningStyle", new GUIStyle());
			ShowScreen<StateMainGame>(hud);
			ShowScreen<StateTutorial>(hud);

			// The tutorial's end sends the MAIN machine on from the tutorial state.
			Link<Nodes.ActiveEventTriggeredCondition<TutorialCompletedEvent>>(Main, Main.GetComponentInChildren<StateTutorial>(true), Main.GetComponentInChildren<StateMainGalaxyMap>(true));
			Action<TutorialReceivedEvent> join = null;
			join = evt =>
			{
				GameEvents.Unsubscribe(join);
				// A scene built before this one has let go of its tutorial.
				if (hud == null)
				{
					return;
				}
				// MAIN leaves the tutorial state at once when the tutorial that state starts (Gameplay, as the
				// interface sets it) ends and is recorded, not when another tutorial running beside it ends,
				// before the tutorial chained to it starts; a state being left already stops its tutorial.
				Hub.TutorialManager.TutorialCompleted += () =>
				{
					if (Main.Current.IsActive && Hub.Game.IsTutorialCompleted("Gameplay"))
					{
						Main.SendEvent(new TutorialCompletedEvent());
					}
				};
				TutorialNotifier notifier = UnityEngine.Object.FindObjectOfType<TutorialNotifier>();
				notifier.transform.Find("Window/Next").GetComponent<UIButton>().onClick += notifier.NexPressed;
				notifier.transform.Find("Window/SkipTutorial").GetComponent<UIButton>().onClick += notifier.SkipTutorial;
			};
			GameEvents.Subscribe(join);
		}
	}
}
