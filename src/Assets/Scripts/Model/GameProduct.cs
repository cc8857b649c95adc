/*
 * Wraps an in-app store product id and its type. The name and description come either from
 * resource keys derived from Id or from a resource format string filled with FomatData. The price
 * is read from the Unity Purchasing Product attached by SetupInfo.
 */
using Assets.IOToolkit.Resources;
using Assets.Scripts.Helpers;
using UnityEngine.Purchasing;

namespace Assets.Scripts.Model
{ 
    public class GameProduct
    {
        private Product _product;

        public GameProduct(string id, ProductType type = ProductType.Consumable)
        {
            Id = id;
            Type = type;
        }

        public string Id { get; set; }
        public ProductType Type { get; private set; }
        public bool IsBought { get; set; }

        public bool CanBeBought
        {
            // Consumables can always be bought; other types only while IsBought is false.
            get { return Type == ProductType.Consumable || IsBought == false; }
        }

        public string NameFormat { get; set; }
        public string DescFormat { get; set; }
        public string FomatData { get; set; }

        public string GetName()
        {
            // With no format key, the name comes from Id plus the _Name suffix. Otherwise the
            // looked-up format string receives FomatData as its {0} argument.
            if (string.IsNullOrEmpty(NameFormat))
            {
                return Id.GetName();
            }

            return string.Format(ResourceManager.GetString(NameFormat), FomatData);
        }

        public string GetDescription()
        {
            if (string.IsNullOrEmpty(DescFormat))
            {
                return Id.GetDescription();
            }
            return string.Format(ResourceManager.GetString(DescFormat), FomatData);
        }

        public string GetPrice()
        {
            // Until SetupInfo attaches a product, the fixed text "$0.00" is returned in place of a
            // localized price.
            if (_product == null)
            {
                return "$0.00";
            }
            return this._product.metadata.localizedPriceString;
        }

        public void SetupInfo(Product p)
        {
            _product = p;
        }
    }
}
