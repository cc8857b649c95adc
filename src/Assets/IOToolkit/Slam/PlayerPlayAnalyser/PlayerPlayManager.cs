using System;

namespace Assets.IOToolkit.Slam.PlayerPlayAnalyser
{
    // Kept with the player's save: how many games were played and for how long.
    public class PlayerPlayManager
    {
        public int Games { get; set; }
        public TimeSpan TotalPlayTime { get; set; }
        public PlaySession LastGame { get; set; }

        public void ReportGame(DateTime start, DateTime end)
        {
            Games++;
            TotalPlayTime += end - start;
            LastGame = new PlaySession { Start = start, End = end };
        }
    }
}
