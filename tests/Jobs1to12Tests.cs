/*
 * Covers jobs 1 to 12 by booting the game on a fresh save folder and driving it with click, tap,
 * hit and wait commands through the host. Each test checks the player, store, metrics and reward
 * state from the IoC container, the views the host reports as active, or the text of
 * Host.Screen(). Reboot is how persistence is tested: values set or earned before Quit must come
 * back after the next Boot. A "#n" suffix picks an instance 1-based: J9 clicks MissionView#3 and
 * reads the same view at index 2.
 */
using System;
using System.Linq;
using Assets.IOToolkit.Resources;
using Assets.Scripts.Controllers;
using Assets.Scripts.Game;
using Assets.Scripts.Game.Background;
using Assets.Scripts.Game.Npcs;
using Assets.Scripts.Helpers;
using Assets.Scripts.Model;
using Assets.Scripts.Services;
using Assets.Scripts.Ui;
using Assets.Scripts.ViewModels;
using Assets.Scripts.Views;
using Assets.Scripts.Views.Components;
using Assets.Scripts.Views.Reward;
using UnityEngine;
using Xunit;

namespace Tests
{
    // One test per job J1..J12: the game booted through the host and played as a player would.
    public class Jobs1to12Tests : GameFixture
    {
        /// <summary>
        /// Unlike the other test class's helper, no tap follows, so tests start the bunny
        /// themselves when they need it.
        /// </summary>
        private void StartRun()
        {
            Boot();
            Run("click HomeView GoToMainMenuOrStartGame", "wait 3");
        }

        [Fact]
        public void J1_BootLoadsTheDataAndWhatQuitSavesIsReadOnTheNextStart()
        {
            Boot();
            Assert.Contains("HomeView", Host.Screen());
            // A fresh save loads 33 store products and the first three missions, {0, 1, 2}.
            Assert.Equal(33, Get<StoreController>().Products.Count);
            Assert.Equal(new[] { 0, 1, 2 }, Get<PlayerController>().Player.CurrentMissions);
            var nextFreeBox = Get<PlayerController>().Player.NextFreeRadioactiveCarrot;
            Get<RewardController>().ReportReward(RewardValue.Gold, viaIap: true);

            Reboot();

            // One Boot plus one Reboot gives two openings. The free-carrot time and the pending
            // gold reward both come back from the save unchanged.
            Assert.Equal(2, Get<MetricController>().GlobalMetrics.Openings);
            Assert.Equal(nextFreeBox, Get<PlayerController>().Player.NextFreeRadioactiveCarrot);
            Assert.Single(Get<RewardController>().PendingRewards);
        }

        [Fact]
        public void J2_HomeStartsTheFirstRunThenOpensTheMenuAndAsksForARatingOnTheTenthOpening()
        {
            Boot();
            Assert.Contains("Copyright=\"©" + DateTime.Now.Year + " Sample Studio\"", Host.Screen());
            Run("click HomeView GoToMainMenuOrStartGame", "wait 3");
            Assert.Single(Example.Host.Active<HudView>());
            // Setting nine openings makes the reboot the tenth, which shows the rating prompt;
            // accepting it sets Rated, and the click then opens the menu.
            Get<MetricController>().GlobalMetrics.Openings = 9;

            Reboot();
            Assert.Contains(ResourceManager.GetString("RateDesc"), Host.Screen());
            Run("click MessageBoxService Ok", "click HomeView GoToMainMenuOrStartGame", "wait 1");

            Assert.True(Get<PlayerController>().Player.Rated);
            Assert.Single(Example.Host.Active<StoreView>());
        }

        [Fact]
        public void J3_MainMenuShowsTheCarrotsOpensPendingRewardsAndStartsARun()
        {
            Boot();
            Reboot();
            // Set after the reboot so that the menu shows 500 carrots and the pending bronze
            // reward opens its RewardManager on arrival.
            Get<PlayerController>().Player.Carrots = 500;
            Get<RewardController>().ReportReward(RewardValue.Bronze);

            Run("click HomeView GoToMainMenuOrStartGame", "wait 1");
            Assert.Contains("Carrots=\"500\"", Host.Screen());
            Assert.Equal(StoreItemType.Ride, Get<StoreViewModel>().CurrentCategory);
            Assert.Single(Example.Host.Active<RewardManager>());

            Run("click StoreView StartGame", "wait 3");
            Assert.Single(Example.Host.Active<HudView>());
        }

