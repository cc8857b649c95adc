/*
 * Extends the store tile with an "equipped" overlay that follows the item's in-use flag. The flag
 * is polled at each fixed step. The overlay is switched only when its state differs from the flag.
 */
using UnityEngine;

namespace Assets.Scripts.Views.Store
{
    public class StoreSkinIconView : StoreItemView
    {
        public GameObject EquippedForeground;

        private void FixedUpdate()
        {
            if (Item == null)
            {
                return;
            }

            if (Item.IsInUse && !EquippedForeground.activeSelf)
            {
                EquippedForeground.SetActive(true);
            }

            if (EquippedForeground.activeSelf && !Item.IsInUse)
            {
                EquippedForeground.SetActive(false);
            }
        }
    }
}
