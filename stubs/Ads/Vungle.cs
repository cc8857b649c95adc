// Stand-in for the Vungle SDK (global Vungle class; the ad network is not rebuilt): no placement ever has an ad, so loading reports it unplayable.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AdFinishedEventArgs
{
}

public static class Vungle
{
    public static event Action onInitializeEvent;
    public static event Action<string, bool> adPlayableEvent;
    public static event Action<string> onAdStartedEvent;
    public static event Action<string, AdFinishedEventArgs> onAdFinishedEvent;
    public static event Action<string> onLogEvent;

    public static void init(string appId, string[] placementIds)
    {
        Debug.Log("Vungle stand-in: initialised " + appId);
        if (onInitializeEvent != null)
        {
            onInitializeEvent();
        }
    }

    public static bool isAdvertAvailable(string placementId)
    {
        return false;
    }

    public static void loadAd(string placementId)
    {
        if (adPlayableEvent != null)
        {
            adPlayableEvent(placementId, false);
        }
    }

    public static void playAd(string placementId)
    {
        Debug.Log("Vungle stand-in: no ad to play for " + placementId);
    }

    public static void playAd(Dictionary<string, object> options, string placementId)
    {
        playAd(placementId);
    }
}
