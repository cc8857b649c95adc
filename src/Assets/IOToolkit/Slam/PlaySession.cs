/*
 * Start and end times of one game, as kept by PlayerPlayManager.
 */
using System;

namespace Assets.IOToolkit.Slam
{
    public class PlaySession
    {
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
    }
}
