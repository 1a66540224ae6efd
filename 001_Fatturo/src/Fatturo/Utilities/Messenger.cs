using System;
using System.Collections.Generic;

namespace Fatturo.Utilities
{
    /// <summary>
    /// Messaggi tra view e viewModel: ogni nome può avere più listener, chiamati in ordine e in modo
    /// sincrono; un nome senza listener viene ignorato.
    /// </summary>
    public class Messenger
    {
        private readonly Dictionary<string, List<Action>> m_cListeners = new Dictionary<string, List<Action>>();

        public void Register(string message, Action callback)
        {
            List<Action> listeners;
            if (!m_cListeners.TryGetValue(message, out listeners))
            {
                listeners = new List<Action>();
                m_cListeners.Add(message, listeners);
            }
            listeners.Add(callback);
        }

        public void NotifyColleagues(string message)
        {
            List<Action> listeners;
            if (m_cListeners.TryGetValue(message, out listeners))
            {
                foreach (Action callback in listeners.ToArray())
                {
                    callback();
                }
            }
        }
    }
}
