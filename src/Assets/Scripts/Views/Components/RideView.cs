/*
 * Disableable item that, on Deactivate, hides itself only when the current ride isn't Regular.
 * During a Regular ride it stays visible.
 */
using Assets.Scripts.ViewModels;
using UnityEngine;

namespace Assets.Scripts.Views.Components
{
    public class RideView : DisableableItemView
    {
        protected override void Start()
        {
            base.Start();
        }

        public override void Deactivate()
        {
            var gameViewModel = GetService<GameViewModel>();
            if (gameViewModel.CurrentRide != Model.PlayerRideType.Regular)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
