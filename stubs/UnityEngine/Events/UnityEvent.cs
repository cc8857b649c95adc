// Stand-in for UnityEngine.Events.UnityEvent (the engine is not rebuilt here): runtime listeners only.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> _listeners = new List<UnityAction>();

        /// <summary>
        /// Listeners are stored but never called, since this stub has no Invoke, unlike Unity.
        /// </summary>
        public void AddListener(UnityAction call)
        {
            _listeners.Add(call);
        }
    }
}
