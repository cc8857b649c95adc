using System;
using System.ComponentModel;

namespace Assets.IOToolkit.Views.Bindings.Helpers
{
    // Calls back on each change of one property of a source (of any property when the name is null) until disposed.
    public class PropertyBinding : IDisposable
    {
        private readonly INotifyPropertyChanged _source;
        private readonly string _propertyName;
        private readonly Action<PropertyChangedEventArgs> _onChange;

        public PropertyBinding(INotifyPropertyChanged source, string propertyName, Action<PropertyChangedEventArgs> onChange)
        {
            _source = source;
            _propertyName = propertyName;
            _onChange = onChange;
            _source.PropertyChanged += Source_PropertyChanged;
        }

        public void Dispose()
        {
            _source.PropertyChanged -= Source_PropertyChanged;
        }

        private void Source_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_propertyName == null || e.PropertyName == _propertyName)
            {
                _onChange(e);
            }
        }
    }
}
