/*
 * Hides its game object on the first frame the bound game view model reports a distance above
 * zero.
 */
using Assets.IOToolkit.Views;
using Assets.Scripts.ViewModels;
using UnityEngine;

namespace Assets.Scripts.Views.Components
{
    public class StartConsumableControllerView : IoView<GameViewModel>
    {
        void Update()
        {
            if (DataContext.Distance > 0)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
