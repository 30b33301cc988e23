using System.Collections.Generic;
using UnityEngine;

namespace GUINodes
{
    /// <summary>
    /// A state of the POPUP machine that shows one kind of popup. Requests wait in one queue for
    /// all popup states; one popup is shown at a time, the highest priority first, and one of
    /// higher priority than the popup on top is shown over it at once.
    /// </summary>
    public abstract class PopupState : Nodes.SceneState
    {
        private static readonly List<KeyValuePair<PopupRequest, PopupState>> queue = new List<KeyValuePair<PopupRequest, PopupState>>();

        /// <summary>
        /// The popups shown and not yet closed, the one on top last.
        /// </summary>
        private static readonly List<KeyValuePair<PopupRequest, PopupState>> shown = new List<KeyValuePair<PopupRequest, PopupState>>();

        public static bool PopupActive { get { return shown.Count > 0; } }

        /// <summary>
        /// The popup states on screen: the next popup waits until the last one has left.
        /// </summary>
        private static int statesShown;

        [SerializeField]
        protected PopupScreen popupScreen;

        protected GUINodesMachineEventSystem eventSystem;
        protected PopupRequest lastRequest;

        /// <summary>
        /// True while this state's popup is the one on top: from the moment its request is taken
        /// from the queue until it closes or another is shown over it.
        /// </summary>
        public bool Showing { get { return PopupActive && shown[shown.Count - 1].Value == this; } }

        public PopupScreen Screen { get { return popupScreen; } set { popupScreen = value; } }

        protected abstract void Subscribe();

        protected abstract void SetEventListeners();

        protected virtual void Start()
        {
            eventSystem = UnitySingleton<GUINodesMachineEventSystem>.Instance;
            Subscribe();
            popupScreen.onFinished += OnPopupFinished;
            SetEventListeners();
        }

        protected void OnPopupRequest(PopupRequest request)
        {
            int index = queue.FindIndex(entry => entry.Key.Priority < request.Priority);
            queue.Insert(index < 0 ? queue.Count : index, new KeyValuePair<PopupRequest, PopupState>(request, this));
        }

        /// <summary>
        /// Requests made in the same frame are all queued before one of them is shown.
        /// </summary>
        protected virtual void Update()
        {
            ShowNext();
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            statesShown++;
            // A popup shown again once the one over it has closed keeps its screen as it was.
            if (popupScreen.Request != lastRequest)
            {
                popupScreen.Initialize(lastRequest);
            }
        }

        protected override void OnDeactivate()
        {
            base.OnDeactivate();
            statesShown--;
        }

        /// <summary>
        /// The requests of a popup state that is gone are dropped with it.
        /// </summary>
        private void OnDestroy()
        {
            queue.RemoveAll(entry => entry.Value == this);
            shown.RemoveAll(entry => entry.Value == this);
            if (IsActive)
            {
                statesShown--;
            }
        }

        /// <summary>
        /// The popup below the closed one, if any, is on top again.
        /// </summary>
        private void OnPopupFinished()
        {
            int index = shown.FindLastIndex(entry => entry.Value == this);
            if (index >= 0)
            {
                shown.RemoveAt(index);
            }
            if (PopupActive)
            {
                Show(shown[shown.Count - 1]);
            }
        }

        private static void ShowNext()
        {
            if (queue.Count == 0 || (PopupActive ? queue[0].Key.Priority <= shown[shown.Count - 1].Key.Priority : statesShown > 0))
            {
                return;
            }
            shown.Add(queue[0]);
            queue.RemoveAt(0);
            Show(shown[shown.Count - 1]);
        }

        /// <summary>
        /// A state already on screen shows the request at once; any other shows it when the machine
        /// enters it.
        /// </summary>
        private static void Show(KeyValuePair<PopupRequest, PopupState> entry)
        {
            entry.Value.lastRequest = entry.Key;
            if (entry.Value.IsActive)
            {
                entry.Value.popupScreen.Initialize(entry.Key);
            }
        }
    }

    [Nodes.Classification("GUINodes")]
    public class StatePopupInfo : PopupState
    {
        protected override void Subscribe()
        {
            eventSystem.Subscribe<InfoPopupRequest>(OnPopupRequest);
        }

        protected override void SetEventListeners()
        {
        }
    }

    [Nodes.Classification("GUINodes")]
    public class StatePopupConfirmCancel : PopupState
    {
        protected override void Subscribe()
        {
            eventSystem.Subscribe<ConfirmCancelPopupRequest>(OnPopupRequest);
        }

        protected override void SetEventListeners()
        {
        }
    }

    /// <summary>
    /// Passes while its popup state is showing, or, with Shown false, once it has closed.
    /// </summary>
    [Nodes.Classification("GUINodes")]
    public class PopupShownCondition : Nodes.LinkCondition
    {
        public PopupState Popup;
        public bool Shown = true;

        protected override bool IsValid
        {
            get { return Popup.Showing == Shown; }
        }
    }
}
