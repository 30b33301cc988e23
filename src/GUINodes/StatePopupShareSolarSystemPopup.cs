/*
 * Subscribes to share-solar-system popup requests. When the shown popup screen reports it has
 * finished, it invokes the close callback of the request stored as the last one received.
 */
using System;
using Nodes;


namespace GUINodes
{
    public class StatePopupShareSolarSystemPopup : PopupState
    {
        protected override void Subscribe()
        {
            eventSystem.Subscribe<ShareSolarSystemPopupRequest>(OnPopupRequest);
        }

        protected override void SetEventListeners()
        {
            ((ScreenPopupShareSolarSystem)popupScreen).onFinished += OnPopupClosed;
        }

        private void OnPopupClosed()
        {
            ((ShareSolarSystemPopupRequest)lastRequest).InvokeOnClose();
        }
    }
}
