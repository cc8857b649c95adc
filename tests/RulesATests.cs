/*
 * Checks game rules through the controllers that Boot starts and Get resolves: missions, store
 * prices and sales, reward box values and contents, the daily streak, revives and carrot scoring.
 * Some tests call controllers directly. Others feed scripted input such as clicks, hits and waits
 * through Run. Several tests set player state, call Reboot, and then check what the restarted
 * controllers build from that state.
 */
using System;
using System.Linq;
using Assets.Scripts.Controllers;
using Assets.Scripts.Model;
using Assets.Scripts.Slam.Missions;
using Assets.Scripts.ViewModels;
using Assets.Scripts.Views;
using Assets.Scripts.Views.Components;
using Assets.Scripts.Views.Reward;
using Xunit;

namespace Tests
{
    // The rules jobs J1..J12 rest on: missions, store prices, reward boxes, daily streak, revives, carrot counting.
    public class RulesATests : GameFixture
    {
        /// <summary>
        /// Calls Get on every access, so after Reboot it reads the player held by the restarted
        /// PlayerController.
        /// </summary>
        private static PlayerInformation Player
        {
            get { return Get<PlayerController>().Player; }
        }

        /// <summary>
        /// Simulates a whole run without gameplay. The steps go in this order: activate missions,
        /// report carrots, end the game, deactivate missions. The mission tests depend on that
        /// order.
        /// </summary>
        private static void PlayRun(int carrots)
        {
            var metrics = Get<MetricController>();
            Get<MissionController>().ActivateMissions();
            metrics.CarrotsCaught(carrots);
            metrics.GameEnd();
            Get<MissionController>().DeactivateMissions(false);
        }

        [Fact]
        public void MissionProgressAddsUpOverRunsAndTheNextMissionReplacesACompletedOne()
        {
            Boot();
            var missions = Get<MissionController>();

            // 100 carrots leave slot 2 at 50 and slot 0 at 2. The next 50 carrots then complete
            // slot 2.
            PlayRun(100);
            Assert.Equal(50, missions.CurrentMissions[2].Progress);
            Assert.Equal(2, missions.CurrentMissions[0].Progress);
            PlayRun(50);
            // LastMissions records the completion, and slot 2 is replaced at once by a
            // CatchRideMission. No CatchCarrotsMission milestone key is left in the global
            // metrics.
            Assert.True(missions.LastMissions[2].Value);
            Assert.IsType<CatchRideMission>(missions.CurrentMissions[2]);
            Assert.DoesNotContain(Get<MetricController>().GlobalMetrics.MilestoneData.Keys, k => k.StartsWith("CatchCarrotsMission"));
            // A run with no carrots still deactivates missions. By then slot 0 has been replaced
            // too, and ids 4, 1, 3 with NextMission 5 fix the replacement order.
            PlayRun(0);

            Assert.IsType<LeapDistanceInRideMission>(missions.CurrentMissions[0]);
            Assert.Equal(new[] { 4, 1, 3 }, Player.CurrentMissions);
            Assert.Equal(5, Player.NextMission);
        }

        [Fact]
        public void ARideDistanceMissionKeepsWhatIsLeftAndCountsOnlyTheRiddenMetres()
        {
            Boot();
            // Mission ids set before Reboot decide which mission objects the restarted controller
            // builds. Id 4 takes slot 0.
            Player.CurrentMissions = new[] { 4, 1, 3 };
            Reboot();
            var metrics = Get<MetricController>();
            var missions = Get<MissionController>();

            missions.ActivateMissions();
            // Progress counts down here, and a fresh ride distance mission starts at 100.
            Assert.Equal(100, missions.CurrentMissions[0].Progress);
            // Reported distances are positions, not increments. The ride covers 26 - 10 = 16
            // metres, leaving 100 - 16 = 84. The metres reported after RideLost are not counted.
            metrics.ReportDistance(10);
            metrics.RideCaught(PlayerRideType.GravityUp);
            metrics.ReportDistance(26);
            metrics.RideLost(PlayerRideType.GravityUp);
            metrics.ReportDistance(40);
            metrics.GameEnd();
            missions.DeactivateMissions(false);
            // The amount carried into the next run only shows after reactivation.
            missions.ActivateMissions();

            Assert.Equal(84, missions.CurrentMissions[0].Progress);
        }

        [Fact]
        public void AfterAFullCycleAReplacementIsNeverAMissionStillCurrentAndCarrotigeOpens()
        {
            Boot();
            // NextMission is pushed past a full cycle, as the test name says. The asserts require
            // the replacement to be none of the missions still current.
            Player.CurrentMissions = new[] { 45, 81, 82 };
            Player.NextMission = 83 + 45;
            Reboot();
            var missions = Get<MissionController>();

            missions.ReplaceMission(missions.CurrentMissions[1]);

            // Finishing the cycle also sets CanUseCarrotige.
            Assert.True(Player.CanUseCarrotige);
            Assert.Equal(3, Player.CurrentMissions.Distinct().Count());
            Assert.Equal(3, missions.CurrentMissions.Distinct().Count());
        }