        [Fact]
        public void J4_ATapClimbsCarrotsShowOnTheHudAndAnEnemyEndsARideBeforeItKills()
        {
            StartRun();
            var game = Get<GameViewModel>();
            // Lowering the activation distance to 1 activates the basket early, so the two NPC
            // hits leave 3 throwable carrots.
            game.CarrotBasketActivationDistance = 1;
            Run("tap", "wait 1", "hit Npcs", "hit Npcs");
            Assert.Equal(3, Example.Host.Active<ThrowableCarrotView>().Length);
            // At most 200 taps, 0.3 apart, stopping once the distance reaches 40, far enough for
            // exactly one background change.
            for (var i = 0; i < 200 && game.Distance < 40; i++)
            {
                Run("tap", "wait 0.3");
            }
            // The first background change brings the second wall, not the third.
            var walls = Example.Host.Active<WallLayerView>().Select(w => w.name).ToArray();
            Assert.Contains("ForestWall", walls);
            Assert.DoesNotContain("MountainWall", walls);

            Run("hit Carrots Gold", "hit Rides");
            Assert.True(game.Distance > 1);
            Assert.NotEqual(PlayerRideType.Regular, game.CurrentRide);

            // While riding, the first enemy only ends the ride. The HUD then shows 5 carrots from
            // the one gold carrot, and the second enemy opens the revive menu.
            Run("hit Enemies");
            Assert.Equal(PlayerRideType.Regular, game.CurrentRide);
            var hud = Example.Host.Active<HudView>().Single();
            Assert.Equal("5", hud.CarrotsText.text);
            Assert.Equal(game.Distance.ToDistanceString(), hud.HeightText.text);

            Run("hit Enemies", "wait 2");
            Assert.Single(Example.Host.Active<ReviveMenuView>());
        }

        [Fact]
        public void J5_AStartOfRunBoostIsTakenFromTheStockAndStartsItsRide()
        {
            Boot();
            var store = Get<StoreController>();
            // Two boosts are bought. Activating one at the start of the run leaves 1 in stock,
            // sets CurrLevel to 1, starts BoostConsumable and removes the activator.
            store.Purchase(store.Products["Boost"], true);
            store.Purchase(store.Products["Boost"], true);
            Run("click HomeView GoToMainMenuOrStartGame", "wait 3");
            Assert.Equal(PlayerConsumableType.Boost, Example.Host.Active<ConsumableActivatorView>().Single().Consumable);

            Run("click ConsumableActivatorView ActivateConsumable");

            Assert.Equal(PlayerRideType.BoostConsumable, Get<GameViewModel>().CurrentRide);
            Assert.Equal(1, Get<PlayerController>().Player.Consumables[PlayerConsumableType.Boost]);
            Assert.Equal(1, store.Products["Boost"].CurrLevel);
            Assert.Empty(Example.Host.Active<ConsumableActivatorView>());
        }

        [Fact]
        public void J6_PauseStopsTimeAndInputResumeRestoresThemAndQuitCountsNoRun()
        {
            StartRun();
            var input = Get<InputManager>();
            Run("click HudView Pause", "wait 0.5");
            // Pausing sets timeScale to 0 and disables game input, and resuming restores both.
            Assert.Equal(0, Time.timeScale);
            Assert.False(input.IsGameInputEnabled);

            Run("click PauseView ResumeGame", "wait 0.5");
            Assert.Equal(1, Time.timeScale);
            Assert.True(input.IsGameInputEnabled);

            // Leaving from the pause menu restores timeScale to 1 and counts no run in the
            // metrics.
            Run("click HudView Pause", "wait 0.5", "click PauseView GoToMainMenu", "wait 1");
            Assert.Single(Example.Host.Active<StoreView>());
            Assert.Equal(1, Time.timeScale);
            Assert.Equal(0, Get<MetricController>().GlobalMetrics.Runs);
        }

