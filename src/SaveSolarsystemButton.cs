/*
 * Handles a click that leaves the solar system screen: registered profiles save their solar system
 * data and leave only after the save succeeds, while unregistered ones leave without saving,
 * optionally after a registration request. A failed save shows a retry popup that repeats the
 * save.
 */
using UnityEngine;

[RequireComponent(typeof(UIButton))]
public class SaveSolarsystemButton : MonoBehaviour
{
    private enum screenType
    {
        GALAXY_MAP,
        MY_SOLAR_SYSTEM
    }

    [SerializeField] private bool askForRegistrationIfUnregistered = false;

    [SerializeField] private screenType gotoOnExit;

    private void OnClick()
    {
        if (InterstellarProfileManager.CurrentSaveGame.Profile.IsRegistered)
        {
            SaveAndExit();
        }
        else
        {
            if (askForRegistrationIfUnregistered)
            {
                ScreenInterstellar.ShowRegistrationRequest();
            }
            Exit();
        }
    }

    private void SaveAndExit()
    {
        InterstellarProfileManager.SaveSolarSystemData(InterstellarProfileManager.CurrentSaveGame.Profile, OnSystemSaved);
    }

    private void OnSystemSaved(WebError error)
    {

        if (error)
        {
            // A missing connection is reported to the player as a profile response error instead.
            if (error.code == WebErrorCode.NO_INTERNAL_CONNECTION.ToInt())
            {
                error = WebErrorLookup.ErrorFromCode(WebErrorCode.PROFILE_RESPONSE_ERROR);
            }

            // Retry calls SaveAndExit again, so leaving still waits for a successful save.
            ScreenInterstellar.ShowWebErrorRetryPopup(error, SaveAndExit, null, 1);
        }
        else
        {
            Exit();
        }

    }

    private void Exit()
    {
        var screen = Hierarchy.GetComponentInParents<ScreenInterstellar>(transform);
        GUINodes.GUIEvent evt = null;

        // The configured target picks the event sent to the main UI machine.
        switch (gotoOnExit)
        {
            case screenType.GALAXY_MAP:
                evt = new GUINodes.MainGalaxyMapConditionEvent();
                break;
            case screenType.MY_SOLAR_SYSTEM:
                evt = new GUINodes.MainMySolarSystemConditionEvent();
                break;
        }
        
        // Without an enclosing ScreenInterstellar, the event goes straight to the global event
        // system.
        if (screen != null)
        {
            screen.SendUIEvent(GUINodes.GUINodesMachineType.MAIN, evt);
        }
        else
        {
            UnitySingleton<GUINodes.GUINodesMachineEventSystem>.Instance.InvokeUIEvent(GUINodes.GUINodesMachineType.MAIN, evt);
        }
    }

}
