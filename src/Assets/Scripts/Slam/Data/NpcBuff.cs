/*
 * Lists three kinds of NPC buff.
 */
namespace Assets.Scripts.Slam.Data
{
    public enum NpcBuff
    {
        CarePackage,
        RottenCarrot,
        RainbowCarrot
    }
}