        [Theory]
        [InlineData("Revive", 225, 225)]
        [InlineData("GravityUp", 225, 510)]
        public void APurchaseChargesThePriceAndPricesTheNextLevel(string id, int price, int nextPrice)
        {
            Boot();
            var store = Get<StoreController>();
            var product = store.Products[id];
            // Revive costs 225 before and after purchase. GravityUp goes from 225 to 510 once it
            // reaches level 1.
            Player.CarrotMultiplier = 2;
            Player.Carrots = 1000;
            store.UpdateProductPrice(product);
            Assert.Equal(price, product.Price);

            Assert.True(store.Purchase(product));

            Assert.Equal(1000 - price, Player.Carrots);
            Assert.Equal(1, product.CurrLevel);
            Assert.Equal(nextPrice, product.Price);
        }

        [Fact]
        public void ASaleIsKeptOverARestartChargedOnceAndEndedByThePurchase()
        {
            Boot();
            // The 0.4 sale is started before Reboot, so the restarted store has to rebuild it from
            // player state.
            Get<StoreController>().StartSale("Rocket", 0.4f);
            Reboot();
            var store = Get<StoreController>();
            var rocket = store.Products["Rocket"];
            Player.Carrots = 1000;
            // 150 is the sale price. After the purchase PriceWithSale is 340, the next level's
            // price with no sale left.
            Assert.Equal(150, rocket.PriceWithSale);

            Assert.True(store.Purchase(rocket));

            // Exactly 150 is charged, and only once.
            Assert.Equal(850, Player.Carrots);
            Assert.Null(rocket.Sale);
            Assert.Empty(Player.Sales);
            Assert.Equal(340, rocket.PriceWithSale);
        }

        [Fact]
        public void NothingIsSoldBeyondTheMaxLevel()
        {
            Boot();
            var store = Get<StoreController>();
            var ride = store.Products["GravityUp"];
            Player.Carrots = 100000;
            // Buys every level from 1 to MaxLevel, and each purchase must succeed with 100000
            // carrots.
            for (var level = 1; level <= ride.MaxLevel; level++)
            {
                Assert.True(store.Purchase(ride));
            }
            var carrots = Player.Carrots;

            Assert.True(ride.IsMaxOut);
            // A purchase past the max returns false and charges nothing. UnlockedRides keeps the
            // ride at level 5.
            Assert.False(store.Purchase(ride));
            Assert.Equal(carrots, Player.Carrots);
            Assert.Equal(5, Player.UnlockedRides[PlayerRideType.GravityUp]);
        }

        [Theory]
        [InlineData(RewardValue.Gold, RewardSource.Mission, false, 5, 8)]
        [InlineData(RewardValue.None, RewardSource.Mission, false, 1, 2)]
        [InlineData(RewardValue.Silver, RewardSource.None, true, 5, 6)]
        [InlineData(RewardValue.Bronze, RewardSource.None, false, 5, 3)]
        public void ABoxValueIsRaisedByItsSourceAndKeptWithinTwoToEight(RewardValue value, RewardSource source, bool viaIap, int multiplier, int expected)
        {
            // The expected numbers are the box value cast to int. A mission lifts Gold to the cap
            // of 8 and None to the floor of 2. An in-app purchase gives 6 for Silver, and Bronze
            // with no source or purchase gives 3.
            Boot();
            Player.CarrotMultiplier = multiplier;
            var rewards = Get<RewardController>();

            rewards.ReportReward(value, source, viaIap);

            Assert.Equal(expected, (int)rewards.PendingRewards.Single().Value);
        }

        [Fact]
        public void ABoxHoldsAsManyCardsAsItsValueWithAtMostOneSaleAndOneConsumable()
        {
            Boot();
            var rewards = Get<RewardController>();
            // Seeds Unity's random generator so the 40 boxes come out the same on every run. The
            // Contains asserts rely on this seed producing at least one sale and one consumable.
            UnityEngine.Random.InitState(12);
            var boxes = Enumerable.Range(0, 40).Select(_ =>
            {
                rewards.ReportReward(RewardValue.Gold);
                return rewards.GenerateNextRewards().Rewards;
            }).ToArray();

            // Every Gold box is expected to hold 7 cards.
            Assert.All(boxes, cards => Assert.Equal(7, cards.Count));
            Assert.All(boxes, cards => Assert.True(cards.Count(c => c.RewardType == RewardType.Sale) <= 1));
            Assert.All(boxes, cards => Assert.True(cards.Count(c => c.RewardType == RewardType.Consumable) <= 1));
            Assert.Contains(boxes, cards => cards.Any(c => c.RewardType == RewardType.Sale));
            Assert.Contains(boxes, cards => cards.Any(c => c.RewardType == RewardType.Consumable));
        }

