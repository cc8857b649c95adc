/*
 * Kinds of reward a player can receive: carrots, a consumable or a sale.
 */
namespace Assets.Scripts.Model
{
    public enum RewardType
    {
        Carrots,
        Consumable,
        Sale
    }
}
