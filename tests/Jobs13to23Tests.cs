/*
 * Exercises jobs 13 to 23 end to end: each test boots a fresh save folder through the fixture,
 * drives the host with click, tap, hit and wait commands as a player would, then checks the
 * player, store, metrics and views resolved from the IoC container. The private helpers build the
 * recurring prefixes: reaching the menu on a second opening, starting a run, and dying past the
 * revive menu. Some checks read static state that outlives a host, such as the absolute URL, the
 * sharing and notification records and PromoService's fields. Tests clear that state before use,
 * and Dispose clears it again before the save folder is deleted.
 */
using System;
using System.Linq;
using System.Reflection;
using Assets.IOToolkit.Resources;
using Assets.Scripts.Ads;
using Assets.Scripts.Controllers;
using Assets.Scripts.Model;
using Assets.Scripts.Services;
using Assets.Scripts.ViewModels;
using Assets.Scripts.Views;
using Assets.Scripts.Views.Components;
using Assets.Scripts.Views.Reward;
using Assets.Scripts.Views.Store;
using Example;
using UnityEngine;
using UnityEngine.Purchasing;
using VoxelBusters.NativePlugins;
using Xunit;

namespace Tests
{
    public class Jobs13to23Tests : GameFixture
    {
        /// <summary>
        /// Resolved from the container on every read rather than cached, so after a Boot or Reboot
        /// it returns whatever player the container then holds.
        /// </summary>
        private static PlayerInformation Player
        {
            get { return Get<PlayerController>().Player; }
        }

        // The second opening of a save goes to the main menu.
        private void OpenMenu()
        {
            // The first Boot creates the save, and Reboot quits (saving) and boots again, so the
            // click below lands on the second opening.
            Boot();
            Reboot();
            Run("click HomeView GoToMainMenuOrStartGame", "wait 1");
        }

        private void StartRun()
        {
            // On a fresh save the first opening's click starts a run directly; the trailing tap
            // puts the bunny in play before any hit is sent.
            Boot();
            Run("click HomeView GoToMainMenuOrStartGame", "wait 3", "tap");
        }

        private void Die()
        {
            // Two hits end the run, and skipping the revive menu leads to the game over screen
            // that J13 and J20 read afterwards.
            Run("hit Enemies", "wait 2", "click ReviveMenuView Skip", "wait 3");
        }

        public override void Dispose()
        {
            // These statics survive the host, and tests run one at a time, so leftovers such as
            // J22's deep link would otherwise reach the next test's Boot.
            Application.absoluteURL = "";
            NPBinding.Sharing.Shown.Clear();
            NPBinding.NotificationService.Scheduled.Clear();
            base.Dispose();
        }

        [Fact]
        public void J13_FourDailyLettersGiveTheDailyMissionBoxOnce()
        {
            StartRun();
            // Three mission letters in the first run are not enough: the assert after Die expects
            // no reward box yet.
            Run("hit Carrots Mission", "hit Carrots Mission", "hit Carrots Mission");
            Die();
            Assert.Empty(Host.Active<RewardManager>());

            // Retry starts a second run, and its single mission hit brings the total to four, so
            // this death shows exactly one box whose source is DailyMission.
            Run("click GameOverView RetryClick", "wait 3", "tap", "hit Carrots Mission");
            Die();
            var box = Assert.Single(Host.Active<RewardManager>());
            Assert.Equal(RewardSource.DailyMission, Get<RewardViewModel>().RewardSource);
            Assert.True(box.DailyReporter.gameObject.activeSelf);

            // Closing the box removes it and marks the daily reward as taken on the player.
            Run("click RewardManager CloseClicked", "wait 2");
            Assert.Empty(Host.Active<RewardManager>());
            Assert.True(Player.DailyRewardTaken);
        }

