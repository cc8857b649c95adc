/*
 * Handles the carrotige action in a popup: it resets player, mission, metric and store state
 * through each controller's ClearForCarrotige, clears the store selection, and closes the popup.
 */
using Assets.IOToolkit.Views;
using Assets.Scripts.Controllers;
using Assets.Scripts.ViewModels;

namespace Assets.Scripts.Views
{
    public class CarrotigeView : IoView
    {
        public PopupView PopupView;
        public void EnterCarrotige()
        {
            PlayerController player = GetService<PlayerController>();
            MetricController metric = GetService<MetricController>();
            MissionController mission = GetService<MissionController>();
            StoreController store = GetService<StoreController>();

            player.ClearForCarrotige();
            mission.ClearForCarrotige();
            metric.ClearForCarrotige();
            store.ClearForCarrotige();

            // Clears the store selection so it no longer points at an item from before the reset.
            GetService<StoreViewModel>().SelectedItem = null;

            PopupView.Close();
        }
    }
}
