/*
 * Tests the state machine's If, Wait and Fork steps, level part recycling, saving and loading
 * player and metrics data, and the order in which the ad container tries its services. Visit wraps
 * each state so every step it runs is logged to _visits. Steps advances the machine and returns
 * that log joined with commas, so each assert compares the whole history so far. xUnit builds a
 * new instance for each test, so the log and the machine start empty every time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.IOToolkit.Fsm;
using Assets.Scripts.Ads;
using Assets.Scripts.Controllers;
using Assets.Scripts.Game.Level;
using Assets.Scripts.Model;
using Assets.Scripts.Storage;
using Assets.Scripts.Views.Components;
using Example;
using IOToolkit.Ads;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class RulesBTests : GameFixture
    {
        private readonly List<string> _visits = new List<string>();
        private readonly StateMachine _machine = new StateMachine();

        /// <summary>
        /// The bool from done tells the machine whether the state has completed; the name is logged
        /// first on every call.
        /// </summary>
        private Func<StateMachineData, bool> Visit(string name, Func<bool> done)
        {
            return data =>
            {
                _visits.Add(name);
                return done();
            };
        }

        /// <summary>
        /// The returned log includes visits from earlier calls.
        /// </summary>
        private string Steps(int count)
        {
            for (var i = 0; i < count; i++)
            {
                _machine.Step();
            }
            return string.Join(",", _visits);
        }

        [Fact]
        public void GuardedStateLoopsOnItselfAndIsGuardedAgainAfterTheWait()
        {
            // Resets engine time so the one-second Wait below counts from a known point.
            EngineLoop.Reset();
            var halted = false;
            var follow = Visit("F", () => true);
            var halt = Visit("H", () =>
            {
                halted = false;
                return true;
            });
            // F loops back to itself while halted is false. Once it is true, H runs, clears
            // halted, and the machine waits one second before returning to F.
            _machine.GetConfiguration().StartAt(follow).If(() => halted).False(follow).True().Then(halt).Wait(1).Then(follow);
            _machine.Start();
            Steps(2);
            halted = true;
            // Of these four steps only the first adds a visit, H. The other three sit in the wait.
            Assert.Equal("F,F,H", Steps(4));
            // Moving time on 1.1 seconds ends the wait, and the next two steps add one F. After
            // halted is set again, the guard sends the next step straight to H.
            EngineLoop.Run(1.1f);
            Steps(2);
            halted = true;
            Assert.Equal("F,F,H,F,H", Steps(2));
        }

        [Theory]
        [InlineData(true, "S,S,T,J")]
        [InlineData(false, "S,S,S,F,J")]
        public void IfGuardTakesTrueWhileTheStateRunsAndFalseWhenItCompletes(bool guardHolds, string visits)
        {
            var completes = false;
            var guard = false;
            // S completes only once completes is set, and J never completes. If the guard holds,
            // the machine goes from S to T with no further S visit. If it fails, S runs once more
            // and F follows.
            _machine.GetConfiguration().StartAt(Visit("S", () => completes)).If(() => guard)
                .True(Visit("T", () => true)).False(Visit("F", () => true)).Then().Then(Visit("J", () => false));
            _machine.Start();
            Steps(2);
            completes = true;
            guard = guardHolds;
            Assert.Equal(visits, Steps(3));
        }

        [Fact]
        public void ForkIsDecidedOnceWhenReached()
        {
            var asked = 0;
            var condition = true;
            // The fork condition is read once, when the fork is reached. Setting it false later
            // does not switch to F, and T2, which never completes, keeps repeating.
            _machine.GetConfiguration().StartAt(Visit("A", () => true)).Fork(() =>
            {
                asked++;
                return condition;
            }).OnTrue(Visit("T", () => true)).Then(Visit("T2", () => false)).OnFalse(Visit("F", () => false));
            _machine.Start();
            Steps(2);
            condition = false;
            Assert.Equal("A,T,T2,T2,T2", Steps(4));
            Assert.Equal(1, asked);
        }

        [Fact]
        public void LevelPartLeavingTheScreenIsReplacedAboveTheTopOne()
        {
            Boot();
            Run("click HomeView GoToMainMenuOrStartGame", "wait 3");
            var level = Host.Active<LevelManager>().Single();
            // The three active parts are ordered bottom to top, and the middle one is the next
            // layer.
            var parts = Host.Active<LevelPartView>().OrderBy(p => p.transform.position.y).ToArray();
            Assert.Equal(3, parts.Length);
            Assert.Equal(parts[1].gameObject, level.GetNextLayer());
            LevelPartView added = null;
            // Taps for up to 60 rounds of 0.2 seconds until a part outside the original three
            // appears.
            for (var i = 0; i < 60 && added == null; i++)
            {
                Run("tap", "wait 0.2");
                added = Host.Active<LevelPartView>().FirstOrDefault(p => !parts.Contains(p));
            }
            Assert.NotNull(added);
            // The bottom part has left the screen. The new part sits at the top part's y plus its
            // Size, within 0.5, and the next layer moves up to the old top part.
            Assert.True(parts[0].IsOutOfScreen());
            Assert.Equal(parts[2].transform.position.y + parts[2].Size, added.transform.position.y, 0.5f);
            Assert.Equal(parts[2].gameObject, level.GetNextLayer());
        }

        [Fact]
        public void PlayerAndMetricsStorageReadBackWhatARunLeft()
        {
            Boot();
            // A run that catches a carrot, hits a skunk, skips the revive and ends, so the metrics
            // have entries to save.
            Run("click HomeView GoToMainMenuOrStartGame", "wait 3", "tap", "wait 1", "hit Carrots", "hit Enemies Skunk", "wait 2", "click ReviveMenuView Skip", "wait 3");
            var player = Get<PlayerController>().Player;
            var metrics = Get<MetricController>().GlobalMetrics;
            // A sale and an achievement are added so the saved player has non-empty collections.
            player.Sales.Add(new GameStoreSale { Id = "Rocket", Percentage = 0.25f });
            player.Achievements.Add("TouchBottomAchievementGameRandom0");
            Assert.Equal(1, metrics.EnemyHits[EnemyType.Skunk]);
            Assert.NotEmpty(metrics.MilestoneData);
            Get<PlayerStorage>().Save(player);
            Get<MetricsStorage>().Save(metrics);

            // Round trips are compared through their Json.NET serialisation.
            Assert.Equal(JsonConvert.SerializeObject(player), JsonConvert.SerializeObject(Get<PlayerStorage>().Load()));
            var metricsBack = Get<MetricsStorage>().Load();
            Assert.Equal(JsonConvert.SerializeObject(metrics), JsonConvert.SerializeObject(metricsBack));
            Assert.Equal(1, metricsBack.EnemyHits[EnemyType.Skunk]);
            foreach (var entry in metrics.MilestoneData)
            {
                // Both sides are converted to float so equal values held in different numeric
                // types still compare equal.
                Assert.Equal(Convert.ToSingle(entry.Value), Convert.ToSingle(metricsBack.MilestoneData[entry.Key]));
            }
        }

        /// <summary>
        /// Availability is fixed at construction. ShowAd logs the service's priority to the shared
        /// list and never invokes the callback.
        /// </summary>
        private class FakeAdService : AdServiceBase
        {
            private readonly bool _available;
            private readonly List<string> _shown;

            public FakeAdService(int priority, bool available, List<string> shown)
                : base(priority)
            {
                _available = available;
                _shown = shown;
            }

            public override void RequestAd()
            {
            }

            public override void RequestAd(PlacementType type)
            {
            }

            public override bool IsAdAvailable()
            {
                return _available;
            }

            public override bool IsAdAvailable(PlacementType type)
            {
                return _available;
            }

            public override void ShowAd(Action callback)
            {
                _shown.Add(Priority.ToString());
            }
        }

        [Theory]
        [InlineData(true, true, "1")]
        [InlineData(false, true, "2")]
        [InlineData(false, false, "callback")]
        public void AdContainerShowsTheFirstAvailableByPriorityElseCallsBack(bool firstAvailable, bool secondAvailable, string shown)
        {
            var log = new List<string>();
            // Priority 2 is listed first, so showing "1" proves the order comes from priority
            // rather than insertion. When neither service is available, the container calls the
            // callback itself.
            var services = new Dictionary<string, AdServiceBase>
            {
                { "Second", new FakeAdService(2, secondAvailable, log) },
                { "First", new FakeAdService(1, firstAvailable, log) }
            };
            new AdServiceContainer(services, new AdPriorityService()).ShowAd(() => log.Add("callback"));
            Assert.Equal(shown, string.Join(",", log));
        }
    }
}
