/*
 * Shows the end-of-run screen. On Start it stops the slide loop, switches to menu music, and fills
 * in the distance, carrot and multiplier text; it then shows either the stored best distance or a
 * new-highscore label. The screen starts hidden, and Show animates it in and then asks the mission
 * reveal controller to complete. The Retry and Shop buttons stay disabled until the missions view
 * model reports its rewards fulfilled. Sharing renders the main camera into a texture and passes
 * it, with the distance text, to the share service.
 */
using System.Collections;
using Assets.IOToolkit.Resources;
using Assets.IOToolkit.Views;
using Assets.Scripts.Views.ViewControllers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Behaviours.Animation;
using Assets.Scripts.Controllers;
using Assets.Scripts.Helpers;
using Assets.Scripts.Model;
using Assets.Scripts.Services;
using Assets.Scripts.ViewModels;
using Assets.Scripts.Ui;
using DG.Tweening;

namespace Assets.Scripts.Views
{
    public class GameOverView : IoView<MainViewModel>
    {
        public TextMeshProUGUI Distance;
        public TextMeshProUGUI BestDistance;
        public TextMeshProUGUI Carrots;
        public TextMeshProUGUI CarrotMultiplier;
        public MissionRevealViewController MissionRevealViewController;
        public GameObject ShopBuyIcon;
        private IAudioService _audio;
        public Button RetryButton, ShopButton;

        protected override void Start()
        {
            base.Start();
            var gameViewModel = GetService<GameViewModel>();
            var playerViewModel = GetService<PlayerViewModel>();
            var storeViewModel = GetService<StoreViewModel>();
            _audio = GetService<IAudioService>();

            _audio.StopLoop(Sfx.SlideLoop);
            _audio.PlayMenuMusic();

            Distance.text = gameViewModel.Distance.ToDistanceString();
            Carrots.text = gameViewModel.Carrots.ToString();
            CarrotMultiplier.text = "x" + gameViewModel.CarrotMultiplier;

            // Only a stored best strictly above this run shows the old value, so a tie counts as a
            // new highscore.
            if (playerViewModel.Player.MaxDistance > gameViewModel.Distance)
            {
                BestDistance.text = $"{ResourceManager.GetString("Highscore").ToUpper()}: <b>{playerViewModel.Player.MaxDistance.ToDistanceString()}</b>";
            }
            else
            {
                BestDistance.text = ResourceManager.GetString("NewHighscore").ToUpper();
            }

            // Hidden at once with duration 0 so that Show can animate it in.
            gameObject.AnimateOut(0);
            // The binding keeps Retry and Shop in step with whether mission rewards have been
            // fulfilled.
            Binder.Bind(GetService<MissionsViewModel>(), "MissionRewardsFullfilled", vm =>
            {
                bool allowButton = vm.MissionRewardsFullfilled;
                RetryButton.interactable = ShopButton.interactable = allowButton;
            }, true);

            // The buy icon appears only when the store view model reports products that can be
            // bought.
            ShopBuyIcon.SetActive(storeViewModel.CanBuyProducts(StoreItemType.None));
        }

        public void Show()
        {
            gameObject.AnimateIn().OnComplete(() =>
            {

                MissionRevealViewController.TriggerCompleteIfPossible();
            });
        }
        public void MainMenuClick()
        {
            _audio.PlaySfx(Sfx.Click);
            DataContext.LoadMainMenu(false);
        }

        public void RetryClick()
        {
            _audio.FadeMusic();
            _audio.PlaySfx(Sfx.Start);
            DataContext.LoadGame();
        }
        public void ShareClick()
        {
            StartCoroutine(TakeScreenShot());
        }
        private IEnumerator TakeScreenShot()
        {
            // The parent canvas's plane distance drops to 0 while capturing and is restored
            // afterwards, and the HUD stays in screenshot mode for the same span.
            Canvas canvas = gameObject.transform.parent.gameObject.GetComponent<Canvas>();
            float oldDistance = canvas.planeDistance;
            canvas.planeDistance = 0;
            if (HudView.Instance)
            {
                HudView.Instance.SetForScreenShot(true);
            }
            // Waiting for the end of the frame lets the canvas and HUD changes take effect before
            // rendering.
            yield return new WaitForEndOfFrame();
            int resWidth = Screen.width;
            int resHeight = Screen.height;
            // The main camera renders once into a screen-sized render texture with a 24-bit depth
            // buffer, which is then read into an RGB texture while it is the active render
            // texture.
            RenderTexture rt = new RenderTexture(Screen.width, Screen.height, 24);
            Camera camera = Camera.main;
            camera.targetTexture = rt;
            Texture2D screenShot = new Texture2D(resWidth, resHeight, TextureFormat.RGB24, false);

            camera.Render();
            RenderTexture.active = rt;
            screenShot.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0);
            // The camera target and the active render texture are cleared before the render
            // texture is destroyed, so rendering returns to the screen.
            camera.targetTexture = null;
            RenderTexture.active = null;
            Destroy(rt);
            canvas.planeDistance = oldDistance;
            if (HudView.Instance)
            {
                HudView.Instance.SetForScreenShot(false);
            }
            GetService<IShareService>().ShareScreenshot(screenShot, Distance.text);
        }
    }
}