        [Theory]
        [InlineData(0, 2, 2, false)]
        [InlineData(1, 2, 2, true)]
        [InlineData(3, 2, 0, true)]
        public void TheDailyPopupOpensOnANewDayAndAMissedDayRestartsTheStreak(int daysSinceLogin, int streak, int expectedStreak, bool opens)
        {
            Boot();
            // A login 0 days ago keeps the streak and shows no popup. One day ago opens the popup
            // and keeps the streak of 2. Three days ago resets the streak to 0. In every case
            // LastLogin becomes today.
            Player.DailyRewardInfo.LastLogin = DateTime.Now.AddDays(-daysSinceLogin);
            Player.DailyRewardInfo.OpeningsInARow = streak;

            Get<DailyRewardViewModel>().Load();
            // Half a second of simulated time passes after Load before the popup is looked for.
            Run("wait 0.5");

            Assert.Equal(expectedStreak, Player.DailyRewardInfo.OpeningsInARow);
            Assert.Equal(DateTime.Now.Date, Player.DailyRewardInfo.LastLogin.Date);
            Assert.Equal(opens, Example.Host.Active<DailyRewardPopupView>().Any());
        }

        [Theory]
        [InlineData(1, 100, 0, 0, 0, 2)]
        [InlineData(2, 0, 1, 0, 0, 3)]
        [InlineData(3, 0, 0, 1, 0, 4)]
        [InlineData(4, 0, 0, 0, 1, 0)]
        public void EachDayOfTheStreakGivesItsReward(int streak, int carrots, int consumables, int sales, int boxes, int nextStreak)
        {
            // Streak days 1 to 4 give, in turn, 100 carrots, one consumable, one sale and one
            // reward box. The streak then advances by one and wraps to 0 after day 4.
            Boot();
            Player.DailyRewardInfo.OpeningsInARow = streak;

            Get<DailyRewardViewModel>().ClaimTodaysReward();

            Assert.Equal(carrots, Player.Carrots);
            Assert.Equal(consumables, Player.Consumables.Values.Sum());
            Assert.Equal(sales, Player.Sales.Count);
            Assert.Equal(boxes, Get<RewardController>().PendingRewards.Count);
            Assert.Equal(nextStreak, Player.DailyRewardInfo.OpeningsInARow);
        }

        [Fact]
        public void TwoRevivesThenTheThirdDeathEndsTheRunAndItsCarrotsAreCountedOnce()
        {
            Boot();
            // Starts a game and waits for it to begin.
            Run("click HomeView GoToMainMenuOrStartGame", "wait 3");
            // Each of the first two deaths offers a revive. Watching the ad and restarting keeps
            // the same run going.
            for (var revive = 0; revive < 2; revive++)
            {
                Run("hit Carrots Gold", "hit Enemies", "wait 2");
                Assert.Single(Example.Host.Active<ReviveMenuView>());
                Run("click ReviveMenuView SeeAd", "click ReviveMenuView RestartGame", "wait 1");
            }

            // The third death goes to game over with no revive menu.
            Run("hit Carrots Gold", "hit Enemies", "wait 2");

            Assert.Empty(Example.Host.Active<ReviveMenuView>());
            Assert.Single(Example.Host.Active<GameOverView>());
            // Revived deaths are not counted as runs, so only one run is recorded. The three gold
            // carrots give 15, credited to the player once.
            Assert.Equal(1, Get<MetricController>().GlobalMetrics.Runs);
            Assert.Equal(15, Get<GameViewModel>().Carrots);
            Assert.Equal(15, Player.Carrots);
        }

        [Theory]
        [InlineData(CarrotType.Gold, PlayerGyzmoType.CarrotWallet, 0, 30)]
        [InlineData(CarrotType.Rotten, PlayerGyzmoType.CarrotWallet, 2, 14)]
        [InlineData(CarrotType.Rainbow, PlayerGyzmoType.RewardCarrotBoost, 2, 120)]
        public void ACaughtCarrotCountsByTypeMultiplierAndGyzmo(CarrotType type, PlayerGyzmoType gyzmo, int gyzmoLevel, int expected)
        {
            // Each case starts from 20 carrots with multiplier 2. Gold with no wallet gives 30.
            // Rotten with wallet level 2 leaves 14. Rainbow with boost level 2 gives 120, and only
            // Rainbow sets CaughtRewardCarrot.
            Boot();
            Player.CarrotMultiplier = 2;
            Player.Gyzmos[gyzmo] = gyzmoLevel;
            Run("click HomeView GoToMainMenuOrStartGame", "wait 3");
            var game = Get<GameViewModel>();
            game.Carrots = 20;

            Run("hit Carrots " + type);

            Assert.Equal(expected, game.Carrots);
            Assert.Equal(type == CarrotType.Rainbow, game.CaughtRewardCarrot);
        }
    }
}
