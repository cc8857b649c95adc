/*
 * Fills one store page with an item view for each product of its category, then shows the page,
 * and the matching background, only while that category is current.
 */
using Assets.IOToolkit.Helpers;
using Assets.IOToolkit.Views;
using Assets.Scripts.Controllers;
using Assets.Scripts.Model;
using Assets.Scripts.ViewModels;
using UnityEngine;

namespace Assets.Scripts.Views.Store
{
    public class StoreCategoryView : IoView<StoreViewModel>
    {
        public StoreItemType StoreType;
        public GameObject ProductObject;
        public GameObject Background;

        protected override void Start()
        {
            base.Start();

            var products = DataContext.GetProducts(StoreType);

            foreach (var product in products)
            {
                // Each copy gets its Item before it is activated, so the StoreItemView's Start
                // already has a product to show.
                var copy = ResourceInstantiator.CreateCopy(ProductObject);
                copy.AddUiToParent(gameObject);
                copy.GetComponent<StoreItemView>().Item = product;
                copy.SetActive(true);
            }

            // The page starts hidden, and the binding below (passed true) decides its visibility
            // from the current category.
            gameObject.SetActive(false);
            Background.SetActive(false);

            DataContext.Bind("CurrentCategory", _ =>
            {
                gameObject.SetActive(DataContext.CurrentCategory == StoreType);
                Background.SetActive(gameObject.activeSelf);
            }, true);
        }
    }
}
