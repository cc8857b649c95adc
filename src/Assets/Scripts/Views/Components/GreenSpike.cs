/*
 * A SpikeView subtype that adds no members of its own.
 */
namespace Assets.Scripts.Views.Components
{
    public class GreenSpike : SpikeView
    {
    }
}
