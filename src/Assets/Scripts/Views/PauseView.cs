/*
 * Runs the pause overlay: opening it pauses audio loops and animates it in. Each button first
 * animates the overlay out, then either returns to the main menu with menu music or resumes the
 * loops and the game.
 */
using Assets.IOToolkit.Views;
using Assets.Scripts.Behaviours.Animation;
using Assets.Scripts.Services;
using Assets.Scripts.ViewModels;

namespace Assets.Scripts.Views
{
    public class PauseView : IoView<GameViewModel>
    {
        public YRotationAnimationBehaviour Animator;
        private IAudioService _audio;

        protected override void Start()
        {
            base.Start();
            _audio = GetService<IAudioService>();
            _audio.PauseLoops();
            Animator.AnimateIn();
        }

        public void GoToMainMenu()
        {
            Animator.AnimateOut(() =>
            {
                _audio.PlayMenuMusic();
                GetService<MainViewModel>().LoadMainMenu(true);
            });
        }

        public void ResumeGame()
        {
            // Loops and play resume only after the out animation completes, so the overlay is gone
            // first.
            Animator.AnimateOut(() =>
            {
                _audio.ResumeLoops();
                DataContext.ResumeGame();
            });
        }
    }
}
