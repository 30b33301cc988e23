// The first scene's system designer on the customize screen: the add buttons, the ring panel, the
// system's name, the body panel's choice of bodies, delete and colour editors, and the Designer
// tutorial; the designer among the flight objects is given its part of the screen.
using UnityEngine;

namespace Player
{
	public static partial class GameScene
	{
		static partial void BuildDesigner()
		{
			DesignerSystemManager designer = Hub.SolarSystem.DesignerManager;
			GameObject screen = Hierarchy.GetComponentWithTag<UICanvas>().transform.Find("ScreenMainCustomizeSolarSystem").gameObject;
			CBS.CBSRoot panel = screen.GetComponentInChildren<CBS.CBSRoot>(true);
			Set(designer, "bodyPanel", panel);
			GameObject addPlanet = AddButton(screen, "AddPlanet", () => designer.AddBody("RockPlanet_V1")).gameObject;
			GameObject addAsteroid = AddButton(screen, "AddAsteroid", () => designer.AddBody("Asteroid_V1")).gameObject;
			AddButton(screen, "AddMoon", () => designer.AddBody("MetalMoon_V1"));
			Set(panel, "hideWhenActive", new[] { screen.transform.Find("SaveSolarSystem").gameObject, screen.transform.Find("SaveToGalaxyMap").gameObject, addPlanet, addAsteroid });
			AddButton(panel.gameObject, "BodyDelete", designer.DeleteSelectedBody);

			// A button for each body the selected one may become, moved aside when its type has one archetype.
			MoveOnArchTypeVariations types = AddChild<MoveOnArchTypeVariations>(panel.gameObject, "BodyTypes");
			Set(types, "noTypesAvailablePosition", new Vector3(0f, -100f, 0f));
			foreach (SystemBodyLibrary.Info info in SystemBodyLibrary.SystemBodies)
			{
				if (!info.hideInDesigner)
				{
					AddButton(types.gameObject, "Body" + info.id, () => designer.ReplaceSelectedBody(info.id));
				}
			}

			// The colour editors of the selected body, each a copy of a slider with its description.
			CBS.CBEditorElement editor = AddChild<CBS.CBEditorElement>(screen, "ColorEditor");
			editor.gameObject.AddComponent<UISlider>();
			Set(editor, "description", AddChild<UILabel>(editor.gameObject, "Description"));
			editor.gameObject.SetActive(false);
			Set(designer, "colorEditor", editor);
			Set(designer, "colorEditors", AddChild<Transform>(panel.gameObject, "BodyColors"));

			// The ring panel: the selected ring's ellipse and the most it may have.
			GameObject ring = AddChild<Transform>(screen, "RingPanel").gameObject;
			UISlider ellipse = AddChild<UISlider>(ring, "RingEllipse");
			EventDelegate.Add(ellipse.onChange, new EventDelegate(designer, "EllipseChanged"));
			Set(designer, "ellipseSlider", ellipse);
			AddChild<UISlider>(ring, "RingMaxEllipse").gameObject.AddComponent<MaxEllipticitySlider>();

			UIInput name = AddChild<UIInput>(screen, "SystemName");
			SolarSystemNamer namer = name.gameObject.AddComponent<SolarSystemNamer>();
			Set(namer, "input", name);
			Set(namer, "loadFilterFromResources", true);
			Set(namer, "defaultSystemName", new SerializedString { LocalizedSheet = "text", LocalizedKey = "designer_default_system_name" });
			EventDelegate.Add(name.onChange, new EventDelegate(namer, "UpdateText"));
			EventDelegate.Add(name.onSubmit, new EventDelegate(namer, "UpdateText"));

			Set(screen.AddComponent<StartTutorialOnEnable>(), "tutorialIds", new[] { "Designer" });

			// The saver comes after the designer in the scene's order, so that a quit lets go of an
			// unbought body before the game is saved.
			SaveOnApplicationQuit saver = new GameObject("SaveOnApplicationQuit").AddComponent<SaveOnApplicationQuit>();
			Set(saver, "SaveOnQuit", true);
			Set(saver, "SaveOnPause", true);
		}
	}
}
