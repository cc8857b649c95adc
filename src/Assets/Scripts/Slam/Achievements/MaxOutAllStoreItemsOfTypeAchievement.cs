/*
 * A global achievement that completes when every store product of one type is maxed out. The
 * matching products are captured from the store controller at construction, and they are
 * re-checked after each purchase.
 */
using System.Linq;
using Assets.IOToolkit.Ioc;
using Assets.Scripts.Controllers;
using Assets.Scripts.Model;

namespace Assets.Scripts.Slam.Achievements
{
    public class MaxOutAllStoreItemsOfTypeAchievement : GameMilestoneBase
    {
        private readonly GameUnlockableItem[] _products;

        public MaxOutAllStoreItemsOfTypeAchievement(StoreItemType type) : base(GameMilestoneType.Global, RewardValue.Random)
        {
            // Needs StoreController registered in the container before construction; products
            // added later are not included.
            _products = SimpleIoc
                .Default
                .GetInstance<StoreController>()
                .Products.Values.Where(v => v.Type == type)
                .ToArray();
            // Appending the type gives each instance a separate Id.
            Id += type;
        }

        public override void SetupMilestone()
        {
            Metrics.ProductPurchased += Metrics_ProductPurchased;
        }

        private void Metrics_ProductPurchased(GameUnlockableItem product)
        {
            var completed = true;
            for (int i = 0; i < _products.Length; i++)
            {
                // All products must be maxed out; with an empty product list, completed stays true
                // after any purchase.
                completed &= _products[i].IsMaxOut;
            }
            IsCompleted = completed;
        }

        public override void Cleanup()
        {
            Metrics.ProductPurchased -= Metrics_ProductPurchased;
            base.Cleanup();
        }
    }
}