        [Fact]
        public void J14_DueHourlyCarrotOpensThreeBoxesAfterTheAdAndRestartsTheTimer()
        {
            Boot();
            // Clearing the time and rebooting checks the case with no saved time: the menu hides
            // the button and sets a time about one hour ahead.
            Player.NextFreeRadioactiveCarrot = null;
            Reboot();
            Run("click HomeView GoToMainMenuOrStartGame", "wait 1");
            Assert.False(Host.Active<RadioactiveCarrotRewardView>().Single().Button.activeSelf);
            // The window runs from now + 59 min to now + 1 h, with both ends read when the assert
            // runs, so a timer set moments earlier still passes.
            Assert.InRange(Player.NextFreeRadioactiveCarrot.Value, DateTime.Now.AddMinutes(59), DateTime.Now.AddHours(1));

            // A time one minute in the past makes the carrot due, so after the reboot the button
            // shows and the timer is hidden.
            Player.NextFreeRadioactiveCarrot = DateTime.Now.AddMinutes(-1);
            Reboot();
            Run("click HomeView GoToMainMenuOrStartGame", "wait 1");
            var view = Host.Active<RadioactiveCarrotRewardView>().Single();
            Assert.True(view.Button.activeSelf);
            Assert.False(view.Timer.gameObject.activeSelf);

            // The message box is accepted before the boxes open.
            Run("click RadioactiveCarrotRewardView ShowReward", "click MessageBoxService Ok", "wait 1");
            Assert.NotNull(Get<RewardViewModel>().Rewards);
            // The three boxes are checked as one already on RewardViewModel plus two still
            // pending.
            Assert.Equal(2, Get<RewardController>().PendingRewards.Count);
            Assert.InRange(Player.NextFreeRadioactiveCarrot.Value, DateTime.Now.AddMinutes(59), DateTime.Now.AddHours(1));
            Assert.False(view.Button.activeSelf);
            Assert.True(view.Timer.gameObject.activeSelf);
        }

        [Fact]
        public void J15_AchievementCompletedInARunIsShownAndKeptInTheSave()
        {
            StartRun();
            // At most 40 taps, 0.3 apart, stopping once the distance exceeds 5; the bottom hit
            // then completes the achievement.
            for (var i = 0; i < 40 && Get<GameViewModel>().Distance <= 5; i++)
            {
                Run("tap", "wait 0.3");
            }
            Run("hit Panels Bottom", "wait 0.5");
            Assert.Equal("Rock Bottom", GameAchievementReporter.Instance.Text.text);

            Reboot();
            Run("click HomeView GoToMainMenuOrStartGame", "wait 1", "click StoreView OpenAchievements", "wait 1");
            var views = Host.Active<AchievementView>();
            // After the reboot all 14 achievement views are listed, and exactly one has a
            // non-empty description, the one completed in the run.
            Assert.Equal(14, views.Length);
            var completed = Assert.Single(views, v => v.Description.text != "");
            Assert.Equal("Rock Bottom", completed.Title.text);
        }

        [Fact]
        public void J16_CarrotigeResetsProgressAndRaisesTheMultiplier()
        {
            OpenMenu();
            var store = Get<StoreController>();
            var ride = store.Products["GravityUp"];
            Player.Carrots = 1000;
            // With 1000 carrots the first GravityUp level is bought, so the reset below has a
            // level, carrots and advanced missions to undo.
            store.Purchase(ride);
            Player.CurrentMissions = new[] { 4, 5, 6 };
            Player.CanUseCarrotige = true;

            Run("click StoreView OpenCarrotige", "wait 1", "click CarrotigeView EnterCarrotige", "wait 1");
            Assert.Empty(Host.Active<CarrotigeView>());
            // Worked values after entering: carrots 1000 minus the price go to 0, the multiplier
            // goes to 2, GravityUp drops to level 0 with price 225, missions return to {0, 1, 2},
            // and the Carrotiges metric counts 1.
            Assert.Equal(0, Player.Carrots);
            Assert.Equal(2, Player.CarrotMultiplier);
            Assert.Equal(0, ride.CurrLevel);
            Assert.Equal(225, ride.Price);
            Assert.Equal(new[] { 0, 1, 2 }, Player.CurrentMissions);
            Assert.Equal(1, Get<MetricController>().GlobalMetrics.Carrotiges);
            Assert.False(Host.Active<StoreView>().Single().CarrotigeGo.activeSelf);
        }

