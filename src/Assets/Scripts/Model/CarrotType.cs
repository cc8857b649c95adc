namespace Assets.Scripts.Model
{
    // The number of a carrot type is the count of carrots it is worth.
    public enum CarrotType
    {
        /// <summary>
        /// Zero, so this is also the value of an unset CarrotType.
        /// </summary>
        Rotten = 0,
        Regular = 1,
        Gold = 5,
        Mission = 10,
        Rainbow = 25
    }
}
