/*
 * Base for one ad provider: subclasses implement requesting ads and availability checks, while the
 * base holds the provider's priority and one pending completion callback. Each Show method only
 * stores the callback. A subclass later fires it through CallbackAction or one of the
 * InvokeCallBack helpers, and the helpers can also request the next ad right after.
 */
using System;
using System.Collections.Generic;

namespace Assets.Scripts.Ads
{
    public abstract class AdServiceBase
    {
        /// <summary>
        /// Only one callback is held, so a second Show call before completion replaces the first,
        /// and the first then never runs.
        /// </summary>
        private Action _callback;

        protected AdServiceBase(int priority)
        {
            Priority = priority;
        }

        public int Priority { get; private set; }
        public string ProviderName { get; protected set; }
        protected bool IsInicialized { get; set; }
        protected bool IsInterstitialAdIsLoaded { get; set; }
        protected bool IsRewaredBasedVideoAdIsLoaded { get; set; }
        protected Dictionary<string, AdPlacement> PlacementStates { get; set; }

        public virtual void InicializeAdService()
        {
            IsInicialized = true;
        }

        public abstract void RequestAd();

        public abstract void RequestAd(PlacementType type);

        public abstract bool IsAdAvailable();

        public abstract bool IsAdAvailable(PlacementType type);

        public virtual void ShowAd(Action callback)
        {
            _callback = callback;
        }

        public virtual void ShowRewardAd(Action callback)
        {
            _callback = callback;
        }

        public virtual void ShowSkippabledAd(Action callback)
        {
            _callback = callback;
        }

        public virtual void ShowNonSkippableAd(Action callback)
        {
            _callback = callback;
        }

        /// <summary>
        /// The field is cleared before invoking, so each stored callback runs at most once, and a
        /// callback that starts a new Show keeps that new callback.
        /// </summary>
        protected void CallbackAction()
        {
            var callback = _callback;
            _callback = null;
            if (callback != null)
            {
                callback();
            }
        }

        protected void InvokeCallBack()
        {
            CallbackAction();
        }

        protected void InvokeCallBackAndRequestAdd()
        {
            CallbackAction();
            RequestAd();
        }

        protected void InvokeCallBackAndRequestAdd(PlacementType type)
        {
            CallbackAction();
            RequestAd(type);
        }
    }
}
