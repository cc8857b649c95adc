/*
 * Builds each scene the game loads by name, the way its scene files would hold it. BuildScene
 * makes a root named after the scene, fills it by scene kind and then activates it, so every
 * component wakes with its fields already set. Small helpers make child objects, labels, bodies
 * and repeated templates. Object names here matter elsewhere: Screen prints label names and
 * scene-root names, and Click's toggle matching uses field names.
 */
using Assets;
using Assets.Scripts.Behaviours.Animation;
using Assets.Scripts.Behaviours.Boot;
using Assets.Scripts.Game;
using Assets.Scripts.Game.Background;
using Assets.Scripts.Game.Laser;
using Assets.Scripts.Game.Level;
using Assets.Scripts.Game.Npcs;
using Assets.Scripts.Model;
using Assets.Scripts.Services;
using Assets.Scripts.Ui;
using Assets.Scripts.Views;
using Assets.Scripts.Views.Components;
using Assets.Scripts.Views.Reward;
using Assets.Scripts.Views.Store;
using Assets.Scripts.Views.ViewControllers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    // The scenes as Unity would load them: each is built inactive, its fields are set, then it wakes.
    public partial class Host
    {
        private void BuildScene(string scene)
        {
            // The root carries the scene's name, which Screen prints after @.
            var root = Obj(scene, null, false);
            switch (scene)
            {
                case GameNavigationService.Boot:
                    BuildBoot(root);
                    break;
                case GameNavigationService.Home:
                    root.AddComponent<HomeView>().Text = Label(root, "Copyright");
                    break;
                case GameNavigationService.MainMenu:
                    BuildMainMenu(root);
                    break;
                case GameNavigationService.Game:
                    BuildGame(root);
                    break;
                default:
                    // Every scene name without its own case goes to BuildPopup.
                    BuildPopup(root, scene);
                    break;
            }
            // Activating the root once wakes the whole tree, after every reference is set.
            root.SetActive(true);
        }

        private static void BuildBoot(GameObject root)
        {
            // The services component holds the camera, loading, audio, achievement, message box
            // and house ad services built below.
            var services = root.AddComponent<ServiceRegistrationBehaviour>();
            root.AddComponent<DataLoaderBehaviour>();
            // After startup this scene loads Home.
            root.AddComponent<LoadSceneBehaviour>().Scene = GameNavigationService.Home;
            var camera = Add<Camera>(root, "Main Camera");
            camera.tag = "MainCamera";
            services.CameraShake = camera.gameObject.AddComponent<ShakeService>();
            services.LoadingService = Add<LoadingService>(root, "Loading");
            services.LoadingService.TipText = Label(services.LoadingService.gameObject, "Tip");
            services.AudioService = Add<AudioService>(root, "Audio");
            services.AchievementReporter = Add<GameAchievementReporter>(root, "AchievementReporter");
            services.AchievementReporter.Text = Label(services.AchievementReporter.gameObject, "Message");
            var box = Add<MessageBoxService>(root, "MessageBox");
            box.Text = Label(box.gameObject, "Message");
            box.Image = Add<Image>(box.gameObject, "Background");
            box.Content = Obj("Content", box.gameObject);
            services.MessageBoxService = box;
            services.HouseAd = Add<HouseAdService>(root, "HouseAds");
            // Both house ads start inactive; each is listed in Ads and named so the service can
            // tell them apart.
            var rate = Add<HouseAd>(services.HouseAd.gameObject, "Rate", false);
            rate.Name = "Rate";
            var other = Add<HouseAd>(services.HouseAd.gameObject, "OtherGame", false);
            other.Name = "OtherGame";
            other.DroidLink = "https://store.example/other-game";
            services.HouseAd.Ads = new[] { rate, other };
        }

        private static void BuildMainMenu(GameObject root)
        {
            var store = root.AddComponent<StoreView>();
            store.Carrots = Label(root, "Carrots");
            store.CarrotigeGo = Obj("Carrotige", root);
            store.RateGo = Obj("Rate", root);
            store.AboutGo = Obj("About", root);
            store.LeaderBoardsGo = Obj("Leaderboards", root);
            // Each of the four store categories gets a tab selector and an items view. Each items
            // view holds one inactive item template.
            foreach (var type in new[] { StoreItemType.Ride, StoreItemType.Skin, StoreItemType.Consumable, StoreItemType.Gyzmo })
            {
                var selector = Add<StoreCategorySelectorView>(root, type + "Tab");
                selector.Category = type;
                selector.CanPurchaseProduct = Obj("CanPurchase", selector.gameObject);
                selector.SelectedImage = Obj("Selected", selector.gameObject);
                selector.NotSelectedImage = Obj("NotSelected", selector.gameObject);
                selector.Title = Label(selector.gameObject, "Title");
                var category = Add<StoreCategoryView>(root, type + "Items");
                category.StoreType = type;
                category.Background = Obj("Background", root);
                // StoreSkinIconView converts to StoreItemView, since the conditional needs a
                // common type, so both templates take the images set below. Only skins get an
                // equipped overlay, and it starts hidden.
                var item = type == StoreItemType.Skin ? Add<StoreSkinIconView>(category.gameObject, "Item", false) : Add<StoreItemView>(category.gameObject, "Item", false);
                item.SaleImage = Add<Image>(item.gameObject, "Sale");
                item.CanBuyImage = Add<Image>(item.gameObject, "CanBuy");
                item.Image = Add<Image>(item.gameObject, "Image");
                if (item is StoreSkinIconView skin)
                {
                    skin.EquippedForeground = Obj("Equipped", item.gameObject, false);
                }
                category.ProductObject = item.gameObject;
            }
            var selected = Add<StoreSelectedItemView>(root, "SelectedItem");
            selected.Name = Label(selected.gameObject, "Name");
            selected.Description = Label(selected.gameObject, "Description");
            selected.Price = Label(selected.gameObject, "Price");
            selected.PriceWithoutSale = Label(selected.gameObject, "PriceWithoutSale");
            selected.ItemLevel = Add<ItemLevelView>(selected.gameObject, "Level");
            // Five child images named Level1 to Level5 go under the level view; they are not
            // stored in any field.
            for (var i = 0; i < 5; i++)
            {
                Add<Image>(selected.ItemLevel.gameObject, "Level" + (i + 1));
            }
            selected.BuyButton = Add<Button>(selected.gameObject, "Buy");
            selected.EquipButton = Add<Button>(selected.gameObject, "Equip");
            selected.MaxOutGo = Obj("MaxOut", selected.gameObject);
            selected.Image = Add<Image>(selected.gameObject, "Image");
            // The radioactive carrot reward has its button, disabled image, effect and timer
            // label.
            var radioactive = Add<RadioactiveCarrotRewardView>(root, "RadioactiveCarrot");
            radioactive.Button = Obj("Button", radioactive.gameObject);
            radioactive.DisableImage = Obj("Disabled", radioactive.gameObject);
            radioactive.EffectImage = Add<Image>(radioactive.gameObject, "Effect");
            radioactive.Timer = Label(radioactive.gameObject, "Timer");
        }

        private static void BuildGame(GameObject root)
        {
            var game = root.AddComponent<GameController>();
            // PanelContacts gives this scene its walls and floor.
            root.AddComponent<PanelContacts>();
            // The start point lies inside the PanelContacts walls (±1.6) and above its floor
            // (-4.5).
            game.InitialBunnyPosition = new Vector3(1.5f, -3f);
            game.BackgroundManager = Add<BackgroundManager>(root, "Backgrounds");
            var types = new[] { BackgroundType.City, BackgroundType.Forest, BackgroundType.Mountain, BackgroundType.Sky, BackgroundType.Space };
            // Five background controllers are created in order. Only the last uses the looping
            // controller, with ScenarioMaxLayers -1 instead of 4. Each after the first syncs with
            // the one before. The first starts at y -5 and the others at 1000·i, giving 1000,
            // 2000, 3000 and 4000.
            for (var i = 0; i < types.Length; i++)
            {
                var last = i == types.Length - 1;
                var background = last
                    ? Add<GameLoopVerticalParallaxPhyBackgroundController>(game.BackgroundManager.gameObject, types[i].ToString())
                    : Add<GameVerticalParallaxPhyBackgroundController>(game.BackgroundManager.gameObject, types[i].ToString());
                background.Type = types[i];
                background.LayersOnScreen = 2;
                background.ScenarioMaxLayers = last ? -1 : 4;
                background.SyncWithPrevious = i > 0;
                background.InitialPosition = new Vector3(0, i == 0 ? -5 : 1000 * i);
            }
            // The level and the walls share layers on screen (3), relative speed (1) and start y
            // (-5), and that start y matches the first background.
            game.LevelManager = Add<LevelManager>(root, "Level");
            game.LevelManager.LayersOnScreen = 3;
            game.LevelManager.RelativeSpeed = 1;
            game.LevelManager.InitialPosition = new Vector3(0, -5);
            game.WallManager = Add<WallsManager>(root, "Walls");
            game.WallManager.LayersOnScreen = 3;
            game.WallManager.RelativeSpeed = 1;
            game.WallManager.InitialPosition = new Vector3(0, -5);
            game.WallManager.BackgroundManager = game.BackgroundManager;
            // One wall sprite name per background type, in the same order as the background types
            // above.
            game.WallManager.BackgroundSpriteNames = new[] { "CityWall", "ForestWall", "MountainWall", "SkyWall", "SpaceWall" };
            // With a null name, Add puts the controller on the Laser body itself. The laser is
            // tagged Enemies and starts below the bunny with its collider disabled.
            game.Laser = Add<LaserController>(Body(root, "Laser", new Vector3(0, -9)), null);
            game.Laser.gameObject.tag = "Enemies";
            game.Laser.MaxRelativeSpeed = 0.6f;
            game.Laser.MinRelativeSpeed = 0.3f;
            game.Laser.HaltTime = 3;
            game.Laser.gameObject.AddComponent<BoxCollider2D>().enabled = false;
            Add<Animator>(game.Laser.gameObject, "Beam");
            game.TextureLoader = Add<TextureLoaderBehaviour>(root, "TextureLoader");
            // The highscore banner and the moon both start at y 100.
            game.HighscoreBanner = Body(root, "HighscoreBanner", new Vector3(0, 100)).AddComponent<HighscoreBannerController>();
            game.HighscoreBanner.HighscoreValue = Label(game.HighscoreBanner.gameObject, "Highscore");
            game.Moon = Body(root, "Moon", new Vector3(0, 100)).AddComponent<PlayerAwareBgElement>();
            var rotten = Body(root, "RottenNpc", new Vector3(2, -8)).AddComponent<RottenCarrotNpc>();
            rotten.gameObject.AddComponent<SpriteRenderer>();
            rotten.Speed = 12;
            // The rotten carrot gets the controller and the level manager. The care basket, tagged
            // Npcs with a trigger collider, gets the level manager.
            rotten.GameController = game;
            rotten.LevelManager = game.LevelManager;
            game.RottenNpc = rotten;
            var basket = Body(root, "CarePackage", new Vector3(-2, 8)).AddComponent<BasketNpc>();
            basket.Speed = -1;
            basket.gameObject.tag = "Npcs";
            basket.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
            basket.SpriteObj = Obj("Sprite", basket.gameObject);
            basket.LevelManager = game.LevelManager;
            game.CarrotBasketNpc = basket;
            // Both floating carrots carry a Carrots-tagged child, so Hit can touch them; the
            // mission's renderer is that child's sprite.
            game.RainbowCarrot = FloatingCarrot<RainbowCarrot>(root, "RainbowCarrot", CarrotType.Rainbow);
            game.Mission = FloatingCarrot<DailyMission>(root, "DailyLetter", CarrotType.Mission);
            game.Mission.Renderer = game.Mission.CarrotObj.GetComponent<SpriteRenderer>();
            game.ParticleSystem = Add<ParticleSystem>(root, "Particles");
            BuildHud(root, game);
        }

        private static void BuildHud(GameObject root, GameController game)
        {
            // The HUD shows height and carrots, holds the game controller and has an animator for
            // its ride info.
            var hud = Add<HudView>(root, "Hud");
            hud.HeightText = Label(hud.gameObject, "Height");
            hud.CarrotsText = Label(hud.gameObject, "Carrots");
            hud.GameController = game;
            hud.ScreenshotGo = Obj("Screenshot", hud.gameObject);
            hud.Animator = hud.gameObject.AddComponent<Animator>();
            hud.RideTime = Add<RectTransform>(hud.gameObject, "RideTime");
            hud.RideImage = Add<Image>(Obj("RideInfo", hud.gameObject), "Ride");
            var consumables = Add<StartConsumableControllerView>(root, "Consumables");
            // Each consumable gets a button with a child activator named after it, holding that
            // consumable.
            foreach (var consumable in new[] { PlayerConsumableType.Boost, PlayerConsumableType.SuperBoost, PlayerConsumableType.RandomRide })
            {
                var button = Add<Button>(consumables.gameObject, consumable + "Button");
                Add<ConsumableActivatorView>(button.gameObject, consumable.ToString()).Consumable = consumable;
            }
            var letters = Add<DailyRewardReporter>(root, "DailyLetters");
            letters.gameObject.AddComponent<RectTransform>();
            // The HUD's four daily letters do not set ShowAtStart, unlike the copy on the rewards
            // screen.
            letters.Letters = Letters(letters.gameObject);
            // The revive panel holds the consumable and ad choices and a price label; a clock with
            // a fill and a pointer counts down. Continue sits outside the panel.
            var revive = Add<ReviveMenuView>(root, "ReviveMenu");
            revive.Panel = Obj("Panel", revive.gameObject);
            revive.ConsumableObj = Obj("Consumable", revive.Panel);
            revive.AdObj = Obj("Ad", revive.Panel);
            revive.ContinueButton = Obj("Continue", revive.gameObject);
            revive.ConsumablePriceObj = Obj("ConsumablePrice", revive.Panel);
            revive.ConsumablePrice = Label(revive.ConsumablePriceObj, "Price");
            revive.GameController = game;
            // This YRotationAnimationBehaviour turns the menu; Screen hides any view turned
            // edge-on.
            revive.Animator = revive.gameObject.AddComponent<YRotationAnimationBehaviour>();
            revive.Clock = Add<ClockView>(revive.Panel, "Clock");
            revive.Clock.Fill = Add<Image>(revive.Clock.gameObject, "Fill");
            revive.Clock.Pointer = Obj("Pointer", revive.Clock.gameObject);
        }

        private static void BuildPopup(GameObject root, string scene)
        {
            // Pause, game over and rewards have their own layout and return here. Other names get
            // a popup view with an animation and a background, plus the extras below.
            switch (scene)
            {
                case GameNavigationService.Pause:
                    root.AddComponent<PauseView>().Animator = Add<YRotationAnimationBehaviour>(root, "Panel");
                    return;
                case GameNavigationService.GameOver:
                    BuildGameOver(root);
                    return;
                case GameNavigationService.Rewards:
                    BuildRewards(root);
                    return;
            }
            // DailyRewardPopupView converts to PopupView, which lets both share one variable and
            // the cast below succeed. A scene name with no case below gets a bare popup.
            var popup = scene == GameNavigationService.DailyReward ? root.AddComponent<DailyRewardPopupView>() : root.AddComponent<PopupView>();
            popup.PopupName = scene;
            popup.Animation = Add<YRotationAnimationBehaviour>(root, "Animation");
            popup.Background = Add<Image>(root, "Background");
            switch (scene)
            {
                case GameNavigationService.DailyReward:
                    var daily = (DailyRewardPopupView)popup;
                    // Five days, each with a Claimed marker under its item.
                    daily.Rewards = new DailyRewardItem[5];
                    for (var i = 0; i < daily.Rewards.Length; i++)
                    {
                        daily.Rewards[i] = Add<DailyRewardItem>(root, "Day" + (i + 1));
                        daily.Rewards[i].Claimed = Obj("Claimed", daily.Rewards[i].gameObject);
                    }
                    break;
                case GameNavigationService.IapStore:
                    root.AddComponent<IapStoreView>();
                    // Three product lists, each flagged by kind: bundles, carrots or special.
                    Products(root, "Bundles").Bundles = true;
                    Products(root, "Carrots").Carrots = true;
                    Products(root, "Special").Special = true;
                    break;
                case GameNavigationService.Options:
                    BuildOptions(root);
                    break;
                case GameNavigationService.Achievements:
                    var achievements = root.AddComponent<AchievementsView>();
                    // The grid and a single achievement template sit under the popup;
                    // AchievementsView receives the template as Prefab.
                    achievements.Parent = Add<GridLayoutGroup>(root, "Grid");
                    achievements.Parent.gameObject.AddComponent<RectTransform>();
                    var achievement = Add<AchievementView>(root, "Achievement");
                    achievement.Image = Add<Image>(achievement.gameObject, "Image");
                    achievement.Title = Label(achievement.gameObject, "Title");
                    achievement.Description = Label(achievement.gameObject, "Description");
                    achievements.Prefab = achievement.gameObject;
                    break;
                case GameNavigationService.Carrotige:
                    // The Carrotige view gets its own popup, which it can use to close itself.
                    root.AddComponent<CarrotigeView>().PopupView = popup;
                    break;
                case GameNavigationService.Credits:
                    root.AddComponent<AboutView>().Version = Label(root, "Version");
                    break;
                case GameNavigationService.Leaderboards:
                    root.AddComponent<LeaderboardView>();
                    break;
            }
        }

        private static void BuildGameOver(GameObject root)
        {
            // Here the root carries a Canvas, and the game over view is a child.
            root.AddComponent<Canvas>();
            var over = Add<GameOverView>(root, "GameOver");
            over.Distance = Label(over.gameObject, "Distance");
            over.BestDistance = Label(over.gameObject, "Best");
            over.Carrots = Label(over.gameObject, "Carrots");
            over.CarrotMultiplier = Label(over.gameObject, "Multiplier");
            over.ShopBuyIcon = Obj("ShopBuyIcon", over.gameObject);
            over.RetryButton = Add<Button>(over.gameObject, "Retry");
            over.ShopButton = Add<Button>(over.gameObject, "Shop");
            over.MissionRevealViewController = Add<MissionRevealViewController>(over.gameObject, "Missions");
            // Three mission views, each with a progress bar, a completed marker and a skip offer
            // with a price.
            for (var i = 0; i < 3; i++)
            {
                var mission = Add<MissionView>(over.MissionRevealViewController.gameObject, "Mission" + (i + 1));
                mission.gameObject.AddComponent<RectTransform>();
                mission.Description = Label(mission.gameObject, "Description");
                mission.Image = Add<Image>(mission.gameObject, "Image");
                mission.Completed = Obj("Completed", mission.gameObject);
                mission.ProgressText = Label(mission.gameObject, "Progress");
                mission.Progress = Add<Image>(mission.gameObject, "Bar");
                mission.Progress.gameObject.AddComponent<RectTransform>();
                mission.Skip = Obj("Skip", mission.gameObject);
                mission.SkipContent = Obj("SkipContent", mission.Skip);
                mission.SkipActivationButton = Obj("SkipButton", mission.Skip);
                mission.Price = Label(mission.SkipContent, "Price");
            }
            // The reward carrot view gets a reference to the game over view.
            Add<RewardCarrotOnGameOverView>(root, "RewardCarrot").GameOverView = over;
        }

        private static void BuildRewards(GameObject root)
        {
            var manager = root.AddComponent<RewardManager>();
            // The box view takes 3 sprites from the Sprites/Box atlas.
            manager.OpeningView = Add<OpeningBoxView>(root, "Box");
            manager.OpeningView.Image = Add<Image>(manager.OpeningView.gameObject, "Image");
            manager.OpeningView.SpriteAtlas = "Sprites/Box";
            manager.OpeningView.SpritesToUse = 3;
            var display = Add<RewardDisplayController>(root, "Cards");
            display.Panel = Add<GridLayoutGroup>(display.gameObject, "Panel");
            // The second panel and all three card templates start inactive.
            display.Panel2 = Add<GridLayoutGroup>(display.gameObject, "Panel2", false);
            // The carrot card has no product image; the consumable and sale cards have one, and
            // only the sale card is marked as a sale.
            display.Carrot = Card(display.gameObject, "CarrotCard", false, false);
            display.Consumable = Card(display.gameObject, "ConsumableCard", true, false);
            display.Sale = Card(display.gameObject, "SaleCard", true, true);
            manager.Displayer = display;
            manager.DailyReporter = Add<DailyRewardReporter>(root, "DailyLetters");
            manager.DailyReporter.gameObject.AddComponent<RectTransform>();
            // These letters show at start, unlike the HUD's copy.
            manager.DailyReporter.ShowAtStart = true;
            manager.DailyReporter.Letters = Letters(manager.DailyReporter.gameObject);
            manager.TapToContinue = Obj("TapToContinue", root);
        }

        private static void BuildOptions(GameObject root)
        {
            var options = root.AddComponent<OptionsView>();
            // Toggle field names matter: Click in Host.cs sets a toggle whose field name begins
            // the clicked method's name.
            options.Shake = Add<Toggle>(root, "Shake");
            options.GameServices = Add<Toggle>(root, "GameServices");
            options.Notifications = Add<Toggle>(root, "Notifications");
            options.RestorePurchasesObj = Obj("RestorePurchases", root);
            // Music first, then sound effects: each gets an on/off button and a slider view on its
            // own object; Click sets sliders for methods whose names contain Slider.
            foreach (var sfx in new[] { false, true })
            {
                var button = Add<AudioButtonView>(root, sfx ? "SfxButton" : "MusicButton");
                button.IsSfx = sfx;
                button.On = Obj("On", button.gameObject);
                button.Off = Obj("Off", button.gameObject);
                var slider = Add<AudioSliderView>(root, sfx ? "SfxSlider" : "MusicSlider");
                slider.IsSfx = sfx;
                slider.Slider = slider.gameObject.AddComponent<Slider>();
            }
            foreach (var locale in new[] { "en", "pt", "es" })
            {
                // One language view per locale, named after it, so Screen lists them as en, pt and
                // es.
                Add<LanguageView>(root, locale).Locale = locale;
            }
        }

        private static ProductsView Products(GameObject root, string name)
        {
            // Products are stacked vertically, and one product template becomes the list's Prefab.
            var products = Add<ProductsView>(root, name);
            products.gameObject.AddComponent<RectTransform>();
            products.gameObject.AddComponent<VerticalLayoutGroup>();
            var product = Add<ProductView>(products.gameObject, "Product");
            product.gameObject.AddComponent<RectTransform>();
            // The product button targets the product's own image.
            product.gameObject.AddComponent<Button>().targetGraphic = product.gameObject.AddComponent<Image>();
            product.Image = Add<Image>(product.gameObject, "Image");
            product.Title = Label(product.gameObject, "Title");
            product.Description = Label(product.gameObject, "Description");
            product.Price = Label(product.gameObject, "Price");
            products.Prefab = product.gameObject;
            return products;
        }

        private static GameObject Card(GameObject parent, string name, bool withProduct, bool isSale)
        {
            // The card starts inactive and is used as a template; without a product image,
            // ProductImage stays null.
            var card = Add<RewardDisplayView>(parent, name, false);
            card.Button = card.gameObject.AddComponent<Button>();
            card.Value = Label(card.gameObject, "Value");
            card.Up = Obj("Up", card.gameObject);
            card.ProductImage = withProduct ? Add<Image>(card.gameObject, "Product") : null;
            card.IsSale = isSale;
            return card.gameObject;
        }

        private static DailyLetterDisplay[] Letters(GameObject parent)
        {
            // Four letters, each with an outline image and a full image; the full image starts
            // hidden.
            var letters = new DailyLetterDisplay[4];
            for (var i = 0; i < letters.Length; i++)
            {
                letters[i] = Add<DailyLetterDisplay>(parent, "Letter" + (i + 1));
                letters[i].Outline = Add<Image>(letters[i].gameObject, "Outline");
                letters[i].Full = Add<Image>(letters[i].gameObject, "Full");
                letters[i].Full.gameObject.SetActive(false);
            }
            return letters;
        }

        /// <summary>
        /// The constraint allows any type derived from RainbowCarrot, which lets DailyMission use
        /// this helper.
        /// </summary>
        private static T FloatingCarrot<T>(GameObject root, string name, CarrotType type) where T : RainbowCarrot
        {
            var npc = Body(root, name, new Vector3(0, 8)).AddComponent<T>();
            // Body has already added the Rigidbody2D; the NPC stores that same one.
            npc.Rigidbody2D = npc.GetComponent<Rigidbody2D>();
            npc.XScale = 1;
            npc.CarrotObj = Obj("Carrot", npc.gameObject);
            // The carrot child is tagged Carrots, has a trigger collider and a CarrotView of the
            // given type.
            npc.CarrotObj.tag = "Carrots";
            npc.CarrotObj.AddComponent<SpriteRenderer>();
            npc.CarrotObj.AddComponent<BoxCollider2D>().isTrigger = true;
            npc.CarrotObj.AddComponent<CarrotView>().CarrotType = type;
            return npc;
        }

        // An object moved by the host's fixed steps but not pulled by gravity (a kinematic body in Unity).
        private static GameObject Body(GameObject parent, string name, Vector3 position)
        {
            var go = Obj(name, parent);
            go.transform.position = position;
            // A gravity scale of 0 keeps the body from falling.
            go.AddComponent<Rigidbody2D>().gravityScale = 0;
            return go;
        }

        private static GameObject Obj(string name, GameObject parent, bool active = true)
        {
            var go = new GameObject(name);
            if (parent != null)
            {
                // With worldPositionStays false, the child keeps its own local transform instead
                // of being moved to hold its world spot. A new child therefore sits at the
                // parent's origin until moved.
                go.transform.SetParent(parent.transform, false);
            }
            // Active by default; passing false makes hidden parts and templates.
            go.SetActive(active);
            return go;
        }

        private static T Add<T>(GameObject parent, string name, bool active = true) where T : Component
        {
            // With a null name the component goes on the parent itself; otherwise a new named
            // child is made to carry it.
            return name == null ? parent.AddComponent<T>() : Obj(name, parent, active).AddComponent<T>();
        }

        private static TextMeshProUGUI Label(GameObject parent, string name)
        {
            // The child's name is what Screen prints before each label's text.
            return Add<TextMeshProUGUI>(parent, name);
        }
    }
}
