/*
 * Loads galaxy map data for the current profile, has the spawner build icons from it, and each
 * frame points an indicator at the icon for where the player is now: the active journey or,
 * failing that, the current solar system. Loading starts in Awake and again on every profile
 * change. The loading overlay and error popup appear only after the delayed enable has set
 * reallyEnabled, so a load that runs while the screen is hidden stays silent. A tap picks an icon
 * by distance, Travel routes it by icon type, and each action moves the camera first and does its
 * work in the transition callback.
 */
using System;
using GUINodes;
using SLinq;
using Swizzle;
using UnityEngine;

public class ScreenMainGalaxyMap : ScreenInterstellar
{
    [SerializeField] private GalaxyMapSpawner spawner;
    [SerializeField] private GalaxyMapCameraDirector cameraBehaviour;
    [SerializeField] private TargetIndicationUI currentIconIndicator;

    /// <summary>
    /// These three counts are passed straight to LoadData on every load.
    /// </summary>
    [SerializeField] private int friendCount = 10;
    [SerializeField] private int randomCount = 20;
    [SerializeField] private int journeyCount = 10;

    private GalaxyMapDataLoader dataLoader = new GalaxyMapDataLoader();
    /// <summary>
    /// Set only in DelayedEnable and cleared in OnDisable. It gates both the overlay and the popup,
    /// so every ShowOverlay made while it is true is matched by a HideOverlay in
    /// OnDataLoaderFinished or OnDisable.
    /// </summary>
    private bool reallyEnabled = false;

    /// <summary>
    /// Compared by reference in UpdateCurrentIcon, so the indicator is retargeted only when the
    /// icon actually changes.
    /// </summary>
    private GalaxyMapIconBase currentIcon;

    /// <summary>
    /// Remembered so CreateCurrentIcon can remove it from the spawner before making a replacement.
    /// </summary>
    private GalaxyMapIconBase createdIcon;

    protected void Awake()
    {
        base.Awake();
        // The finish handler is attached before the first Load, so that load's result reaches
        // OnDataLoaderFinished.
        dataLoader.onLoadingFinished += OnDataLoaderFinished;
        InterstellarProfileManager.onUserProfileChanged += OnUserProfileChanged;
        this.Load();
    }

    protected void OnDestroy()
    {
        // Removed here because the profile event is static and would otherwise keep calling Load
        // on a destroyed screen.
        InterstellarProfileManager.onUserProfileChanged -= OnUserProfileChanged;
    }

    private void OnUserProfileChanged(InterstellarProfile profile)
    {
        Load();
    }

    protected void OnEnable()
    {
        base.OnEnable();

        Hub.Input.TapDetected += OnTap;

        // The overlay and retry decisions are deferred to DelayedEnable rather than made inside
        // OnEnable.
        this.Invoke("DelayedEnable", 0.001f);
    }

    private void DelayedEnable()
    {
        this.reallyEnabled = true;

        // A load running while the screen was hidden never showed its overlay, so it is shown now.
        // A load that failed while hidden never showed its popup, so it is retried instead.
        if (dataLoader.IsLoading)
        {
            ShowOverlay();
        } 
        else if (dataLoader.LastError != null)
        {
            this.Load();
        }
    }

    protected void OnDisable()
    {
        Hub.Input.TapDetected -= OnTap;

        // Cancelling stops a pending DelayedEnable from setting reallyEnabled on a screen that is
        // already disabled.
        this.CancelInvoke("DelayedEnable");
        // The overlay of a load still running goes with the screen; DelayedEnable shows it again.
        if (this.reallyEnabled && dataLoader.IsLoading)
        {
            HideOverlay();
        }
        this.reallyEnabled = false;
    }

    protected void Update()
    {
        base.Update();

        this.UpdateCurrentIcon();
    }

    public void Load()
    {
        // While the screen is hidden, loading still happens, just without the overlay.
        if (this.reallyEnabled)
        {
            ShowOverlay();
        }
        
        dataLoader.LoadData(
            InterstellarProfileManager.CurrentSaveGame.Profile.Id,
            friendCount,
            randomCount,
            journeyCount
        );
    }

    private void OnDataLoaderFinished(WebError error, GalaxyMapData data)
    {
        if (this.reallyEnabled)
        {
            HideOverlay();
        }

        // Icons are built even while the screen is hidden. An error while hidden shows nothing
        // here and is left in LastError for DelayedEnable to retry.
        if (!error)
        {
            spawner.Build(data);
        }
        else if (this.reallyEnabled)
        {
            // An internal error is shown as a download error.
            if (error.code == WebErrorLookup.CODE_INTERNAL_ERROR)
            {
                error = WebErrorLookup.ErrorFromCode(WebErrorLookup.CODE_DOWNLOAD_ERROR);
            }

            // Retry simply calls Load again. The other choice redirects after 0.1 seconds through
            // Invoke.
            ShowWebErrorRetryPopup(error, this.Load, () =>
            {
                this.Invoke("Redirect", 0.1f);
            });
        }
    }

