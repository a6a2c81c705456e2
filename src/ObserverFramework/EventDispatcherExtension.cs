/*
 * Lets any MonoBehaviour register listeners and post events through the EventDispatcher singleton.
 */
using System;
using UnityEngine;

namespace ObserverFramework
{
    public static class EventDispatcherExtension
    {
        /// <summary>
        /// The sender is not passed on; only the event ID and the callback reach the dispatcher.
        /// </summary>
        public static void RegisterListener(this MonoBehaviour sender, EventID eventID, Action<Component, System.Object> callback)
        {
            EventDispatcher.Instance.RegisterListener(eventID, callback);
        }

        public static void PostEvent(this MonoBehaviour sender, EventID eventID, System.Object param)
        {
            // Passes the calling behaviour on as the sender.
            EventDispatcher.Instance.PostEvent(eventID, sender, param);
        }

        public static void PostEvent(this MonoBehaviour sender, EventID eventID)
        {
            // Posts with a null payload.
            EventDispatcher.Instance.PostEvent(eventID, sender, null);
        }
    }

}
