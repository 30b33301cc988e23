/*
 * On activation, reads the solar-system token from SolarSystemDataManager, loads the matching
 * basic system behind an overlay, and passes the result to ExploreManager.Explore. On failure, a
 * retry popup either reruns the whole token load or redirects with a null argument. Internal
 * errors are shown to the user as download errors.
 */
using UnityEngine;
using Nodes;
using GUINodes;

[Classification("GUINodes")]
public class StateMainInitFromToken : GUINodes.State
{
    protected override void OnActivate()
    {
        base.OnActivate();
        LoadSystemFromToken();
    }

    private void LoadSystemFromToken()
    {
        // The overlay is shown on every attempt, including retries, and the load callback hides it
        // before handling success or failure.
        ScreenInterstellar.ShowOverlay();
        
        string token = SolarSystemDataManager.GetSolarSystemToken();
        SolarSystemDataManager.LoadBasicSolarSystemFromToken(token, OnSolarSystemDataLoaded);
    }

    private void OnSolarSystemDataLoaded(WebError error, BasicSolarSystemData system)
    {
        ScreenInterstellar.HideOverlay();
        if (!error)
        {
            ExploreManager.Explore(system);
        }
        else
        {
            if (error.code == WebErrorLookup.CODE_INTERNAL_ERROR)
            {
                error = WebErrorLookup.ErrorFromCode(WebErrorLookup.CODE_DOWNLOAD_ERROR);
            }
            ScreenInterstellar.ShowWebErrorRetryPopup(error, LoadSystemFromToken, () => ScreenInterstellar.Redirect(null));
        }
    }
}
