/*
 * Shows the detail panel for the product selected in the store and handles buying and equipping
 * it. The panel is visible only while SelectedItem is not null. OnLanguageChanged is used as the
 * single refresh that rebuilds text, price, level row and buttons from SelectedItem, and it runs
 * after each selection, purchase and equip. A failed purchase plays a fail sound and opens the
 * in-app purchase store.
 */
using Assets.IOToolkit.Views;
using Assets.Scripts.Helpers;
using Assets.Scripts.Model;
using Assets.Scripts.Services;
using Assets.Scripts.ViewModels;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Views.Store
{
    public class StoreSelectedItemView : IoView<StoreViewModel>
    {
        public TextMeshProUGUI Name;
        public TextMeshProUGUI Description;
        public TextMeshProUGUI Price;
        public TextMeshProUGUI PriceWithoutSale;
        public ItemLevelView ItemLevel;
        public Button BuyButton;
        public Button EquipButton;
        public GameObject MaxOutGo;
        public Image Image;

        private IAudioService _audio;

        public StoreSelectedItemView()
        {
            // Set in the constructor so the flag is already in place before Start runs.
            UsesLocalizedResources = true;
        }

        protected override void Start()
        {
            base.Start();
            // Clearing the selection on start makes the panel open empty each time the store is
            // shown.
            DataContext.SelectedItem = null;

            DataContext.Bind("SelectedItem", _ =>
            {
                if (DataContext.SelectedItem == null)
                {
                    gameObject.SetActive(false);
                    return;
                }

                OnLanguageChanged();
                gameObject.SetActive(true);
            }, false);

            gameObject.SetActive(false);
            _audio = GetService<IAudioService>();
        }

        protected override void OnLanguageChanged()
        {
            base.OnLanguageChanged();

            if (DataContext.SelectedItem == null)
            {
                return;
            }

            BuyButton.gameObject.SetActive(true);
            var item = DataContext.SelectedItem;

            Name.text = item.Id.GetName().ToUpper();
            Image.sprite = ResourceInstantiator.GetStoreSprite(item.Type.ToString(), item.Data);


            // Locked rides show no description.
            if (!DataContext.SelectedItem.IsUnlocked && DataContext.SelectedItem.Type == StoreItemType.Ride)
            {
                Description.text = string.Empty;
            }
            else
            {
                Description.text = item.Id.GetDescription();
            }

            // The old price is shown struck out next to the sale price only while a sale is on and
            // the item can still be bought.
            if (item.Sale != null && !item.IsMaxOut)
            {
                PriceWithoutSale.text = item.Price.ToString();
            }

            PriceWithoutSale.gameObject.SetActive(item.Sale != null && !item.IsMaxOut);

            Price.text = item.PriceWithSale.ToString();

            ItemLevel.SetLevel(DataContext.SelectedItem.CurrLevel, DataContext.SelectedItem.MaxLevel);
            // At or above the maximum level the buy button stays visible but cannot be used, and
            // the max-out marker is shown.
            var maxOut = DataContext.SelectedItem.CurrLevel >= DataContext.SelectedItem.MaxLevel;
            BuyButton.interactable = !maxOut;
            MaxOutGo.SetActive(maxOut);

            EquipButton.gameObject.SetActive(false);

            // Only a maxed equippable item swaps the buy button for the equip button, and the
            // equip button is hidden while the item is already in use.
            if (DataContext.SelectedItem.IsEquippable && maxOut)
            {
                BuyButton.gameObject.SetActive(false);
                EquipButton.gameObject.SetActive(true);

                var inUse = DataContext.SelectedItem.IsInUse;
                EquipButton.gameObject.SetActive(!inUse);
            }
        }

        public void PurchaseCurrentProduct()
        {
            var item = DataContext.SelectedItem;
            if (DataContext.Purchase(item))
            {
                _audio.PlaySfx(Sfx.ShopPurchase);
            }
            else
            {
                _audio.PlaySfx(Sfx.PurchaseFail);
                GetService<IapViewModel>().ShowIapStore();
            }

            OnLanguageChanged();

            // After the refresh the equip button is visible only for a maxed, equippable item that
            // is not in use, so buying the last level equips it straight away.
            if (EquipButton.gameObject.activeSelf)
            {
                EquipCurrentProduct();
            }
        }

        public void EquipCurrentProduct()
        {
            _audio.PlaySfx(Sfx.ShopPurchase);
            var item = DataContext.SelectedItem;
            DataContext.Equip(item);

            OnLanguageChanged();
        }
    }
}
