using System.Collections.Generic;
using UnityEngine;

namespace GUINodes
{
    /// <summary>
    /// A state of the POPUP machine that shows one kind of popup. Requests wait in one queue for
    /// all popup states; one popup is shown at a time, the highest priority first.
    /// </summary>
    public abstract class PopupState : Nodes.SceneState
    {
        private static readonly List<KeyValuePair<PopupRequest, PopupState>> queue = new List<KeyValuePair<PopupRequest, PopupState>>();

        public static bool PopupActive { get; private set; }

        /// <summary>
        /// The popup states on screen: the next popup waits until the last one has left.
        /// </summary>
        private static int statesShown;

        [SerializeField]
        protected PopupScreen popupScreen;

        protected GUINodesMachineEventSystem eventSystem;
        protected PopupRequest lastRequest;

        /// <summary>
        /// True from the moment this state's request is taken from the queue until its popup closes.
        /// </summary>
        public bool Showing { get; private set; }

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
            popupScreen.Initialize(lastRequest);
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
            if (IsActive)
            {
                statesShown--;
            }
            if (Showing)
            {
                OnPopupFinished();
            }
        }

        private void OnPopupFinished()
        {
            Showing = false;
            PopupActive = false;
        }

        private static void ShowNext()
        {
            if (PopupActive || statesShown > 0 || queue.Count == 0)
            {
                return;
            }
            PopupState state = queue[0].Value;
            state.lastRequest = queue[0].Key;
            queue.RemoveAt(0);
            state.Showing = true;
            PopupActive = true;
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
