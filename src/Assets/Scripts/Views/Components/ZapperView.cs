/*
 * Declares an enemy view whose constructor sets its EnemyType to Bat.
 */
namespace Assets.Scripts.Views.Components
{
    public class ZapperView : EnemyView
    {
        public ZapperView()
        {
            EnemyType = EnemyType.Bat;
        }
    }
}
