/*
 * A global achievement that completes once the number of distinct consumables used reaches the
 * number of consumable products in the store. Each consumable use triggers the check.
 */
using System;
using System.Linq;
using Assets.IOToolkit.Ioc;
using Assets.Scripts.Controllers;
using Assets.Scripts.Model;

namespace Assets.Scripts.Slam.Achievements
{
    public class UseAllConsumablesAchievement : GameMilestoneBase
    {
        private readonly int _consumableCount;

        public UseAllConsumablesAchievement()
            : base(GameMilestoneType.Global, RewardValue.Random)
        {
            // Counted once at construction; StoreController must already be registered.
            _consumableCount =
                SimpleIoc.Default.GetInstance<StoreController>()
                    .Products.Values.Count(c => c.Type == StoreItemType.Consumable);
        }

        public override void SetupMilestone()
        {
            Metrics.ConsumableUsed += Metrics_ConsumableUsed;
        }

        private void Metrics_ConsumableUsed(PlayerConsumableType consumable)
        {
            // Counts distinct consumable keys, not uses; with 4 consumable products, it needs 4
            // different keys.
            IsCompleted = Metrics.Consumables.Keys.Count >= _consumableCount;
        }

        public override void Cleanup()
        {
            Metrics.ConsumableUsed -= Metrics_ConsumableUsed;
            base.Cleanup();
        }
    }
}
