/*
 * Shows one store product tile and reports a tap on it to the store view model as the selection.
 * The "can buy" badge is recalculated each time the player's carrot count changes. The sale badge
 * is checked every frame.
 */
using Assets.IOToolkit.Views;
using Assets.Scripts.Model;
using Assets.Scripts.Services;
using Assets.Scripts.ViewModels;
using UnityEngine.UI;

namespace Assets.Scripts.Views.Store
{
    public class StoreItemView : IoView<StoreViewModel>
    {
        public Image SaleImage;
        public Image CanBuyImage;
        public Image Image;

        public GameUnlockableItem Item { get; set; }

        private PlayerViewModel _playerViewModel;
        private IAudioService _audio;

        protected override void Start()
        {
            base.Start();
            _playerViewModel = GetService<PlayerViewModel>();

            _playerViewModel.Player.Bind("Carrots", _ =>
            {
                UpdateItemInfo();
            }, true);

            // Item must already be set by the code that creates this tile, because Start reads its
            // type and data here.
            Image.sprite = ResourceInstantiator.GetStoreSprite(Item.Type.ToString(), Item.Data);
            _audio = GetService<IAudioService>();
        }

        public void ItemSelected()
        {
            _audio.PlaySfx(Sfx.Click);
            DataContext.SetSelectedItem(Item);
        }

        private void UpdateItemInfo()
        {
            // The badge shows only when the item can still be upgraded and its sale price is no
            // more than the carrots held; a price of 50 with 40 carrots hides it.
            CanBuyImage.gameObject.SetActive(!Item.IsMaxOut && !(Item.PriceWithSale > _playerViewModel.Player.Carrots));
        }

        private void Update()
        {
            // Polled every frame, so the badge follows sales that start or end while the store is
            // open.
            SaleImage.gameObject.SetActive(Item.Sale != null);
        }
    }
}
