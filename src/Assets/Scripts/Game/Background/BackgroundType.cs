namespace Assets.Scripts.Game.Background
{
    public enum BackgroundType
    {
        Forest,
        Mountain,
        Sky,
        Space
    }
}
