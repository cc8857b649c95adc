/*
 * Enemy kinds, sent as the Enemy parameter of the EnemyHit analytics event.
 */
namespace Assets.Scripts.Views.Components
{
    public enum EnemyType
    {
        Regular,
        Bat,
        Laser,
        Skunk,
        SkunkProjectile
    }
}
