namespace Assets.Scripts.Model
{
    // The number of a box value is the count of cards in the box.
    public enum RewardValue
    {
        /// <summary>
        /// Names form mission sprite paths, e.g. Gold loads "Sprites/Missions/Gold".
        /// </summary>
        None = 0,
        Random = 1,
        Bronze = 3,
        Silver = 5,
        Gold = 7
    }
}
