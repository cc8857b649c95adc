/*
 * Fills the IoC container that the rest of the game resolves from. Scene components assigned in
 * the inspector are exposed through factory lambdas, while view models, storages, controllers and
 * services are registered by type for the container to build. The ad providers are collected in a
 * keyed dictionary that is registered as a whole, alongside the container-built ad service behind
 * the ad interface. The controllers that the boot data loader requests by type come from these
 * registrations.
 */
using Assets.IOToolkit.Behaviours;
using Assets.IOToolkit.Ioc;
using Assets.IOToolkit.Services;
using Assets.IOToolkit.Storage;
using Assets.Scripts.Controllers;
using Assets.Scripts.Services;
using Assets.Scripts.Storage;
using Assets.Scripts.ViewModels;

namespace Assets.Scripts.Behaviours.Boot
{
    public class ServiceRegistrationBehaviour : IoCBehaviour
    {
        public LoadingService LoadingService;
        public AudioService AudioService;
        public ShakeService CameraShake;
        public GameAchievementReporter AchievementReporter;
        public MessageBoxService MessageBoxService;
        public HouseAdService HouseAd;

        protected override void RegisterServices(SimpleIoc container)
        {
            // Game services are registered first. They wrap inspector-assigned components and a
            // coroutine service built with this behaviour.
            RegisterGameServices(container);
            // View models
            container.Register<MainViewModel>();
            container.Register<GameViewModel>();
            container.Register<LevelViewModel>();
            container.Register<PlayerViewModel>();
            container.Register<StoreViewModel>();
            container.Register<ConsumableViewModel>();
            container.Register<RewardViewModel>();
            container.Register<MissionsViewModel>();
            container.Register<DailyRewardViewModel>();
            container.Register<IapViewModel>();

            // Storages
            container.Register<IFileSystemService, FileSystemService>();
            container.Register<IStorage, JsonStorage>();
            container.Register<LevelPartStorage>();
            container.Register<GameStoreProductStorage>();
            container.Register<PlayerStorage>();
            container.Register<MetricsStorage>();
            container.Register<NotificationDataStorage>();

            // Controllers
            container.Register<PlayerController>();
            container.Register<RewardController>();
            container.Register<StoreController>();
            container.Register<MissionController>();
            container.Register<MetricController>();
            container.Register<AchievementsController>();
            container.Register<IapController>();
            container.Register<DeepLinkingController>();
            container.Register<LanguageController>();
            container.Register<BackgroundNotificationController>();

            // Services
            container.Register<AnalyticsService>();
            container.Register<IGameServices, Services.GameServices.VoxelGameServices>();
            container.Register<IShareService, VoxelShareService>();

            // Each provider is created once, at registration time, with a numeric constructor
            // argument. The house entry reuses the existing HouseAd instance instead of creating a
            // new one.
            var dictionaryAds = new System.Collections.Generic.Dictionary < string, Ads.AdServiceBase>();
            dictionaryAds.Add("AdMob", new Ads.MobAdService(1));
            dictionaryAds.Add("AdUnity", new Ads.UnityAdServices(2));
            dictionaryAds.Add("House", HouseAd.Instance);
            // The lambda returns the same dictionary object on every call, so every consumer
            // shares one set of providers.
            container.Register(() => dictionaryAds);
            container.Register<Ads.IAdService, Ads.AdServiceContainer>();
            // Created once here and captured by the factory below, so each resolution returns this
            // same instance.
            var adPriorityService = new global::IOToolkit.Ads.AdPriorityService();

            container.Register < global::IOToolkit.Ads.AdPriorityService>(()=> adPriorityService);

            container.Register<AnalyticsService>();
        }

        private void RegisterGameServices(SimpleIoc container)
        {
            container.Register<GameNavigationService>();
            container.Register<InputManager>();

            // The factory passes this behaviour into the coroutine service. The inspector-backed
            // entries below instead hand out objects that already exist in the scene.
            container.Register<ICoroutineService>(() => new CoroutineService(this));

            // These factories read the inspector fields when they are invoked, so a field left
            // unassigned resolves to null.
            container.Register<ILoadingService>(() => LoadingService);
            container.Register<IAudioService>(() => AudioService);
            container.Register<IShakeService>(() => CameraShake);

            container.Register<MessageBoxService>(() => MessageBoxService);

            container.Register<GameAchievementReporter>(() => AchievementReporter);
        }
    }
}
