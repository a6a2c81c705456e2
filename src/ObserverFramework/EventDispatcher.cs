/*
 * Global event bus created on first use: listeners register per EventID, and PostEvent calls them
 * in registration order with the sender and a free-form parameter. Listeners whose target is a
 * destroyed Unity object are dropped when an event next reaches them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ObserverFramework
{
	public class EventDispatcher
	{
		static EventDispatcher s_Instance;

		public static EventDispatcher Instance
		{
			get
			{
				if (s_Instance == null)
				{
					s_Instance = new EventDispatcher();
				}
				return s_Instance;
			}
		}

		Dictionary<EventID, List<Action<Component, object>>> m_Listeners = new Dictionary<EventID, List<Action<Component, object>>>();

		public void RegisterListener(EventID eventID, Action<Component, object> callback)
		{
			if (callback == null)
			{
				return;
			}
			List<Action<Component, object>> listeners;
			if (!m_Listeners.TryGetValue(eventID, out listeners))
			{
				listeners = new List<Action<Component, object>>();
				m_Listeners.Add(eventID, listeners);
			}
			// A multicast delegate is split into its parts so each is checked and removed on its
			// own; registering the same method twice makes it run twice.
			foreach (Delegate listener in callback.GetInvocationList())
			{
				listeners.Add((Action<Component, object>)listener);
			}
		}

		public void PostEvent(EventID eventID, Component sender, object param)
		{
			List<Action<Component, object>> listeners;
			if (!m_Listeners.TryGetValue(eventID, out listeners))
			{
				return;
			}
			// A listener may register or be destroyed while the event runs, so the call goes over a copy.
			Action<Component, object>[] callbacks = listeners.ToArray();
			for (int i = 0; i < callbacks.Length; i++)
			{
				if (IsDestroyed(callbacks[i]))
				{
					// Remove drops the first equal entry from the live list, not from the copy
					// being walked.
					listeners.Remove(callbacks[i]);
					continue;
				}
				callbacks[i](sender, param);
			}
		}

		static bool IsDestroyed(Action<Component, object> listener)
		{
			UnityEngine.Object owner = listener.Target as UnityEngine.Object;
			// Target is null for static methods, which never count as destroyed; a destroyed Unity
			// object compares equal to null while its reference is not null.
			return !ReferenceEquals(owner, null) && owner == null;
		}
	}
}
