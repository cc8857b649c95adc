/*
 * Categories of store items, with None as the zero default.
 */
namespace Assets.Scripts.Model
{
    public enum StoreItemType
    {
        None,
        Ride,
        Skin,
        Consumable,
        Gyzmo
    }
}