        [Fact]
        public void J17_OptionsAudioAndLanguageApplyAndAreSaved()
        {
            OpenMenu();
            Run("click StoreItemView#1 ItemSelected", "click StoreView OpenOptions", "wait 1",
                "click OptionsView ShakeOptionChanged true", "click OptionsView GameServicesOptionChanged false",
                "click OptionsView NotificationsChanged false", "click AudioButtonView#1 Toogle",
                "click AudioSliderView#2 OnSliderChanged 0.5", "click LanguageView#2 ChangeLanguage");
            // The first AudioSource is the one the first toggle muted, and the second takes the
            // 0.5 from the second slider.
            var sources = Host.Active<AudioService>().Single().GetComponents<AudioSource>();
            Assert.True(sources[0].mute);
            Assert.Equal(0.5f, sources[1].volume);
            Assert.Equal("ANTIGRAVIDADE", Host.Active<StoreSelectedItemView>().Single().Name.text);

            Reboot();
            // Each option set before the reboot is read back from the reloaded player, and the
            // language choice persists in the resource strings.
            Assert.True(Player.AllowShake);
            Assert.False(Player.EnableGameServices);
            Assert.False(Player.CanSendBackgroundNotifications);
            Assert.False(Player.BackgroundMusic.IsActive);
            Assert.Equal(0.5f, Player.Sfx.Volume);
            Assert.Equal("Antigravidade", ResourceManager.GetString("GravityUp_Name"));
        }

        [Fact]
        public void J18_IapProductsAreListedAndOnlyAPaidPurchaseGrants()
        {
            OpenMenu();
            Run("click StoreView OpenStore", "wait 1");
            var products = Host.Active<ProductView>();
            // Titles and prices are compared in order, so any change to the product order fails
            // both asserts.
            Assert.Equal(new[] { "Bronze Box", "Silver Box", "Gold Box", "1000 Carrots", "5000 Carrots", "20000 Carrots", "No Ads", "Double Carrots Forever" },
                products.Select(p => p.Title.text));
            Assert.Equal(new[] { "$0.99", "$1.99", "$3.99", "$0.99", "$2.99", "$7.99", "$1.99", "$2.99" }, products.Select(p => p.Price.text));
            Assert.DoesNotContain(products, p => p.Description.text == "" || p.Description.text.EndsWith("_Desc"));

            // ProductView#4 is the 1000 Carrots product. Purchasing leaves carrots at 0 until the
            // pending payment is settled, which then grants 1000.
            Run("click ProductView#4 Purchase");
            Assert.Equal(0, Player.Carrots);
            UnityPurchasing.PayPendingPurchaseForTest();
            Assert.Equal(1000, Player.Carrots);
        }

        [Fact]
        public void J19_LeaderboardsOpenAndSignInIsRefused()
        {
            OpenMenu();
            Run("click StoreView OpenLeaderboards", "wait 1", "click LeaderboardView OpenDistance", "click LeaderboardView OpenTotalDistance",
                "click LeaderboardView OpenTotalCarrots", "click LeaderboardView OpenRuns");
            foreach (var board in new[] { "Distance", "TotalDistance", "TotalCarrots", "Runs" })
            {
                // Each of the four boards logs a refusal, because the game is never signed in.
                Assert.Contains("GameServices: leaderboard " + board + " not shown, not signed in", Log);
            }
            // One sign-in a start while the saved toggle allows it.
            Func<int> signIns = () => Log.Count(l => l == "GameServices: sign-in refused, not signed in");
            // Two refusals come from the two starts in OpenMenu. After the toggle is turned off
            // and the game reboots, the count stays at 2, so the third start made no attempt.
            Assert.Equal(2, signIns());
            Assert.False(Get<IGameServices>().IsAvailable);

            Run("click StoreView OpenOptions", "wait 1", "click OptionsView GameServicesOptionChanged false");
            Reboot();
            Assert.Equal(2, signIns());
        }

