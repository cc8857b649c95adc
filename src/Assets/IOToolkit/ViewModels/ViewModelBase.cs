/*
 * Empty base that gives view models ObservableObject's change notification.
 */
using Assets.IOToolkit.ComponentModel;

namespace Assets.IOToolkit.ViewModels
{
    public abstract class ViewModelBase : ObservableObject
    {
    }
}
