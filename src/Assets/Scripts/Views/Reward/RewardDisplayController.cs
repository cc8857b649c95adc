/*
 * Builds reward cards for the reward view model and shows or clears them. Whenever Rewards changes
 * to a non-null list, each reward is copied from a template chosen by its type into Panel, and
 * rewards past MaxCardsPerPanel go to Panel2. ShowRewards turns the panels on and animates them
 * in; CleanupRewards turns them off and destroys every card. UsesBothPanels decides whether Panel2
 * follows Panel in SetPanels.
 */
using System.Collections.Generic;
using Assets.IOToolkit.Helpers;
using Assets.IOToolkit.Views;
using Assets.Scripts.Behaviours.Animation;
using Assets.Scripts.Model;
using Assets.Scripts.ViewModels;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Views.Reward
{
    public class RewardDisplayController : IoView<RewardViewModel>
    {
        public GridLayoutGroup Panel;
        public GridLayoutGroup Panel2;

        public GameObject Carrot;
        public GameObject Consumable;
        public GameObject Sale;
        public int MaxCardsPerPanel = 4;
        public bool UsesBothPanels;
        private bool _panelsActivated;

        protected override void Start()
        {
            base.Start();
            Binder.Bind<RewardViewModel>(DataContext, "Rewards", _ =>
            {
                // A null list is skipped, so clearing Rewards leaves the existing cards in place.
                if (DataContext.Rewards == null)
                {
                    return;
                }

                var rewards = DataContext.Rewards;
                AddRewardsToPanel(rewards);
            }, true);

        }

        private void AddRewardsToPanel(List<Model.Reward> rewards)
        {
            // A single-panel layout centres the cards; with overflow, Panel aligns to its lower
            // edge.
            Panel.childAlignment = TextAnchor.MiddleCenter;
            UsesBothPanels = false;
            for (int i = 0; i < rewards.Count && i < MaxCardsPerPanel; i++)
            {
                AddRewardToPanel(rewards[i], Panel.gameObject);
            }

            // With MaxCardsPerPanel 4 and 6 rewards, rewards 0-3 go to Panel and rewards 4-5 go to
            // Panel2.
            if (rewards.Count > MaxCardsPerPanel)
            {
                UsesBothPanels = true;
                Panel.childAlignment = TextAnchor.LowerCenter;

                for (int i = MaxCardsPerPanel; i < rewards.Count; i++)
                {
                    AddRewardToPanel(rewards[i], Panel2.gameObject);
                }
            }
        }

        private void AddRewardToPanel(Model.Reward reward, GameObject parent)
        {
            GameObject go = null;
            // Only Carrots, Consumable and Sale pick a template; any other type leaves go null
            // before the copy.
            switch (reward.RewardType)
            {
                case RewardType.Carrots:
                    go = Carrot;
                    break;

                case RewardType.Consumable:
                    go = Consumable;
                    break;

                case RewardType.Sale:
                    go = Sale;
                    break;
            }
            var copy = ResourceInstantiator.CreateCopy(go);
            copy.AddUiToParent(parent);
            // Each template carries a RewardDisplayView, which receives the reward this card
            // shows.
            copy.GetComponent<RewardDisplayView>().Reward = reward;
            copy.SetActive(true);
        }

        public void ShowRewards(int rewardCount)
        {
            // Recomputed from the count passed in rather than from the cards built: 5 with
            // MaxCardsPerPanel 4 turns Panel2 on.
            UsesBothPanels = rewardCount > MaxCardsPerPanel;
            SetPanels(true);
            _panelsActivated = true;
        }

        public void CleanupRewards()
        {
            // Panels are hidden before their children are destroyed; Panel2 is hidden only while
            // UsesBothPanels is still true.
            SetPanels(false);
            foreach (var child in Panel.gameObject.GetChildren())
            {
                Destroy(child);
            }
            foreach (var child in Panel2.gameObject.GetChildren())
            {
                Destroy(child);
            }
        }

        private void SetPanels(bool active)
        {
            Panel.gameObject.SetActive(active);
            // When UsesBothPanels is false, Panel2 keeps whatever active state it had.
            if (UsesBothPanels)
            {
                Panel2.gameObject.SetActive(active);
            }
            if (active)
            {
                Panel.gameObject.AnimateIn();
                if (UsesBothPanels)
                {
                    Panel2.gameObject.AnimateIn();
                }
            }
        }
    }
}
