/*
 * Holds one ILog for global access through the settable Instance property.
 */
namespace Assets.Scripts.Slam
{
    public static class Log
    {
        public static ILog Instance { get; set; }
    }
}
