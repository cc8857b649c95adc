/*
 * Three possible origins of a reward: none, a mission or a daily mission.
 */
namespace Assets.Scripts.Controllers
{
    public enum RewardSource
    {
        None,
        Mission,
        DailyMission
    }
}
