using System;
using System.Collections.Generic;
using UnityEngine;

namespace GUINodes
{
    /// <summary>
    /// Hands UI events to the machine of their type and popup requests to the popup states that
    /// subscribed to their type.
    /// </summary>
    public class GUINodesMachineEventSystem : UnitySingleton<GUINodesMachineEventSystem>
    {
        /// <summary>
        /// Indexed by GUINodesMachineType.
        /// </summary>
        [SerializeField]
        private Nodes.Machine[] machines = new Nodes.Machine[0];

        private readonly Dictionary<Type, Action<PopupRequest>> popupHandlers = new Dictionary<Type, Action<PopupRequest>>();

        public Nodes.Machine[] Machines { get { return machines; } set { machines = value; } }

        public void InvokeUIEvent(GUINodesMachineType type, GUIEvent evt)
        {
            machines[(int)type].SendEvent(evt);
        }

        public void InvokeUIEvent<T>(GUINodesMachineType type, T evt) where T : GUIEvent
        {
            InvokeUIEvent(type, (GUIEvent)evt);
        }

        /// <summary>
        /// Requests go to the subscribers of the request's own type.
        /// </summary>
        public void InvokePopupEvent(PopupRequest request)
        {
            Action<PopupRequest> handlers;
            if (popupHandlers.TryGetValue(request.GetType(), out handlers))
            {
                handlers(request);
            }
        }

        public void Subscribe<T>(Action<T> handler) where T : PopupRequest
        {
            Action<PopupRequest> handlers;
            popupHandlers.TryGetValue(typeof(T), out handlers);
            popupHandlers[typeof(T)] = handlers + (request => handler((T)request));
        }
    }
}
