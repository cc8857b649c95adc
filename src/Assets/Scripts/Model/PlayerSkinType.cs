/*
 * Skin kinds; GetSkinAnimator loads a controller named after the member, so renaming a member
 * changes the resource path.
 */
namespace Assets.Scripts.Model
{
    public enum PlayerSkinType
    {
        None,
        Default,
        Ninja,
        Rabbit,
        Fox,
        Magical,
        Maiko,
        Officer,
        Panda,
        Plushie,
        Robo,
        Witch,
        Knight
    }
}
