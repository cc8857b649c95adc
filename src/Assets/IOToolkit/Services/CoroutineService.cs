/*
 * Lets code that is not a MonoBehaviour run coroutines by starting each routine on the owning
 * MonoBehaviour. The routines therefore stop when that owner's GameObject is destroyed or
 * deactivated. Loop and CallAfter wrap timed routines built on WaitForSeconds, which counts scaled
 * game time.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Assets.IOToolkit.Services
{
    public interface ICoroutineService
    {
        void StartCoroutine(IEnumerator routine);
        void Loop(Func<bool> step, float interval);
        void CallAfter(float seconds, Action action);
    }

    // Runs coroutines on the MonoBehaviour that owns the service.
    public class CoroutineService : ICoroutineService
    {
        private readonly MonoBehaviour _owner;

        public CoroutineService(MonoBehaviour owner)
        {
            _owner = owner;
        }

        public void StartCoroutine(IEnumerator routine)
        {
            _owner.StartCoroutine(routine);
        }

        public void Loop(Func<bool> step, float interval)
        {
            // step runs at once, then again after each interval until it returns false; for
            // example, true, true, false gives three calls and two waits.
            StartCoroutine(LoopRoutine(step, interval));
        }

        public void CallAfter(float seconds, Action action)
        {
            StartCoroutine(After(seconds, action));
        }

        /// <summary>
        /// Internal and static so UnityThreadContext can run it on its own host.
        /// </summary>
        internal static IEnumerator After(float seconds, Action action)
        {
            yield return new WaitForSeconds(seconds);
            action();
        }

        private static IEnumerator LoopRoutine(Func<bool> step, float interval)
        {
            while (step())
            {
                yield return new WaitForSeconds(interval);
            }
        }
    }
}
