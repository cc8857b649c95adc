/*
 * Minimal ad contract: initialize, request ads, and show one with a completion callback.
 */
using System;

namespace Assets.Scripts.Ads
{
    public interface IAdService
    {
        void InicializeAdService();

        void RequestAd();

        void ShowAd(Action callback);
    }
}
