/*
 * Shows a yes/no question. Yes, or the form's rate button, raises a confirm/cancel popup whose
 * confirm opens the Android store page; No shows a feedback form whose text is posted through
 * WebServiceClient. The popup handlers, the form's cancel button and the success popup all end in
 * Continue. Continue stores the rated flag in PlayerPrefs and sends NextScreenEvent. Each enable
 * goes back to the question view.
 */
using UnityEngine;
using System;
using GUINodes;
using WebService;
using static Localization;
using Object = UnityEngine.Object;

public class ScreenMainRateApp : ScreenInterstellar
{
    /// <summary>
    /// Continue writes 1 under this key.
    /// </summary>
    public const string PLAYERPREFS_RATED_KEY = "appRated";

    #region Editor
    [SerializeField]
    private GameObject questionRoot;
    [SerializeField]
    private GameObject formRoot;

    [SerializeField]
    private UIButton questionYesButton;
    [SerializeField]
    private UIButton questionNoButton;

    [SerializeField]
    private UIInput feedbackInput;
    [SerializeField]
    private UIButton feedbackSubmitButton;
    [SerializeField]
    private UIButton feedbackCancelButton;
    [SerializeField]
    private UIButton feedbackRateButton;

    [SerializeField]
    private UILabel feedbackForm;

    [SerializeField]
    private SerializedString popupHeader;
    [SerializeField]
    private SerializedString popupDescription;
    [SerializeField]
    private SerializedString popupCancelButtonText;
    [SerializeField]
    private SerializedString popupOkButtonText;
    #endregion

    #region Unity callbacks
    protected override void Awake()
    {
        base.Awake();

        // Yes and the form's rate button share one handler, so both lead to the same store popup.
        questionYesButton.onClick += InitExternalFeedback;
        questionNoButton.onClick += ShowForm;

        feedbackSubmitButton.onClick += OnFeedbackSendClick;
        feedbackCancelButton.onClick += Continue;
        feedbackRateButton.onClick += InitExternalFeedback;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        ShowQuestion();
    }
    #endregion
    
    #region Methods
    private void ShowQuestion()
    {
        questionRoot.SetActive(true);
        formRoot.SetActive(false);
    }

    private void ShowForm()
    {
        questionRoot.SetActive(false);
        formRoot.SetActive(true);
    }

    private void Continue()
    {
        PlayerPrefs.SetInt(PLAYERPREFS_RATED_KEY, 1);
        SendUIEvent<NextScreenEvent>(GUINodesMachineType.MAIN, new NextScreenEvent());
    }

    private void InitExternalFeedback()
    {
        var popupEventSystem = UnitySingleton<GUINodesMachineEventSystem>.Instance;

        // The popup handlers call Continue, so the screen moves on once the player answers.
        var popupEvent = new ConfirmCancelPopupRequest(null, popupDescription, PopupConfirmHandler, PopupCancelHandler, 1);

        popupEventSystem.InvokePopupEvent(popupEvent);
    }

    /// <summary>
    /// The overlay is shown while the request runs and hidden in its callback, before the code
    /// branches on the result.
    /// </summary>
    private void OnFeedbackSendClick()
    {
        Debug.Log("[FEEDBACK] Sending feedback...");
        ShowOverlay();

        string feedback = feedbackInput.value;

        WebServiceClient.SendFeedback(feedback, (error) =>
        {
            HideOverlay();
            Debug.Log("[FEEDBACK] Feedback sent to server: " + error);

            // A false error value is treated as success, and Continue is passed to the info popup.
            if (!error)
            {
                StringItem message = new LocalizedStringItem("text", "main_rateapp_feedback_success", StringItem.Effect.ForcedUpper);
                PopupRequest info = new InfoPopupRequest(null, message, Continue, 1);
                var popupEventSystem = UnitySingleton<GUINodesMachineEventSystem>.Instance;
                popupEventSystem.InvokePopupEvent(info);
            }
            else
            {
                // This same method is passed as the retry action, so a retry re-reads the input,
                // shows the overlay and sends again.
                ShowWebErrorRetryPopup(error, OnFeedbackSendClick);
            }
        });
    }

    private void OpenAndroidStore()
    {
        // This will open the androide store for InterplanetarY
        Application.OpenURL("market://details?id=" + Configuration.AndroiBundleId);
    }
            
    /// <summary>
    /// Opens the store first; Continue then saves the rated flag and moves the screen on.
    /// </summary>
    private void PopupConfirmHandler()
    {
        OpenAndroidStore();
        Continue();
    }

    private void PopupCancelHandler()
    {
        Continue();
    }
    #endregion
}
