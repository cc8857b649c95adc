/*
 * Base class for observable models: Set stores the value and raises PropertyChanged for the given
 * name only when the value differs under default equality.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Assets.IOToolkit.ComponentModel
{
    public abstract class ObservableObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void Set<T>(ref T field, T value, string propertyName)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return;
            }
            field = value;
            var handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
