/*
 * Plain data for a reward: a type string, a data string and an amount.
 */
namespace Assets.Scripts.Model
{
    public class DeepLinkReward
    {
        public string Type { get; set; }
        public string Data { get; set; }
        public int Amount { get; set; }
    }
}
