/*
 * Distinguishes two kinds of milestone: Game and Global.
 */
namespace Assets.Scripts.Slam
{
    public enum GameMilestoneType
    {
        Game,
        Global
    }
}
