/*
 * Sells in-app products and grants their contents when the store reports a purchase. The
 * constructor registers three reward boxes, three carrot packs and two one-time unlocks, each with
 * its grant action, in one dictionary. That dictionary is both the product list sent to the store
 * and the lookup for incoming purchases. Load must run before any purchase: it starts store
 * initialisation, and the OnInitialized callback stores the controller and extensions that
 * StartPurchase and RestorePurchases use. ProcessPurchase runs the grant, raises PurchaseFulFilled
 * and saves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Model;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Assets.Scripts.Controllers
{
    public class IapController : IStoreListener
    {
        private readonly PlayerController _playerController;
        private readonly RewardController _rewardController;
        private readonly Dictionary<GameProduct, Action> _grants = new Dictionary<GameProduct, Action>();
        private readonly GameProduct _noAds;
        private readonly GameProduct _doubleCarrots;
        private IStoreController _store;
        private IExtensionProvider _extensions;

        public IapController(PlayerController playerController, RewardController rewardController)
        {
            _playerController = playerController;
            _rewardController = rewardController;

            Bundles = new[] { Box(RewardValue.Bronze), Box(RewardValue.Silver), Box(RewardValue.Gold) };
            Carrots = new[] { CarrotPack(1000), CarrotPack(5000), CarrotPack(20000) };
            // The two unlocks are also kept in fields so Load can copy the player's saved flags
            // onto them.
            _noAds = Sells(new GameProduct("NoAds", ProductType.NonConsumable), () => _playerController.Player.NoAds = true);
            _doubleCarrots = Sells(new GameProduct("PermanentDoubleCarrots", ProductType.NonConsumable), () => _playerController.Player.DoubleCarrots = true);
            Special = new[] { _noAds, _doubleCarrots };
        }

        public event Action<GameProduct> PurchaseFulFilled;

        public GameProduct[] Bundles { get; private set; }
        public GameProduct[] Carrots { get; private set; }
        public GameProduct[] Special { get; private set; }

        public void Load()
        {
            _noAds.IsBought = _playerController.Player.NoAds;
            _doubleCarrots.IsBought = _playerController.Player.DoubleCarrots;

            var builder = ConfigurationBuilder.Instance();
            foreach (var product in _grants.Keys)
            {
                builder.AddProduct(product.Id, product.Type);
            }
            // Every product has to be added to the builder before this call, because the store is
            // configured from the builder passed here.
            UnityPurchasing.Initialize(this, builder);
        }

        public void StartPurchase(GameProduct product)
        {
            // _store is set only in OnInitialized, so this needs store initialisation to have
            // finished.
            _store.InitiatePurchase(product.Id);
        }

        public void RestorePurchases()
        {
            // Restored items come back through ProcessPurchase; this callback only logs whether
            // the restore finished.
            _extensions.GetExtension<IAppleExtensions>().RestoreTransactions(done => Debug.Log("Restore purchases: " + done));
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            _store = controller;
            _extensions = extensions;
            foreach (var product in _grants.Keys)
            {
                product.SetupInfo(controller.products.WithID(product.Id));
            }
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            // First throws if the store reports an id that no registered product has.
            var product = _grants.Keys.First(p => p.Id == e.purchasedProduct.definition.id);
            _grants[product]();
            // Only non-consumable products are marked bought; other products are granted again on
            // every purchase.
            if (product.Type == ProductType.NonConsumable)
            {
                product.IsBought = true;
            }

            var handler = PurchaseFulFilled;
            if (handler != null) handler(product);

            // Returning Complete tells the store the purchase is finished, so it is not delivered
            // again.
            _rewardController.Save();
            _playerController.Save();
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
        {
            Debug.Log("Purchase of " + product.definition.id + " failed: " + reason);
        }

        private GameProduct Box(RewardValue tier)
        {
            // For RewardValue.Gold the id is "GoldBox": the enum name followed by "Box".
            return Sells(new GameProduct(tier + "Box"), () => _rewardController.ReportReward(tier, viaIap: true));
        }

        private GameProduct CarrotPack(int amount)
        {
            var product = new GameProduct("Carrots" + amount)
            {
                NameFormat = "CarrotsPack_Name",
                DescFormat = "CarrotsPack_Desc",
                FomatData = amount.ToString()
            };
            // For 5000 this gives the id "Carrots5000", the format data "5000", and a grant that
            // passes 5000 to UpdateCarrots.
            return Sells(product, () => _playerController.UpdateCarrots(amount));
        }

        private GameProduct Sells(GameProduct product, Action grant)
        {
            _grants.Add(product, grant);
            return product;
        }
    }
}
