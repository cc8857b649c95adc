/*
 * Tags a carrot object with its CarrotType, set in the editor.
 */
using Assets.IOToolkit.Views;
using Assets.Scripts.Model;

namespace Assets.Scripts.Views.Components
{
    public class CarrotView : IoView
    {
        public CarrotType CarrotType;
    }
}
