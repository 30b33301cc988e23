/*
 * Ship menu screen whose buttons pan a shared ShipMenuViewer to the upgrades or stylize view. Back
 * hides the viewer and goes to the galaxy map or to the previous screen, depending on
 * Hub.Navigation.ShipMenuFromGalaxyMap, and then clears that flag. From the second enable on, it
 * shows the systems-started count and refreshes the upgrade and patch panels. It then waits for an
 * object tagged Dependencies before showing the viewer at its main view.
 */
using UnityEngine;
using System.Collections;
using GUINodes;

public class ScreenMainShipMenu : ScreenMainShipMenuBase 
{
    #region Editor
    [SerializeField]
    private ShipMenuUpgradesUI upgradesUI;
    [SerializeField]
    private ShipMenuPatchesUI patchesUI;
    [SerializeField]
    private UIButton upgradesButton;
    [SerializeField]
    private UIButton stylizeButton;
    [SerializeField]
    private UIButton backButton;
    [SerializeField]
    private UILabel solarSystemsVisitedLabel;
    #endregion

    #region Fields
    /// <summary>
    /// True only until the first OnEnable, which skips all of its own work.
    /// </summary>
    private bool firstEnable = true;
    #endregion

    #region Getters & Setters
    #endregion
	
    #region Unity callbacks
    protected override void Awake()
    {
        base.Awake();
        
        InterstellarProfileManager.onUserProfileChanged += OnUserProfileChanged;

        upgradesButton.onClick += delegate
		{
			Viewer.PanToUpgrades();
		};
        
		stylizeButton.onClick += delegate
		{
			Viewer.PanToStylize();
		};

        backButton.onClick += delegate
		{
			Viewer.Hide();
			if(Hub.Navigation.ShipMenuFromGalaxyMap)
			{
				SendUIEvent<MainGalaxyMapConditionEvent>(GUINodesMachineType.MAIN, new MainGalaxyMapConditionEvent());
			}
			else
			{
				SendUIEvent<PreviousScreenEvent>(GUINodesMachineType.MAIN, new PreviousScreenEvent());
			}

			// Cleared after routing, so a later back press that did not come from the galaxy map
			// returns to the previous screen.
			Hub.Navigation.ShipMenuFromGalaxyMap = false;
		};
    }

    protected void OnDestroy()
    {
        InterstellarProfileManager.onUserProfileChanged -= OnUserProfileChanged;
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        if(firstEnable)
        {
            firstEnable = false;
            return;
        }
        string systemsVisitedFormatString = InterstellarProfileManager.CurrentSaveGame.GameData.Stats.NumberOfSystemsStarted.ToString();
        solarSystemsVisitedLabel.text = new UnlocalizedStringItem(systemsVisitedFormatString, StringItem.Effect.ForcedUpper);

        Refresh();
        // Stopping first keeps only one waiting coroutine when the screen is enabled again.
        StopCoroutine("WaitForDependencies");
        StartCoroutine("WaitForDependencies");
    }

    protected void Start()
    {
		// Viewer is looked up by tag, so it can be null if no tagged viewer exists yet.
		if(Viewer != null)
		{
			Viewer.Hide();
		}
    }
    #endregion

    #region Methods
    private void OnUserProfileChanged(InterstellarProfile profile)
    {
        patchesUI.ClearLatestPatches();
    }

    private void Refresh()
    {
        upgradesUI.Refresh();
        patchesUI.Refresh();
    }

    private IEnumerator WaitForDependencies()
    {
        
		// Polls once per frame; while nothing tagged Dependencies exists, it keeps waiting.
		while (GameObject.FindGameObjectWithTag("Dependencies") == null)
        {
            yield return null;
        }
		if(Viewer != null)
		{
			// Show and PanToMain run only when the viewer is not already in the ship menu.
			if(!Viewer.InShipMenu)
			{
				Viewer.Show();
				Viewer.PanToMain();
			}
		}
    }
    #endregion
}
