/*
 * Shows how full one capped cargo resource of the spawned ship is, as a rounded percentage and a
 * row of blip toggles, and covers the display with an overlay while the cargo is inactive.
 * OnShipSpawned fetches the cargo info and collects the blips from the grid. Update then redraws
 * them each frame from the cargo's amount and cap. A looping coroutine, started and stopped with
 * the component's enable state, plays an alert animation while an active cargo's progress is at or
 * below ALERT_PERCENTAGE.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// User interface for displaying percentage of capacity of a certain cap.
/// </summary>
public class CargoUI : ShipUI
{
    /// <summary>
    /// A fraction of the cap, so 0.2 means a fifth full.
    /// </summary>
    public const float ALERT_PERCENTAGE = 0.2f;

    [SerializeField]
    ResourceType resourceType;
    [SerializeField]
    ResourceInfo resourceInfo;

    [SerializeField]
    UILabel counterLabel;
    [SerializeField]
    UIGrid blipGrid;

    [SerializeField]
    GameObject inactiveOverlay;

    [SerializeField]
    UIAnimationPlayer outOfStockAnimation;

    CargoInfo cargoInfo;
    BlipToggleUI[] blipToggles;

    public float Progress { get { return cargoInfo == null ? 0f : cargoInfo.Progress; } }

    protected override void Awake()
    {
        base.Awake();

        if(inactiveOverlay != null)
            inactiveOverlay.SetActive(false);
    }

    private IEnumerator PlayAnimationWhenOutOfStock()
    {
        while(true)
        {
            if(outOfStockAnimation != null && cargoInfo != null)
            {
                // The alert is played again on each pass of the loop while this condition holds.
                if(ShipSpawned && cargoInfo.Active && cargoInfo.Progress <= ALERT_PERCENTAGE)
                {
                    //Play the alert animation.
                    yield return outOfStockAnimation.Play();
                }
                else
                {
                    //Return to the default value.
                    outOfStockAnimation.Direction = UIAnimationPlayer.PlayDirection.Forward;
                    // Sampling the start of the forward direction puts the animated elements back
                    // on their first frame.
                    outOfStockAnimation.SampleBegin();
                }
            }           

            yield return null;
        }
    }

    private void OnEnable()
    {
        // Started by name so that OnDisable can stop it with the matching string overload.
        StartCoroutine("PlayAnimationWhenOutOfStock");
    }

    private void OnDisable()
    {
        StopCoroutine("PlayAnimationWhenOutOfStock");
    }
    
    protected void Update()
    {
        // cargoInfo and blipToggles are set only when the ship spawns with a capped cargo, so
        // nothing runs before that.
        if(!ShipSpawned || !cargoInfo.Cap.HasValue)
            return;
        
        if(cargoInfo.Active)
        {
            if(inactiveOverlay != null)
                inactiveOverlay.SetActive(false);
            
            // Example: an amount of 30 with a cap of 40 gives 0.75, which is shown as 75%.
            float progress = cargoInfo.Amount / cargoInfo.Cap.Value;

            int percentage = Mathf.RoundToInt(progress*100f);

            if(counterLabel != null)
                counterLabel.text = new UnlocalizedStringItem(percentage + "%", StringItem.Effect.NoEffect);

            // Rounded up, so any amount above zero lights at least one blip. With 10 blips and
            // progress 0.75, 7.5 rounds up to 8, and blips 0 to 7 turn on.
            int litBlipCount = Mathf.CeilToInt(progress*blipToggles.Length);
            for(int i = 0; i < blipToggles.Length; i++)
            {
                if(i <= litBlipCount-1)
                    blipToggles[i].TurnOn();
                else
                    blipToggles[i].TurnOff();
            }
        }
        else
        {
            if(inactiveOverlay != null)
                inactiveOverlay.SetActive(true);
        }
    }

    protected override void OnShipSpawned()
    {
        base.OnShipSpawned();

        cargoInfo = shipHandle.shipCargo.GetCargoInfo(resourceType);

        // An uncapped cargo has no fraction to show, so the element's graphics are hidden and no
        // blips are gathered.
        if(!cargoInfo.Cap.HasValue)
        {
            Debug.LogError("We've created an element for a non capped type, which is not allowed.");
            graphicsGameObject.SetActive(false);
            return;
        }

        // The blip order follows what GetElements returns, and Update lights them from index 0
        // upward.
        Transform[] blipTransforms = blipGrid.GetElements().ToArray();

        blipToggles = new BlipToggleUI[blipTransforms.Length];

        for(int i = 0; i < blipTransforms.Length; i++)
        {
            blipToggles[i] = blipTransforms[i].GetComponent<BlipToggleUI>();
        }
    }
}