        [Fact]
        public void J20_RatingOpensTheStoreAndTheShareTextCarriesTheDistance()
        {
            // Cleared before booting so that the single sheet asserted later can only come from
            // this test's share click.
            NPBinding.Sharing.Shown.Clear();
            Boot();
            Run("click HomeView RateGame");
            Assert.True(Player.Rated);
            // Rating sets the player's Rated flag and is seen through the logged OpenURL call.
            Assert.Contains("Application.OpenURL: market://details?id=com.example.game", Log);

            Run("click HomeView GoToMainMenuOrStartGame", "wait 3", "tap", "wait 0.5");
            Die();
            // The distance text is read from the game over view, because the share text embeds it
            // lowercased.
            var distance = Host.Active<GameOverView>().Single().Distance.text;
            Run("click GameOverView ShareClick", "wait 0.1");
            var sheet = Assert.Single(NPBinding.Sharing.Shown);
            Assert.Equal("I leaped " + distance.ToLower() + " in Super Bunny Laser Spikes! Can you beat me?", sheet.Text);
            Assert.NotNull(sheet.Image);
        }

        [Fact]
        public void J21_HouseAdShowsAndRunsTheCallbackAndNoPromoWithNoAds()
        {
            Boot();
            var closed = false;
            Get<IAdService>().ShowAd(() => closed = true);
            Run("wait 0.1");
            Assert.Equal("Rate", Host.Active<HouseAd>().Single().Name);
            // The callback stays unset while the house ad is shown and fires only on CloseAd,
            // which also removes the ad.
            Assert.False(closed);
            Run("click HouseAdService CloseAd");
            Assert.True(closed);
            Assert.Empty(Host.Active<HouseAd>());

            Reboot();
            Player.NoAds = true;
            // PromoService keeps the first booted player and its promo state in statics: start it afresh.
            foreach (var field in new[] { "_player", "_metrics" })
            {
                typeof(PromoService).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            }
            // With the statics reset and NoAds set, opening the menu must log no levelEnd promo
            // line.
            PromoService.viewLvlEnd = false;
            Run("click HomeView GoToMainMenuOrStartGame", "wait 1");
            Assert.Single(Host.Active<StoreView>());
            Assert.DoesNotContain(Log, l => l.StartsWith("IAPPROMO levelEnd"));
        }

        [Fact]
        public void J22_DeepLinkRewardIsGrantedOnceAcrossBoots()
        {
            const string link = "superbunny://reward?type=Carrots&amount=500";
            Application.absoluteURL = link;
            Boot();
            Assert.Equal(500, Player.Carrots);
            // A second Boot on the same folder with the same URL still has 500 carrots, and the
            // link is recorded once, so it is not granted again.
            Boot();
            Assert.Equal(500, Player.Carrots);
            Assert.Equal(new[] { link }, Player.DeepLinks);
        }

        [Fact]
        public void J23_RemindersAreScheduledOnSaveAndClearedOnTheNextStart()
        {
            var scheduled = NPBinding.NotificationService.Scheduled;
            scheduled.Clear();
            Boot();
            Host.Quit();
            // Quitting schedules both reminders in this order.
            Assert.Equal(new[] { "Your free radioactive carrot is ready!", "Your daily reward is waiting for you!" }, scheduled.Values.Select(n => n.AlertBody));

            Boot();
            // The next start clears them, and with background notifications turned off, Quit
            // schedules none.
            Assert.Empty(scheduled);
            Player.CanSendBackgroundNotifications = false;
            Host.Quit();
            Assert.Empty(scheduled);
        }
    }
}
