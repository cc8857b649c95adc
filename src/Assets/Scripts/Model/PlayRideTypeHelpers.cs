/*
 * Caches the PlayerRideType enum values once, in the static constructor, in the order
 * Enum.GetValues returns them, which is by underlying value.
 */
using System;
using System.Linq;
using Assets.IOToolkit.Resources;

namespace Assets.Scripts.Model
{
    public static class PlayRideTypeHelpers
    {
        static PlayRideTypeHelpers()
        {
            Rides = Enum.GetValues(typeof(PlayerRideType)).Cast<PlayerRideType>().ToArray();
        }

        public static PlayerRideType[] Rides { get; private set; } 
    }
}
