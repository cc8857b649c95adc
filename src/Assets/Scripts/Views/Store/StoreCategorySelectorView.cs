/*
 * Provides one tab button in the store for a single item category. Clicking it makes that category
 * current in the store view model and sets the shared title. A binding on CurrentCategory switches
 * the selected and unselected images and resizes the "can buy" badge on every tab. The badge is
 * shown when the view model reports a buyable product in this category. It is checked at start and
 * after each completed purchase.
 */
using Assets.IOToolkit.Resources;
using Assets.IOToolkit.Views;
using Assets.Scripts.Controllers;
using Assets.Scripts.Model;
using Assets.Scripts.Services;
using Assets.Scripts.ViewModels;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Views.Store
{
    [RequireComponent(typeof(Button))]
    public class StoreCategorySelectorView : IoView<StoreViewModel>
    {
        public StoreItemType Category;
        public GameObject CanPurchaseProduct;
        public GameObject SelectedImage;
        public GameObject NotSelectedImage;
        public TextMeshProUGUI Title;

        private IAudioService _audio;
        public float ScaleOnNotSelected = 0.77f;

        protected override void Start()
        {
            base.Start();
            _audio = GetService<IAudioService>();

            // The listener is added in code, and RequireComponent makes sure the Button exists.
            GetComponent<Button>().onClick.AddListener(SetCategory);

            DataContext.PurchaseComplete += DataContext_PurchaseComplete;

            // Calling the handler once by hand sets the badge right away, before any purchase
            // happens.
            DataContext_PurchaseComplete(this, null);

            DataContext.Bind("CurrentCategory", _ =>
            {
                SelectedImage.SetActive(DataContext.CurrentCategory == Category);
                SetScaleOnCanPurchase();
                NotSelectedImage.SetActive(!SelectedImage.activeSelf);
            }, false);

            SetScaleOnCanPurchase();
            // Start ends with the selected image off, while NotSelectedImage is left as set in the
            // scene until the first category change.
            SelectedImage.SetActive(false);
        }

        private void SetScaleOnCanPurchase()
        {
            // The badge is full size on the current tab and shrinks to ScaleOnNotSelected on the
            // others; the two-value Vector3 leaves Z at 0.
            CanPurchaseProduct.transform.localScale = DataContext.CurrentCategory == Category
                ? new Vector3(1f, 1f, 1f)
                : new Vector3(ScaleOnNotSelected, ScaleOnNotSelected);
        }

        private void DataContext_PurchaseComplete(object sender, EventArgs e)
        {
            CanPurchaseProduct.SetActive(DataContext.CanBuyProducts(Category));
        }

        public void SetCategory()
        {
            _audio.PlaySfx(Sfx.Click);
            // Setting the category fires the CurrentCategory binding, which updates the images on
            // every tab.
            DataContext.CurrentCategory = Category;
            Title.text = ResourceManager.GetString(Category.ToString());
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Unsubscribing keeps the view model from calling back into a destroyed tab.
            DataContext.PurchaseComplete -= DataContext_PurchaseComplete;
        }
    }
}
