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
            var consumableViewModel = GetService<GameViewModel>();
            if (consumableViewModel.CurrentRide != 0)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
