/*
 * Serializable settings groups for a tutorial chapter. They cover screen masking and input
 * blocking with their continue and fail triggers, notifier text and popups, per-platform sprites,
 * and HUD elements to disable.
 */
using System;
using UnityEngine;

[Serializable]
public class TutorialMaskData
{
    public bool BlockAllInput;
    public bool BlockInputPartially;
    public bool ContinueTutorialOnButtonPressed;
    public bool ContinueTutorialOnButtonHide;
    public bool FailTutorialOnButtonHide;
    public bool FailTutorialOnButtonObstructed;
    public bool FailTutorialOnMaskLookupHide;
    public bool ContinueTutorialOnMaskLookupHide;

    /// <summary>
    /// The inspector limits DimScreen to 0..1.
    /// </summary>
    [Range(0, 1)]
    public float DimScreen;
    public string MaskSpriteName;
    public string MaskTopLeftId;
    public string MaskBottomRightId;
}

[Serializable]
public class TutorialNotifierText
{
    [SerializeField]
    SerializedString MobileText;
    [SerializeField]
    SerializedString WebText;

    /// <summary>
    /// Text always returns MobileText; WebText is serialized but not read here.
    /// </summary>
    public StringItem Text
    {
        get { return MobileText; }
    }
}

[Serializable]
public class TutorialUIDisablerData
{
    /// <summary>
    /// Values are explicit and not in declaration order. Unity stores enum fields as numbers, so
    /// changing a value remaps saved data.
    /// </summary>
    public enum TutorialUIDisablerElementType
    {
        None = 0,
        HudDesignerTop = 3,
        PowerHud = 1,
        TimeHud = 2,
        HudDesignerBottom = 4,
        TopBar = 5,
        PauseButton = 7,
        GalaxyMapButton = 8,
        BrakeButton = 9,
        ZoomButton = 10,
        ObjectivesHud = 11,
        OutOfBoundsHud = 12,
        HudDesignerPauseButton = 13,
        HudDesignerAddMoonDestroyBody = 14,
		HudDesignerMySolarSystem = 15,
		HudDesignerAdvanced = 16,
		HudDesignerShare = 17
    }

    public TutorialUIDisablerElementType[] ElementsToDisable;
}

[Serializable]
public class TutorialNotifierData
{
    /// <summary>
    /// Defaults to true, so a new chapter shows its notifier unless turned off.
    /// </summary>
    public bool ShowNotifier = true;
    public TutorialNotifierText NotifierTitle;
    public TutorialNotifierText NotifierText;
    public bool AnimateIn;
    public bool AnimateOut;
    public bool ShowCompletedPopup;
    public bool ShowFailedPopup;
    public SerializedString FailedPopupText;
    public bool ShowSkipTutorialButton;

    public bool ShowNextButton;
    public SerializedString NextButtonText;
}

[Serializable]
public class TutorialSpriteData
{
    [Serializable]
    public class TutorialSpriteGroupData
    {
        public string TransformLookupId;
        public GameObject PrefabMobile;
        public SerializedString TextMobile;
        public GameObject PrefabWeb;
        public SerializedString TextWeb;
    }

    public TutorialSpriteGroupData[] Sprites;
    public GameObject Reticle;
}
