/*
 * One store entry. Initialize fills name, description, price and image from a GameProduct, and
 * disables and fades the button for products that can't be bought. Purchase hands the product from
 * the last Initialize to IapController.
 */
using Assets.IOToolkit.Helpers;
using Assets.IOToolkit.Views;
using Assets.Scripts.Controllers;
using Assets.Scripts.Model;
using TMPro;
using UnityEngine.UI;

namespace Assets.Scripts.Views.Components
{
    public class ProductView : IoView
    {
        public Image Image;
        public TextMeshProUGUI Title;
        public TextMeshProUGUI Description;
        public TextMeshProUGUI Price;

        private GameProduct _prod;

        public void Initialize(GameProduct gameProduct)
        {
            _prod = gameProduct;
            Title.text = gameProduct.GetName();
            Description.text = gameProduct.GetDescription();
            Price.text = gameProduct.GetPrice();
            if (!gameProduct.CanBeBought)
            {
                var button = GetComponent<Button>();
                button.interactable = false;
                // The button's target graphic is cast to Image, and its alpha is set to .8 to show
                // the disabled state.
                var image = button.targetGraphic as Image;
                image.color = image.color.WithAlpha(.8f);
            }
            Image.preserveAspect = true;
            Image.sprite = ResourceInstantiator.GetIapSprite(gameProduct.Id);
        }

        public void Purchase()
        {
            GetService<IapController>().StartPurchase(_prod);
        }
    }
}
