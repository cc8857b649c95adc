/*
 * Tracks the count of openings in a row and the time of the last login.
 */
using System;

namespace Assets.Scripts.Model
{
    public class PlayerDailyRewardInfo
    {
        public int OpeningsInARow { get; set; }
        public DateTime LastLogin { get; set; }
    }
}