    private void Redirect()
    {
        // This parameterless overload exists so Invoke can call Redirect by name.
        Redirect(null);
    }

    private void UpdateCurrentIcon()
    {
        // Until the spawner holds icons, there is nothing to find or create, and the indicator
        // keeps its current state.
        if (!this.spawner.SpawnedIcons.Any())
        {
            return;
        }

        // An icon from the loaded data is preferred. Only when none matches is a separate icon
        // spawned for the current location.
        var newCurrentIcon = this.FindCurrentIcon() ?? this.CreateCurrentIcon();

        if (this.currentIcon != newCurrentIcon)
        {
            this.currentIcon = newCurrentIcon;
            // A null icon hides the indicator and clears its target.
            this.currentIconIndicator.gameObject.SetActive(this.currentIcon != null);
            this.currentIconIndicator.Target = this.currentIcon == null ? null : this.currentIcon.Locator;
        }
    }

    public GalaxyMapIconBase FindCurrentIcon()
    {
        // An active journey takes precedence over the current system. Systems are matched by Id,
        // while journeys must be the very same JourneyData object.
        if (JourneyManager.currentJourney == null)
        {
            if (Hub.Game.GameManager == null || Hub.Game.GameManager.CurrentSolarSystem == null) return null;

            string currentSystemId = Hub.Game.GameManager.CurrentSolarSystem.Id;
            return 
                this.spawner.SpawnedIcons // IEmumerable of generic GalaxyMapIconBase class
                .Select(icon => icon as GalaxyMapIcon<BasicSolarSystemData>) // GalaxyMapIcon<BasicSolarSystemData> ... or null
                .Where(icon => icon != null && icon.Data.Id == currentSystemId) // Ignore nulls
                .FirstOrDefault(); // Get the first one
        }
        else // Journey!!!
        {
            JourneyData currentJourney = JourneyManager.currentJourney;
            return
                this.spawner.SpawnedIcons // IEmumerable of generic GalaxyMapIconBase class
                .Select(icon => icon as GalaxyMapIcon<JourneyData>) // GalaxyMapIcon<JourneyData> ... or null
                .Where(icon => icon != null && icon.Data == currentJourney) // Ignore nulls
                .FirstOrDefault(); // Get the first one
        }
    }

    private GalaxyMapIconBase CreateCurrentIcon()
    {
        // An icon made for an earlier system that is not on the map gives its place to this one.
        this.spawner.Remove(this.createdIcon);
        this.createdIcon = this.CreateIconForCurrent();
        return this.createdIcon;
    }

    private GalaxyMapIconBase CreateIconForCurrent()
    {
        if (JourneyManager.currentJourney == null)
        {
            BasicSolarSystemData system = Hub.Game.GameManager == null ? null : Hub.Game.GameManager.CurrentSolarSystem;

            if (system == null) return null;

            SolarSystemContext context = SolarSystemContext.RandomSystem;
            // Context is MySolarSystem for the profile's own system, then FriendSystem if the
            // loaded friendSystemIds contain the id, else RandomSystem. For example, an id found
            // in friendSystemIds that is not the profile's system gives FriendSystem. With no
            // loaded data, the result falls back to RandomSystem.
            if (system == InterstellarProfileManager.CurrentSaveGame.Profile.BasicSolarSystem)
            {
                context = SolarSystemContext.MySolarSystem;
            }
            else if (this.dataLoader.LoadedData != null && Array.IndexOf(this.dataLoader.LoadedData.friendSystemIds, system.Id) >= 0)
            {
                context = SolarSystemContext.FriendSystem;
            }

            return this.spawner.InstantiateSingleIcon<BasicSolarSystemData>(context, system);
        }
        else
        {
            return this.spawner.InstantiateSingleIcon<JourneyData>(SolarSystemContext.Journey, JourneyManager.currentJourney);
        }
    }

    protected void OnTap(Vector2 position)
    {
        GalaxyMapIconBase icon = this.FindIconForSelection(position.x0y());

        if (icon != null)
        {
            this.Travel(icon);
        }
    }

    /// <summary>
    /// Icons are scanned in spawn order, and the first one within its MinSelectionRadius wins at
    /// once. Otherwise the nearest one within its MaxSelectionRadius wins, and null comes back if
    /// none qualify. For example, icons at distances 3 and then 0.5, each with min 1 and max 5: the
    /// first becomes closest, and the second returns immediately.
    /// </summary>
    private GalaxyMapIconBase FindIconForSelection(Vector3 location)
    {
        GalaxyMapIconBase closest = null;
        float closestDistance = float.PositiveInfinity;

        foreach (var icon in this.spawner.SpawnedIcons)
        {
            float distance = Vector3.Distance(location, icon.Locator.position);

            if (distance <= icon.MinSelectionRadius)
            {
                return icon;
            }
            else if (distance <= icon.MaxSelectionRadius && distance < closestDistance)
            {
                closest = icon;
                closestDistance = distance;
            }
        }

        return closest;
    }

