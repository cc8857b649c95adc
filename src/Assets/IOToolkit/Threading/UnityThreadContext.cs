/*
 * Singleton MonoBehaviour on its own GameObject, made lazily by Instance; RunAfter runs a delayed
 * action with the same routine as CoroutineService.CallAfter.
 */
using System;
using Assets.IOToolkit.Services;
using UnityEngine;

namespace Assets.IOToolkit.Threading
{
    // Runs work on the game loop; made on first use and kept across scene loads.
    public class UnityThreadContext : MonoBehaviour
    {
        private static UnityThreadContext _instance;

        public static UnityThreadContext Instance
        {
            get
            {
                // Unity's overloaded == also treats a destroyed instance as null, so a new host is
                // made; creating a GameObject must happen on Unity's main thread.
                if (_instance == null)
                {
                    var host = new GameObject("UnityThreadContext");
                    DontDestroyOnLoad(host);
                    _instance = host.AddComponent<UnityThreadContext>();
                }
                return _instance;
            }
        }

        public void RunAfter(Action action, float seconds)
        {
            // Arguments come in the order action, then seconds, the reverse of CallAfter.
            StartCoroutine(CoroutineService.After(seconds, action));
        }
    }
}
