/*
 * Describes one level section: its level number, path, the ride types it supports and whether it
 * has a ride.
 */
namespace Assets.Scripts.Model
{
    public class LevelPart
    {
        public int Level { get; set; }
        public string Path { get; set; }

        public PlayerRideType[] SupportedRides { get; set; }
        public bool HasRide { get; set; }
    }
}
