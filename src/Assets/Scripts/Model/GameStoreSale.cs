/*
 * Describes a sale by item id and a fractional discount that GameUnlockableItem applies to its
 * price.
 */
namespace Assets.Scripts.Model
{
    public class GameStoreSale
    {
        public float Percentage { get; set; }
        public string Id { get; set; }
    }
}
