using UnityEngine;

/// <summary>
/// A class to control the changing of options like accelerometer map and touch controls based on what hand the player selects in settings.
/// </summary>
public class ControlsHandedness : MonoBehaviour {

    [SerializeField]
    private GameObject rightHanded;
    [SerializeField]
    private GameObject leftHanded;

    protected void Start()
    {
        // The handler is added in Start and removed at OnDestroy, so option changes still reach
        // this object while it is disabled.
        Options.Manager.Get<Options.HandedOptions>().onValueChanged += CheckHandControls;
    }

    protected void OnDestroy()
    {
        Options.Manager.Get<Options.HandedOptions>().onValueChanged -= CheckHandControls;
    }

    protected void OnEnable()
    {
        // Re-reads the option on each enable, so the layout is correct even if it changed while
        // inactive.
        CheckHandControls();
    }

    /// <summary>
    /// Get and save the selected option for hand controls.
    /// </summary>
    private void CheckHandControls()
    {
        Options.HandedOptions.Hand optionsHand = Options.Manager.Get<Options.HandedOptions>().Value;
        EnableObjects(optionsHand == Options.HandedOptions.Hand.RIGHT);
    }

    /// <summary>
    /// Enable or disable objects to balance between right handed and left handed controls.
    /// </summary>
    /// <param name="isRightHanded">If true, set controls for right handed, otherwise set controls for left handed.</param>
    private void EnableObjects(bool isRightHanded)
    {
        // Exactly one of the two layouts is active at a time.
        rightHanded.SetActive(isRightHanded);
        leftHanded.SetActive(!isRightHanded);
    }
}
