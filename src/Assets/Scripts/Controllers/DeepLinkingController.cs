/*
 * Grants a reward once per launch URL. Load reads the URL the app was opened with and skips it
 * when empty or already in the player's DeepLinks. Otherwise it parses the query into a
 * DeepLinkReward and grants carrots, consumables or a reward box. The URL stays in DeepLinks only
 * if the grant succeeds, so each link pays out at most once and a failed one can be tried again.
 */
using System;
using Assets.Scripts.Model;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    // Reward links: superbunny://reward?type=Carrots&amount=500, superbunny://reward?type=Consumable&data=Revive[&amount=2],
    // superbunny://reward?type=Box&data=Gold (Bronze, Silver, Gold).
    public class DeepLinkingController
    {
        private readonly PlayerController _playerController;
        private readonly StoreController _storeController;
        private readonly RewardController _rewardController;

        public DeepLinkingController(PlayerController playerController, StoreController storeController, RewardController rewardController)
        {
            _playerController = playerController;
            _storeController = storeController;
            _rewardController = rewardController;
        }

        public void Load()
        {
            var url = Application.absoluteURL;
            var links = _playerController.Player.DeepLinks;
            // A link already used is ignored, so opening it again grants nothing.
            if (string.IsNullOrEmpty(url) || links.Contains(url))
            {
                return;
            }

            // Remembered before the grant, which saves the player.
            links.Add(url);
            var reward = Parse(url);
            if (reward == null || !Grant(reward))
            {
                // Removed so the list holds only links that paid out.
                links.Remove(url);
                Debug.Log("Deep link without a reward: " + url);
                return;
            }
            Debug.Log("Deep link reward granted: " + url);
        }

        private static DeepLinkReward Parse(string url)
        {
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || uri.Scheme != "superbunny" || uri.Host != "reward")
            {
                return null;
            }

            // Amount is 1 when the link gives none.
            var reward = new DeepLinkReward { Amount = 1 };
            foreach (var pair in uri.Query.TrimStart('?').Split('&'))
            {
                var parts = pair.Split('=');
                // Pairs without exactly one '=' are skipped, as are unknown keys.
                if (parts.Length != 2)
                {
                    continue;
                }

                // Percent-escapes are undone, e.g. %20 becomes a space.
                var value = Uri.UnescapeDataString(parts[1]);
                switch (parts[0])
                {
                    case "type":
                        reward.Type = value;
                        break;
                    case "data":
                        reward.Data = value;
                        break;
                    case "amount":
                        int amount;
                        // A non-number becomes 0, which makes the Carrots and Consumable cases
                        // fail.
                        reward.Amount = int.TryParse(value, out amount) ? amount : 0;
                        break;
                }
            }
            return reward;
        }

        private bool Grant(DeepLinkReward reward)
        {
            GameUnlockableItem product;
            RewardValue box;
            // Example: type=Consumable&data=Revive&amount=2 matches the Consumable case when
            // Revive is a consumable product key, and gives it twice.
            switch (reward.Type)
            {
                case "Carrots" when reward.Amount > 0:
                    _playerController.UpdateCarrots(reward.Amount);
                    return true;
                // The data must be a product key whose product is of consumable type.
                case "Consumable" when reward.Data != null && _storeController.Products.TryGetValue(reward.Data, out product)
                                       && product.Type == StoreItemType.Consumable:
                    for (var i = 0; i < reward.Amount; i++)
                    {
                        _storeController.Purchase(product, give: true);
                    }
                    // A zero or negative amount gives nothing and counts as a failure.
                    return reward.Amount > 0;
                // The data must parse as a RewardValue no lower than Bronze; missing data fails
                // the parse.
                case "Box" when Enum.TryParse(reward.Data, out box) && box >= RewardValue.Bronze:
                    _rewardController.ReportReward(box);
                    return true;
                default:
                    return false;
            }
        }
    }
}
