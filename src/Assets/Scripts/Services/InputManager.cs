/*
 * Tracks whether game input is enabled and answers whether the player is tapping, from real keys
 * or touches or from a simulated tap. Re-enabling input waits until the player lets go, so a touch
 * that is still held when input is disabled does not count as a new tap. Timed work runs through
 * the injected coroutine service.
 */
using System.Collections;
using Assets.IOToolkit.Services;
using UnityEngine;

namespace Assets.Scripts.Services
{
	public class InputManager
	{
        private readonly ICoroutineService _coroutineService;
        private bool _programaticSet;

        public InputManager(ICoroutineService coroutineService)
        {
            _coroutineService = coroutineService;
        }

        public bool IsGameInputEnabled { get; private set; }

	    public bool IsUserTapping
	    {
	        // A simulated tap counts even while game input is disabled; a real key press or touch
	        // counts only while input is enabled.
	        get { return (IsGameInputEnabled && IsUserTappingRaw) || _programaticSet; }
	    }

        public bool IsUserTappingRaw { get { return Input.anyKey || Input.touchCount > 0; } }

        public Vector2 CurrentTouch
        {
            get
            {
                // Returns the zero vector when there is no touch; otherwise it returns the first
                // touch's position.
                return Input.touches.Length == 0
                    ? new Vector2()
                    : Input.touches[0].position;
            }
        }

        public void DisableGameInput()
        {
            IsGameInputEnabled = false;
        }

		/// <summary>
		/// Must be run as a coroutine; input comes back through EnableGameInput, so it may stay off
		/// while the player keeps touching.
		/// </summary>
		public IEnumerator DisableInputForOneFrame()
		{
			DisableGameInput ();
			yield return new WaitForEndOfFrame ();
			EnableGameInput ();
		}

        public void EnableGameInput()
        {
            // Wait until user stops taping the screen after the loading -sreen palceholder
            if (IsUserTappingRaw)
            {
                // Polls with a 0.1 interval argument; the callback turns input on once nothing is
                // pressed and returns true while input is still disabled.
                _coroutineService.Loop(() =>
                {
                    if(!IsUserTappingRaw)
                        IsGameInputEnabled = true;
                    return !IsGameInputEnabled;
                }, 0.1f);
            }
            else
            {
                IsGameInputEnabled = true;
            }

        }

        public void SimulateTap(float waitTime = 0.1f)
        {
            _coroutineService.StartCoroutine(SetUserTapping(waitTime));
        }

        /// <summary>
        /// Holds the simulated tap for waitTime seconds; overlapping calls end it when the first
        /// one finishes.
        /// </summary>
        private IEnumerator SetUserTapping(float waitTime)
	    {
            _programaticSet = true;
            yield return new WaitForSeconds(waitTime);
            _programaticSet = false;
	    }
    }
}
