/*
 * Builds a vertical list of products. It takes Bundles, Carrots or Special from IapController: the
 * first set flag wins, and Special is used when neither of the first two is set. It instantiates
 * Prefab once per product and resizes itself to fit.
 */
using Assets.IOToolkit.Views;
using Assets.Scripts.Controllers;
using Assets.Scripts.Model;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Views.Components
{
    public class ProductsView : IoView<IapController>
    {
        public bool Bundles;
        public bool Carrots;
        public bool Special;
        public GameObject Prefab;

        protected override void Start()
        {
            base.Start();
            GameProduct[] products;

            if (Bundles)
            {
                products = DataContext.Bundles;
            }
            else if (Carrots)
            {
                products = DataContext.Carrots;
            }
            else
            {
                products = DataContext.Special;
            }

            for (var i = 0; i < products.Length; i++)
            {
                var go = Instantiate(Prefab, transform);
                go.GetComponent<ProductView>().Initialize(products[i]);
            }

            var layout = GetComponent<VerticalLayoutGroup>();
            var rec = GetComponent<RectTransform>();
            // Height is n * (spacing + prefab height): 3 products with spacing 10 and height 100
            // give 330.
            rec.sizeDelta = new Vector2(rec.sizeDelta.x,
                products.Length * layout.spacing + products.Length * Prefab.GetComponent<RectTransform>().sizeDelta.y);
            // The template is hidden only after cloning, so the clones made above stay active.
            Prefab.SetActive(false);
        }
    }
}
