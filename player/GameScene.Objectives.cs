// The first scene's objectives on the game screen: the notifier of received and completed
// objectives with its buttons, and the label of the player's level bar. The player prints the
// objectives and the level as they change.
using System;
using System.Linq;
using GUINodes;
using UnityEngine;

namespace Player
{
	public static partial class GameScene
	{
		static partial void BuildObjectives()
		{
			GameObject hud = Main.GetComponentInChildren<StateMainGame>(true).SceneObjects[0];
			// Awake as the scene loads, so it also hears the objectives received before the game
			// screen shows.
			ObjectiveNotifier notifier = Instance("Screens/Game/ObjectiveNotifier", "ObjectiveNotifier").GetComponent<ObjectiveNotifier>();
			notifier.transform.SetParent(hud.transform);
			notifier.transform.Find("ObjectivesShow").GetComponent<UIButton>().onClick += notifier.ShowActiveObjectives;
			notifier.transform.Find("Panel/ObjectivesClose").GetComponent<UIButton>().onClick += notifier.HideActiveObjectives;
			hud.transform.Find("Level").GetComponent<UILabel>().text = new Localization.LocalizedStringItem("text", "hud_level", StringItem.Effect.NoEffect);
		}

		/// <summary>
		/// Prints each objective received and how it ended, the objectives completed and the level reached.
		/// </summary>
		public static void PrintObjectives()
		{
			GameEvents.Subscribe<ObjectiveReceivedEvent>(evt =>
			{
				Console.WriteLine("objective received: " + Describe(evt.Objective));
				evt.Objective.FinishedCallback += (objective, success) => Console.WriteLine("objective " + (success ? "done: " : "failed: ") + Describe(objective));
			});
			GameEvents.Subscribe<ObjectivesCompletedEvent>(evt => Console.WriteLine("objectives completed"));
			GameEvents.Subscribe<LevelUpEvent>(evt => Console.WriteLine("level up: " + evt.newLevel));
		}

		/// <summary>
		/// The objective's text with its amount, seconds and bodies, these by the names `tap` finds.
		/// </summary>
		private static string Describe(ObjectiveBase objective)
		{
			ObjectiveData data = GameSettings.GetObjectiveOfType(objective.GetType());
			Localization.LocalizedStringItem text = new Localization.LocalizedStringItem(data.Description.LocalizedSheet, data.Description.LocalizedKey, StringItem.Effect.NoEffect);
			text.SetParameter("amount", new UnlocalizedStringItem(data.Amount.ToString(), StringItem.Effect.NoEffect));
			text.SetParameter("seconds", new UnlocalizedStringItem(data.Seconds.ToString(), StringItem.Effect.NoEffect));
			text.SetParameter("body", new UnlocalizedStringItem(string.Join(", ", objective.Dependencies.Select(body => body.name)), StringItem.Effect.NoEffect));
			return text.Value;
		}

		/// <summary>
		/// Prints whether the game screen's objectives panel and its fold-out button are shown (not
		/// scaled to nothing), when that changed while the screen shows.
		/// </summary>
		public static string PrintObjectivesPanel(string before)
		{
			ObjectiveNotifier notifier = UnityEngine.Object.FindObjectOfType<ObjectiveNotifier>();
			string now = notifier == null ? string.Empty : string.Format("objectives panel {0}, ObjectivesShow {1}",
				Shown(notifier.transform.Find("Panel")), Shown(notifier.transform.Find("ObjectivesShow")));
			if (now != before && now != string.Empty)
			{
				Console.WriteLine(now);
			}
			return now;
		}

		private static string Shown(Transform shown)
		{
			return shown.localScale == Vector3.zero ? "hidden" : "shown";
		}

		/// <summary>
		/// What the game screen's level bar shows: the level worked towards and how far.
		/// </summary>
		public static void PrintLevel()
		{
			UserLevelBar bar = UnityEngine.Object.FindObjectOfType<UserLevelBar>();
			if (bar != null)
			{
				Console.WriteLine(string.Format("level bar: {0}, {1:0%}", bar.GetComponent<UILabel>().localizedText, bar.Progress));
			}
		}
	}
}
