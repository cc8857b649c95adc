/*
 * Formats a float distance with one decimal and an M suffix, so 12.34f becomes "12.3M".
 */
using Assets.IOToolkit.Resources;
using Assets.Scripts.Game;

namespace Assets.Scripts.Helpers
{
    public static class DistanceHelpers
    {
        public static string ToDistanceString(this float f)
        {
            return f.ToString("F1")+"M";
        }
    }
}