        [Fact]
        public void J7_AReviveBoughtWithCarrotsRestartsTheBunnyWhereItDied()
        {
            Boot();
            var player = Get<PlayerController>().Player;
            player.Carrots = 1000;
            Run("click HomeView GoToMainMenuOrStartGame", "wait 3", "tap", "wait 1");
            var bunny = Example.Host.Active<GameController>().Single().Player;
            var deathPosition = bunny.transform.position;
            Run("hit Enemies", "wait 2");
            Assert.False(bunny.gameObject.activeSelf);

            // The revive clock stops with a bought revive: Continue may come after its 5 s.
            Run("click ReviveMenuView UseConsumable", "wait 7", "click ReviveMenuView RestartGame");

            // The revive was bought with carrots: 1000 − 150 = 850, and no revive stays in stock.
            Assert.Equal(850, player.Carrots);
            Assert.Equal(0, player.Consumables[PlayerConsumableType.Revive]);
            Assert.True(bunny.gameObject.activeSelf);
            // Precision 1 compares both coordinates rounded to one decimal place, so the bunny
            // must restart near where it died.
            Assert.Equal(deathPosition.x, bunny.transform.position.x, 1);
            Assert.Equal(deathPosition.y, bunny.transform.position.y, 1);
            Assert.Empty(Example.Host.Active<ReviveMenuView>());
            Assert.Equal(1, Get<MetricController>().GlobalMetrics.Revives);
        }

        [Fact]
        public void J8_GameOverShowsTheRunAndSavesBestDistanceCarrotsAndRuns()
        {
            StartRun();
            Run("tap", "wait 1", "hit Carrots Gold", "hit Enemies", "wait 2", "click ReviveMenuView Skip", "wait 2");
            var distance = Get<GameViewModel>().Distance;
            // The screen is captured at game over and still checked after the reboot: it shows 5
            // carrots from one gold at x1 and the new-highscore label.
            var screen = Host.Screen();
            Assert.Contains("Distance=\"" + distance.ToDistanceString() + "\"", screen);
            Assert.Contains("Carrots=\"5\" Multiplier=\"x1\"", screen);

            Reboot();

            // The reboot reads back 5 carrots, the run's distance as MaxDistance and one run.
            Assert.Equal(5, Get<PlayerController>().Player.Carrots);
            Assert.Equal(distance, Get<PlayerController>().Player.MaxDistance);
            Assert.Equal(1, Get<MetricController>().GlobalMetrics.Runs);
            Assert.Contains("Best=\"" + ResourceManager.GetString("NewHighscore").ToUpper() + "\"", screen);
        }

        [Fact]
        public void J9_MissionProgressIsKeptBetweenRunsAndASkipForCarrotsReplacesTheMission()
        {
            StartRun();
            Run("hit Carrots Gold", "hit Enemies", "wait 2", "click ReviveMenuView Skip", "wait 2");
            Reboot();
            // Carrots: 5 from the first run, plus 500, plus 5 from the second run, make 510. The
            // third mission counts carrots across runs, so 5 + 5 gives "10/150".
            Get<PlayerController>().Player.Carrots += 500;
            Run("click HomeView GoToMainMenuOrStartGame", "wait 1", "click StoreView StartGame", "wait 3");
            Run("hit Carrots Gold", "hit Enemies", "wait 2", "click ReviveMenuView Skip", "wait 2");
            var missionView = Example.Host.Active<MissionView>()[2];
            Assert.Equal("10/150", missionView.ProgressText.text);

            Run("click MissionView#3 SkipMission", "wait 1");

            // Skipping costs 500, so 510 − 500 = 10. Mission 2 is replaced by mission 3, and the
            // view shows the new mission's description.
            Assert.Equal(10, Get<PlayerController>().Player.Carrots);
            Assert.Equal(new[] { 0, 1, 3 }, Get<PlayerController>().Player.CurrentMissions);
            Assert.Equal(Get<MissionController>().CurrentMissions[2].GetMissionDescription(), missionView.Description.text);
        }

