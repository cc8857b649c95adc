/*
 * Starts a camera shake at a preset strength for a duration in seconds.
 */
namespace Assets.Scripts.Services
{
    public interface IShakeService
    {
        void StartShake(CamShakePresets preset, float duration);
    }
}
