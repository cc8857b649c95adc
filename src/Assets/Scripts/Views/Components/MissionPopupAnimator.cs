/*
 * Slides a panel with a tween between local y 0 (open) and -EndHeight (closed). When
 * DisableOnGameStart is set, it closes itself and refuses to open once the game distance is
 * nonzero.
 */
using Assets.IOToolkit.Views;
using Assets.Scripts.Services;
using Assets.Scripts.ViewModels;
using DG.Tweening;
using UnityEngine;

namespace Assets.Scripts.Views.Components
{
    public class MissionPopupAnimator : IoView<InputManager>
    {
        public bool Open;
        public float EndHeight;
        public float Duration = 1f;
        public bool DisableOnGameStart;

        private Tweener _currTween;

        private GameViewModel _gameVm;

        protected override void Start()
        {
            base.Start();
            if (DisableOnGameStart)
            {
                // _gameVm is only fetched when the flag is set, and the other methods read it only
                // behind that flag.
                _gameVm = GetService<GameViewModel>();
            }
        }

        public void OpenClosePanel()
        {
            if (DisableOnGameStart && _gameVm.Distance != 0f)
            {
                return;
            }
            OpenCloseInternal();
        }

        private void OpenCloseInternal()
        {
            // Suspends input for one frame through the InputManager data context before the panel
            // moves.
            StartCoroutine(DataContext.DisableInputForOneFrame());

            // Killing the running tween makes the new one start from the current position instead
            // of competing with the old one.
            if (_currTween != null)
            {
                _currTween.Kill();
            }

            var endHeight = 0f;

            if (!Open)
            {
                endHeight = -EndHeight;
            }

            // Open becomes true exactly when the target is nonzero, which is the toggle. With
            // EndHeight 0, Open always ends up false.
            Open = endHeight != 0;

            _currTween = transform.DOLocalMoveY(endHeight, Duration);
        }

        private void Update()
        {
            if (!DisableOnGameStart || !Open)
            {
                return;
            }

            if (_gameVm.Distance != 0f && Open)
            {
                OpenCloseInternal();
            }
        }
    }
}
