/*
 * Tries to display the sibling Upsight placement each time the referenced loading screen raises
 * LoadingScreenHidden. Awake subscribes without a null check, so the loading screen must be
 * assigned; OnDestroy removes the handler.
 */
using UnityEngine;

[RequireComponent(typeof(UpsightPlacementContainer))]
public class UpsightPlacementAfterStartup : MonoBehaviour 
{
    [SerializeField]
    private ScreenLoading loadingScreen;
    
    private UpsightPlacementContainer placement;

    protected void Awake()
    {
        placement = GetComponent<UpsightPlacementContainer>();
        loadingScreen.LoadingScreenHidden += HandleLoadingScreenHidden;
    }

    protected void OnDestroy()
    {
        if( loadingScreen != null )
        {
            loadingScreen.LoadingScreenHidden -= HandleLoadingScreenHidden;
        }
    }

    private void HandleLoadingScreenHidden()
    {
        placement.TryDisplay();
    }
}
