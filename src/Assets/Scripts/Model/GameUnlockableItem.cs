/*
 * Store item whose level changes raise a property notification under the name held in
 * CurrLevelPropertyName. Unlock state, max-out state and the sale price are all derived on each
 * read.
 */
using Assets.IOToolkit.ComponentModel;

namespace Assets.Scripts.Model
{
    public class GameUnlockableItem : ObservableObject
    {
        private int _currLevel;
        public string CurrLevelPropertyName = "CurrLevel";

        public string Id { get; set; }

        public int InitialPrice { get; set; }
        public int Price { get; set; }
        public int PriceWithSale 
        { 
            get {
                if (Sale == null)
                {
                    return Price;
                }

                // The discount is truncated toward zero: Price 100 at 0.25 gives 100 - 25 = 75;
                // Price 99 at 0.25 gives 99 - 24 = 75.
                return Price - (int)(Price * Sale.Percentage);

            } 
        }
        public GameStoreSale Sale { get; set; }



        public StoreItemType Type { get; set; }
        public string Data { get; set; }
        public int MaxLevel { get; set; }
        /// <summary>
        /// Fixed-priced items count as unlocked even at level 0.
        /// </summary>
        public bool IsUnlocked { get { return CurrLevel > 0 || FixedPriced; } }
        public bool IsMaxOut { get { return CurrLevel >= MaxLevel; } }

        public int CurrLevel
        {
            get { return _currLevel; }
            set { Set(ref _currLevel, value, CurrLevelPropertyName); }
        }

        public float PriceCalcAddition { get; set; }
        public bool FixedPriced { get; set; }
        public bool IsEquippable { get; set; }
        public bool IsInUse { get; set; }

    }
}
