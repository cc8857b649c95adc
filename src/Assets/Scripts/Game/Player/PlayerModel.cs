/*
 * Declares an empty class with no members or behaviour.
 */
namespace Assets.Scripts.Game.Player
{
    public class PlayerModel
    {

    }
}
