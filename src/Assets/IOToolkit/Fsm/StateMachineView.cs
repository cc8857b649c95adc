/*
 * Advances the view's StateMachine by one Step every frame.
 */
using Assets.IOToolkit.Views;

namespace Assets.IOToolkit.Fsm
{
    public class StateMachineView : IoView
    {
        private void Update()
        {
            StateMachine.Step();
        }
    }
}