    public void Travel(GalaxyMapIconBase icon)
    {
        // User icons are checked first, then journey icons. Anything else is cast to a
        // solar-system icon and passed to Explore.
        var userIcon = icon as UserGalaxyMapIcon;
        if (userIcon != null)
        {
            this.GoHome(userIcon);
        }
        else
        {
            var journeyIcon = icon as GalaxyMapIcon<JourneyData>;
            if (journeyIcon != null)
            {
                this.StartJourney(journeyIcon);
            }
            else
            {
                this.Explore(icon as GalaxyMapIcon<BasicSolarSystemData>);
            }
        }
    }

    public void Resume()
    {
        // The camera returns to the current icon, and then the UI goes back to the previous
        // screen.
        this.cameraBehaviour.TransitionToIcon(this.currentIcon, () =>
        {
            this.SendUIEvent(GUINodesMachineType.MAIN, new PreviousScreenEvent());
        });
    }

    public void GoHome()
    {
        this.GoHome(this.spawner.GetUserIcon());
    }
    private void GoHome(UserGalaxyMapIcon icon)
    {
        // Choosing the icon that is already current resumes instead of travelling.
        if (icon.Equals(currentIcon))
        {
            this.Resume();
        }
        else
        {
            cameraBehaviour.TransitionToIcon(icon, () =>
            {
                // Going home cancels any journey before the customize screen opens.
                JourneyManager.CancelJourney();
                SendUIEvent(GUINodesMachineType.MAIN, new MainCustomizeSolarSystemConditionEvent ());
            });
        }
    }

    public void Explore(GalaxyMapIcon<BasicSolarSystemData> icon)
    {
        if (icon.Equals(currentIcon))
        {
            this.Resume();
        }
        else
        {
            cameraBehaviour.TransitionToIcon(icon, () =>
            {
                // Until the "Gameplay" tutorial is complete, exploring sends the tutorial event
                // with journey tracking started, instead of exploring the system.
                if ( !Hub.Game.IsTutorialCompleted( "Gameplay" ) )
                {
                    JourneyManager.StartTrackingJourneyData();
                    this.SendUIEvent(GUINodesMachineType.MAIN, new MainTutorialConditionEvent());
                }
                else
                {
                    JourneyManager.CancelJourney();
                    ExploreManager.Explore( icon.Data );
                }
            });
        }
    }

    public void StartRandomJourney()
    {
        var availableRandomJourneys = this.spawner.SpawnedIcons
            .Select(icon => icon as GalaxyMapIcon<JourneyData>)
            .Where(icon => icon != null && !icon.Equals(this.currentIcon));

        // If no journey icon other than the current one exists, only a warning is logged.
        if (availableRandomJourneys.Any()) {
            GalaxyMapIcon<JourneyData> journey = (GalaxyMapIcon<JourneyData>)this.spawner.SpawnedIcons
                .Where(icon => icon.Context == SolarSystemContext.Journey && !icon.Equals(this.currentIcon))
                .Random();

            StartJourney(journey);
        }
        else
        {
            Debug.LogWarning("[GALAXY MAP] No new journey available.");
        }
    }

    public void StartJourney(GalaxyMapIcon<JourneyData> icon)
    {
        if (icon.Equals(currentIcon))
        {
            this.Resume();
        }
        else
        {
            cameraBehaviour.TransitionToIcon(icon, () =>
            {
                // Without the completed tutorial, the journey is not begun, and the tutorial event
                // is sent as in Explore.
                if (Hub.Game.IsTutorialCompleted("Gameplay"))
                {
                    JourneyManager.BeginJourney(icon.Data);
                }
                else
                {
                    JourneyManager.StartTrackingJourneyData();
                    this.SendUIEvent(GUINodesMachineType.MAIN, new MainTutorialConditionEvent());
                }
            });
        }
    }

    public void Customize()
    {
        // The camera always moves to the user icon first, whatever is current.
        cameraBehaviour.TransitionToIcon(this.spawner.GetUserIcon(), () =>
        {
            SendUIEvent(GUINodesMachineType.MAIN, new MainCustomizeSolarSystemConditionEvent());
        });
    }

    public void ViewPatches()
    {
        ViewPatches(InterstellarProfileManager.CurrentSaveGame.Profile);
    }

    public void ViewPatches(InterstellarProfile profile)
    {
        // Both view actions move the camera to a screen rather than an icon, and only log when the
        // transition ends.
        cameraBehaviour.TransitionToScreen(() =>
        {
            Debug.Log("[GALAXY MAP] View Patches");
        });
    }

    public void ViewObjectives()
    {
        cameraBehaviour.TransitionToScreen(() =>
        {
            Debug.Log("[GALAXY MAP] View Objectives");
        });
    }

    public void ViewShip()
    {
        // The ship menu opens once the camera reaches the current icon.
        cameraBehaviour.TransitionToIcon(this.currentIcon, () =>
        {
            SendUIEvent(GUINodesMachineType.MAIN, new MainShipMenuConditionEvent());
        });
    }
}
