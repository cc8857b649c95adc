using Assets.IOToolkit.ViewModels;
using Assets.Scripts.Controllers;
using Assets.Scripts.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Assets.Scripts.ViewModels
{
    /// <summary>
    /// View state for the store screen. It holds the selected item and the current category, sends
    /// purchases and equips to StoreController, and reads the player's carrot balance from
    /// PlayerController.
    /// </summary>
    public class StoreViewModel : GameViewModelBase
    {
        private readonly StoreController _storeController;
        private readonly PlayerController _playerController;
        public StoreViewModel(StoreController storeController, PlayerController playerController)
        {
            _storeController = storeController;
            _playerController = playerController;
        }
        public event EventHandler PurchaseComplete;
        /// <summary>
        /// The <see cref="SelectedItem" /> property's name.
        /// </summary>
        public const string SelectedItemPropertyName = "SelectedItem";

        private GameUnlockableItem _selectedItem = null;

        /// <summary>
        /// Sets and gets the SelectedItem property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public GameUnlockableItem SelectedItem
        {
            get
            {
                return _selectedItem;
            }

            set
            {
                Set(ref _selectedItem, value, SelectedItemPropertyName);
            }
        }
        #region CurrentCategory

        /// <summary>
        /// The <see cref="CurrentCategory" /> property's name.
        /// </summary>
        public const string CurrentCategoryPropertyName = "CurrentCategory";

        private StoreItemType _category;

        /// <summary>
        /// Sets and gets the CurrentCategory property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public StoreItemType CurrentCategory
        {
            get
            {
                return _category;
            }

            set
            {
                Set(ref _category, value, CurrentCategoryPropertyName);
                // The setter runs on every assignment, so setting the same category again still
                // clears the selection.
                SelectedItem = null;//when the next store category is shown, the selected item needs to be reset
            }
        }
        #endregion

        public void SetSelectedItem(GameUnlockableItem item)
        {
            SelectedItem = item;
        }
        public IEnumerable<GameUnlockableItem> GetProducts(StoreItemType storeType)
        {
            // Evaluated lazily, so each enumeration reflects the products present at that moment.
            return _storeController.Products.Values.Where(p => p.Type == storeType);
        }
        public bool Purchase(GameUnlockableItem prod)
        {
            // PurchaseComplete is raised only when the controller reports success; a failed
            // purchase returns false silently.
            bool purchaseComplete = _storeController.Purchase(prod);
            if (purchaseComplete)
            {
                OnPurchaseComplete();
            }
            return purchaseComplete;
        }
        //returns if any of the products can be bought
        public bool CanBuyProducts(StoreItemType prodType = StoreItemType.None)
        {
            // None means every product is considered. Any other type limits the check to products
            // of that type. The result is true if at least one of them is not maxed out and costs
            // no more than the player's carrots.
            IEnumerable<GameUnlockableItem> prods = prodType == StoreItemType.None ? _storeController.Products.Values : _storeController.Products.Where(p => p.Value.Type == prodType).Select(p => p.Value);
            //check specific type, or as Random/Extra should be something
            return prods.Any(p => !p.IsMaxOut && p.PriceWithSale <= _playerController.Player.Carrots);
        }
        /// <summary>
        /// With no subscribers, the null-conditional call does nothing.
        /// </summary>
        protected virtual void OnPurchaseComplete()
        {
            PurchaseComplete?.Invoke(this, EventArgs.Empty);
        }
        public void Equip(GameUnlockableItem prod)
        {
            _storeController.Equip(prod);
        }
    }
}
