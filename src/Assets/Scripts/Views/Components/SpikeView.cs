/*
 * Declares a spike enemy view that adds nothing to EnemyView.
 */
namespace Assets.Scripts.Views.Components
{
    public class SpikeView : EnemyView
    {
    }
}
