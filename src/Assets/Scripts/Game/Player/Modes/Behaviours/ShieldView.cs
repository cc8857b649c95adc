using Assets.IOToolkit.Views;

namespace Assets.Scripts.Game.Player.Modes.Behaviours
{
    // ReSharper disable once UnusedMember.Global
    public class ShieldView : IoView {}
}
