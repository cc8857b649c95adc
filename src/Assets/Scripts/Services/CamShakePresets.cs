/*
 * Shake strengths; ShakeService indexes its amplitude table by each member's ordinal.
 */
namespace Assets.Scripts.Services
{
    public enum CamShakePresets
    {
        Small,
        Medium,
        Huge
    }
}