        [Fact]
        public void J10_ABoxOpenedByTapsShowsItsCardsAndClaimingThemGrantsTheirRewards()
        {
            Boot();
            Reboot();
            var player = Get<PlayerController>().Player;
            Get<RewardController>().ReportReward(RewardValue.Silver);
            Run("click HomeView GoToMainMenuOrStartGame", "wait 1");
            Assert.Empty(Example.Host.Active<RewardDisplayView>());
            // No cards show until the three taps and the wait open the silver box into 5 cards.
            Run("tap", "tap", "tap", "wait 3");
            var cards = Example.Host.Active<RewardDisplayView>();
            Assert.Equal(5, cards.Length);

            for (var i = 1; i <= cards.Length; i++)
            {
                Run("click RewardDisplayView#" + i + " ButtonClicked");
            }

            var rewards = cards.Select(c => c.Reward).ToArray();
            // On a fresh save, carrots equal the sum of the carrot cards, and the consumable count
            // equals the consumable cards.
            Assert.Equal(rewards.Where(r => r.RewardType == RewardType.Carrots).Sum(r => r.Value), player.Carrots);
            Assert.Equal(rewards.Count(r => r.RewardType == RewardType.Consumable), player.Consumables.Values.Sum());
            // A consumable card buys its item, which ends a sale an earlier card started on it (StoreController.UpdateProductPrice).
            Assert.Equal(rewards.Count(r => r.RewardType == RewardType.Sale && !rewards.Any(c => c.RewardType == RewardType.Consumable && c.Id == r.Id)),
                player.Sales.Count);
            Run("click RewardManager CloseClicked", "wait 1");
            Assert.Empty(Example.Host.Active<RewardManager>());
            // No "Exception" line may be logged while claiming or closing.
            Assert.DoesNotContain(Log, line => line.StartsWith("Exception"));
        }

        [Fact]
        public void J11_BuyingASkinTakesItsPriceAndEquipsItAndTooFewCarrotsOpenTheIapStore()
        {
            Boot();
            Reboot();
            var player = Get<PlayerController>().Player;
            player.Carrots = 500;
            // Category #2 and skin #2 select the Ninja skin at 300, so the purchase takes 500 to
            // 200 and equips it.
            Run("click HomeView GoToMainMenuOrStartGame", "wait 1", "click StoreCategorySelectorView#2 SetCategory", "click StoreSkinIconView#2 ItemSelected");
            Assert.Contains("Name=\"NINJA\"", Host.Screen());
            Assert.Contains("Price=\"300\"", Host.Screen());

            Run("click StoreSelectedItemView PurchaseCurrentProduct");
            Assert.Equal(200, player.Carrots);
            Assert.Equal(PlayerSkinType.Ninja, player.CurrentSkin);

            // Skin #4 costs more than the 200 left, so carrots stay at 200 and the IAP store opens
            // instead.
            Run("click StoreSkinIconView#4 ItemSelected", "click StoreSelectedItemView PurchaseCurrentProduct", "wait 1");
            Assert.Equal(200, player.Carrots);
            Assert.Single(Example.Host.Active<IapStoreView>());
        }

        [Fact]
        public void J12_OnANewDayThePopupGivesTheStreaksReward()
        {
            Boot();
            Reboot();
            var player = Get<PlayerController>().Player;
            // Last login yesterday with a one-day streak makes this a new consecutive day. Closing
            // the popup grants 100 carrots and raises the streak to 2.
            player.DailyRewardInfo.LastLogin = DateTime.Now.AddDays(-1);
            player.DailyRewardInfo.OpeningsInARow = 1;

            Run("click HomeView GoToMainMenuOrStartGame", "wait 1");
            Assert.Single(Example.Host.Active<DailyRewardPopupView>());
            Run("click DailyRewardPopupView Close", "wait 2");

            Assert.Equal(100, player.Carrots);
            Assert.Equal(2, player.DailyRewardInfo.OpeningsInARow);
            Assert.Empty(Example.Host.Active<DailyRewardPopupView>());
        }
    }
}
