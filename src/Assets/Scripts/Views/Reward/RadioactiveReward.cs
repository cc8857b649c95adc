/*
 * Declares a daily reward card type that adds nothing to DailyRewardItem.
 */
namespace Assets.Scripts.Views.Reward
{
    public class RadioactiveReward : DailyRewardItem
    {

    }
}
