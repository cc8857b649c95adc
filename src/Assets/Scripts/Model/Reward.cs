/*
 * Plain data for one reward: its type, a numeric value and an id.
 */
using Assets.IOToolkit.ComponentModel;

namespace Assets.Scripts.Model
{
    public class Reward
    {
        public RewardType RewardType { get; set; }

        public int Value { get; set; }
        public string Id { get; set; }
    }
}
