/*
 * Holds a volume level and an on/off flag for one audio channel.
 */
namespace Assets.Scripts.Model
{
    public class AudioVolume
    {
        public float Volume { get; set; }
        public bool IsActive { get; set; }
    }
}
