/*
 * Adapts the Vungle SDK to the AdServiceBase contract, keyed by the base's PlacementStates
 * dictionary taken from AdServiceConstants.VunglePlacements. Initialization subscribes to SDK
 * events, then passes every placement key to Vungle.init. Among those events, onInitializeEvent
 * sets IsInicialized, adPlayableEvent updates each known placement's State, onAdStartedEvent calls
 * InvokeCallBack and onAdFinishedEvent reloads through RequestAd. Show methods try a rewarded or
 * non-skippable placement first, shown with localized alert strings, then a skippable one, and
 * call CallbackAction when neither plays; ShowSkippabledAd reverses that order. Request and
 * availability methods return early while PlacementStates is null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.IOToolkit.Resources;
using UnityEngine;

namespace Assets.Scripts.Ads
{
    public class VungleAdService : AdServiceBase
    {
        public VungleAdService(int priority) : base(priority)
        {
            ProviderName = "Vungle";
        }

        public override void InicializeAdService()
        {
            PlacementStates = AdServiceConstants.VunglePlacements;
            var ids = PlacementStates.Keys.ToArray();
            // Subscribing before Vungle.init means any events raised during initialization already
            // have handlers.
            InitializeAdServiceEventsHandlers();
            Vungle.init("YOUR_VUNGLE_APP_ID", ids);
            base.InicializeAdService();
        }

        /// <summary>
        /// Loads every placement the SDK does not report as available. ElementAt walks the
        /// dictionary from its start on each pass.
        /// </summary>
        public override void RequestAd()
        {
            if (PlacementStates == null)
                return;

            for (var i = 0; i < PlacementStates.Keys.Count; i++)
            {
                var placement = PlacementStates.ElementAt(i).Value;
                if (!Vungle.isAdvertAvailable(placement.Id))
                {
                    Vungle.loadAd(placement.Id);
                }
            }
        }

        /// <summary>
        /// Same as RequestAd, limited to placements of the given type.
        /// </summary>
        public override void RequestAd(PlacementType type)
        {
            if (PlacementStates == null)
                return;

            var placements = PlacementStates.Where(p => p.Value.Type == type).ToList();
            for (var i = 0; i < placements.Count; i++)
            {
                var placement = placements[i].Value;
                if (!Vungle.isAdvertAvailable(placement.Id))
                {
                    Vungle.loadAd(placement.Id);
                }
            }
        }

        /// <summary>
        /// Returns false without asking the SDK when there is no network. Any stops at the first
        /// available placement, so only the placements it visited get their State updated. With
        /// three placements where the second is available, the first becomes NotAvailable, the
        /// second Available, and the third keeps its old State.
        /// </summary>
        public override bool IsAdAvailable()
        {
            if (PlacementStates == null)
                return false;

            if(Application.internetReachability == NetworkReachability.NotReachable)
                return false;

            return PlacementStates.Any(placement =>
            {
                if (Vungle.isAdvertAvailable(placement.Key))
                {
                    placement.Value.State = PlacementAvailable.Available;
                    return true;
                }
                placement.Value.State = PlacementAvailable.NotAvailable;
                return false;
            });
        }

        /// <summary>
        /// Same as the parameterless version, but only placements of the given type are checked and
        /// updated.
        /// </summary>
        public override bool IsAdAvailable(PlacementType type)
        {
            if (PlacementStates == null)
                return false;

            if(Application.internetReachability == NetworkReachability.NotReachable)
                return false;

            if (Application.internetReachability == NetworkReachability.NotReachable)
                return false;

            var placements = PlacementStates.Where(p => p.Value.Type == type).ToList();
            return placements.Any(placement =>
            {
                if (Vungle.isAdvertAvailable(placement.Key))
                {
                    placement.Value.State = PlacementAvailable.Available;
                    return true;
                }
                placement.Value.State = PlacementAvailable.NotAvailable;
                return false;
            });
        }

        /// <summary>
        /// Tries a rewarded or non-skippable placement first, then a skippable one, and calls
        /// CallbackAction only when both attempts fail.
        /// </summary>
        public override void ShowAd(Action callback)
        {
            base.ShowAd(callback);
            if (!ShowNoSkippable())
            {
                if (!ShowSkippable())
                {
                    CallbackAction();
                }
            }
        }

        public override void ShowRewardAd(Action callback)
        {
            base.ShowRewardAd(callback);
            if (!ShowNoSkippable())
            {
                if (!ShowSkippable())
                {
                    CallbackAction();
                }
            }
        }

        /// <summary>
        /// Tries a skippable placement first, then a rewarded or non-skippable one.
        /// </summary>
        public override void ShowSkippabledAd(Action callback)
        {
            base.ShowSkippabledAd(callback);
            if (!ShowSkippable())
            {
                if (!ShowNoSkippable())
                {
                    CallbackAction();
                }
            }
        }

        public override void ShowNonSkippableAd(Action callback)
        {
            base.ShowNonSkippableAd(callback);
            if (!ShowNoSkippable())
            {
                if (!ShowSkippable())
                {
                    CallbackAction();
                }
            }
        }

        /// <summary>
        /// Takes the first placement, in dictionary order, that is both available and skippable.
        /// Returns whether one was played.
        /// </summary>
        private bool ShowSkippable()
        {
            var availablePlacement = PlacementStates.Values.FirstOrDefault(placement =>
                Vungle.isAdvertAvailable(placement.Id) && placement.Type == PlacementType.SkippableInterstitial);
            if (availablePlacement != null)
            {
                Vungle.playAd(availablePlacement.Id);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Matches NonSkippableInterstitial or RewardedInterstitial. The played ad gets four
        /// strings from ResourceManager under the alert keys.
        /// </summary>
        private bool ShowNoSkippable()
        {
            var availablePlacement = PlacementStates.Values.FirstOrDefault(placement =>
                Vungle.isAdvertAvailable(placement.Id) &&
                (placement.Type == PlacementType.NonSkippableInterstitial ||
                placement.Type == PlacementType.RewardedInterstitial));

            if (availablePlacement != null)
            {
                Vungle.playAd(new Dictionary<string, object>
                {
                    {"alertTitle",ResourceManager.GetString("Reward_PopUp_Title")},
                    {"alertText", ResourceManager.GetString("Reward_PopUp_Description")},
                    {"closeText", ResourceManager.GetString("Reward_PopUp_Close_Button_Description")},
                    {"continueText", ResourceManager.GetString("Reward_PopUp_Continue_Button_Description")}
                }, availablePlacement.Id);
                return true;
            }
            return false;
        }

        /// <summary>
        /// adPlayableEvent ignores ids that are not in PlacementStates. InvokeCallBack runs when an
        /// ad starts, not when it ends.
        /// </summary>
        private void InitializeAdServiceEventsHandlers()
        {
            Vungle.onAdStartedEvent += (string placementId) =>
            {
                InvokeCallBack();
            };
            Vungle.onAdFinishedEvent += (placementId, args) =>
            {
                // Every finished ad triggers a load of all placements that are not currently
                // available.
                RequestAd();
            };

            Vungle.adPlayableEvent += (placementId, adPlayable) =>
            {
                if (PlacementStates.ContainsKey(placementId))
                    PlacementStates[placementId].State = adPlayable
                        ? PlacementAvailable.Available
                        : PlacementAvailable.NotAvailable;
            };

            Vungle.onLogEvent += (log) =>
            {
            };

            Vungle.onInitializeEvent += () =>
            {
                IsInicialized = true;
            };
        }
    }
}
