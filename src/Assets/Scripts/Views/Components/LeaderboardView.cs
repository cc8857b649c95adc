/*
 * Button handlers that each open the game services leaderboard UI for one fixed key: Distance,
 * TotalDistance, TotalCarrots or Runs.
 */
using Assets.IOToolkit.Views;
using Assets.Scripts.Services;

namespace Assets.Scripts.Views.Components
{
    public class LeaderboardView : IoView<IGameServices>
    {
        public void OpenDistance()
        {
            DataContext.ShowLeaderboardUi("Distance");
        }

        public void OpenTotalDistance()
        {
            DataContext.ShowLeaderboardUi("TotalDistance");
        }
        public void OpenTotalCarrots()
        {
            DataContext.ShowLeaderboardUi("TotalCarrots");
        }
        public void OpenRuns()
        {
            DataContext.ShowLeaderboardUi("Runs");
        }
    }
}
