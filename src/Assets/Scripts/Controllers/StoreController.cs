/*
 * Holds the catalogue of unlockable store items keyed by Id and handles purchases, prices, sales
 * and skin selection against the player's saved state. Load must run before anything reads
 * Products. It fills the dictionary, copies each item's level from the player, prices it,
 * reattaches saved sales and marks the current skin. A sale sits both on the item and in the
 * player's Sales list, and these methods add or remove it in both places together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.IOToolkit.Helpers;
using Assets.IOToolkit.Storage;
using Assets.Scripts.Model;
using Assets.Scripts.Slam;
using Assets.Scripts.Storage;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
	public class StoreController
	{
		private readonly PlayerController _playerController;
		private readonly GameStoreProductStorage _storage;

		public Dictionary<string, GameUnlockableItem> Products { get; private set; }

		public StoreController(GameStoreProductStorage storage, PlayerController playerController)
		{
			_storage = storage;
			_playerController = playerController;
			Products = new Dictionary<string, GameUnlockableItem>();
			playerController.ConsumableUsed += PlayerController_ConsumableUsed;
		}

		private void PlayerController_ConsumableUsed(PlayerConsumableType consumable)
		{
			// Consumable item Ids must equal the enum names; using one lowers that item's level.
			Products[consumable.ToString()].CurrLevel--;
		}

		public void Load()
		{
			var all = _storage.LoadAllFlatten().ToList();
			foreach (var product in all)
			{
				Products.Add(product.Id, product);
				// Dictionary.Add throws if two stored items share an Id.
				if ((product.CurrLevel = _playerController.GetUnloackableLevel(product.Data, product.Type)) == 0)
				{
					product.Price = (int) GetPrice(product);
				}
				else
				{
					UpdateProductPrice(product);
				}
			}

			// Sales are reattached after the pricing loop, because UpdateProductPrice would
			// otherwise drop them.
			foreach (var sale in _playerController.Player.Sales)
			{
				Products[sale.Id].Sale = sale;
			}

			SetSkinAsActive(_playerController.Player.CurrentSkin);
		}

		public void UpdateProductPrice(GameUnlockableItem gameStoreProduct, bool give = false)
		{
			gameStoreProduct.Price = (int)GetPrice(gameStoreProduct);
			// A paid purchase uses up the item's sale; a give keeps it.
			if (!give && gameStoreProduct.Sale != null)
			{
				_playerController.Player.Sales.Remove(gameStoreProduct.Sale);
				gameStoreProduct.Sale = null;
			}
		}

		public bool CanPurchase(GameUnlockableItem prod)
		{
			return prod.CurrLevel < prod.MaxLevel && _playerController.Player.Carrots >= prod.PriceWithSale;
		}

		public bool Purchase(GameUnlockableItem prod, bool give = false)
		{
			var player = _playerController.Player;
			if (!give && !CanPurchase(prod))
				return false;

			// Price is not recalculated until UpdateProductPrice at the end.
			prod.CurrLevel++;

			if (!give)
			{
				player.Carrots -= prod.PriceWithSale;
				Log.Instance.ReportStorePurchase(prod);
			}

			_playerController.UnlockNextLevel(prod.Data, prod.Type);

			UpdateProductPrice(prod, give);

			return true;
		}

		public bool PurchaseSkip(IGameMilestone mission, int price)
		{
			var player = _playerController.Player;
			if (player.Carrots < price)
				return false;
			player.Carrots -= price;
			Log.Instance.SkippedMission(mission);
			return true;
		}

		public void Unlock(string objId)
		{
			var prod = Products[objId];
			// Carrots equal to the price are credited first, so the purchase below costs nothing
			// in net terms and still clears any sale.
			_playerController.UpdateCarrots(prod.PriceWithSale);
			Purchase(prod);
		}

		private float GetPrice(GameUnlockableItem prod)
		{
			// Multiplier 1 gives a factor of 1.0; multiplier 3 gives 2.0.
			var priceFactor = _playerController.Player.CarrotMultiplier / 2f + 0.5d;
			if (prod.CurrLevel == 0 || prod.FixedPriced)
				return (int)(prod.InitialPrice * priceFactor);

			var x = prod.CurrLevel + prod.PriceCalcAddition + 1;

			// Cubic curve, rounded to the nearest ten and then scaled. Example: level 1, addition
			// 0, x = 2 gives 333.6 - 700 + 966.6 - 260 = 340.2, which rounds to 340; times factor
			// 1 that is 340.
			var price = 41.7f * Mathf.Pow(x, 3) + -175f * Mathf.Pow(x, 2) + 483.3f * x + -260f;
			price = (int)(price / 10f + 0.5f) * 10;
			price = (int)(price * priceFactor);
			return price;
		}

		public string GetProductOfType(params StoreItemType[] productTypes)
		{
			var prodsOfType = Products.Where(p => productTypes.Any(t => t == p.Value.Type));
			var prodsNonMaxedOut = prodsOfType.Where(p => !p.Value.IsMaxOut).ToArray();
			// Null when no item matches or every match is maxed out; CreateReward falls back to
			// carrots on null.
			if (prodsNonMaxedOut.Length == 0)
				return null;

			return prodsNonMaxedOut.Random().Value.Id;
		}

		public void StartSale(string objId, float rValue)
		{
			var product = Products[objId];
			// rValue is a fraction, e.g. 0.45 for 45%.
			product.Sale = new GameStoreSale
			{
				Percentage = rValue,
				Id = objId
			};
			_playerController.Player.Sales.Add(product.Sale);
		}

		public void Equip(GameUnlockableItem prod)
		{
			// Only equippable skins at max level can be worn.
			if (!prod.IsEquippable) return;
			if (!prod.IsMaxOut) return;
			if (prod.Type != StoreItemType.Skin) return;
			SetSkinAsActive(prod.Data.ToEnum<PlayerSkinType>());
		}

		private void SetSkinAsActive(PlayerSkinType skin)
		{
			_playerController.Player.CurrentSkin = skin;
			var skinToString = skin.ToString();
			// Clears IsInUse on every equippable item, so only the skin whose Data matches the
			// enum name stays marked.
			foreach (var equippableItem in Products.Values.Where(p => p.IsEquippable))
			{
				equippableItem.IsInUse = false;
				if (equippableItem.Type == StoreItemType.Skin && equippableItem.Data == skinToString)
					equippableItem.IsInUse = true;
			}
		}

		public void ClearForCarrotige()
		{
			foreach (var item in Products)
			{
				// Every item goes back to level 0 and is repriced.
				item.Value.CurrLevel = 0;
				item.Value.Sale = null;
				UpdateProductPrice(item.Value);
			}
		}
	}
}
