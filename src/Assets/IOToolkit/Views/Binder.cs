/*
 * Binder groups PropertyBindings so a view can drop all of them with one Dispose. The Bind
 * extensions create a binding that calls back with the source object and can also call it once
 * right away.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Assets.IOToolkit.Views.Bindings.Helpers;

namespace Assets.IOToolkit.Views
{
    public class Binder : IDisposable
    {
        private readonly List<PropertyBinding> _bindings = new List<PropertyBinding>();

        public void Bind<T>(T source, string propertyName, Action<T> action, bool callNow) where T : INotifyPropertyChanged
        {
            // Registered before the optional first call, with the extension's own first call
            // turned off so the action runs at most once here.
            _bindings.Add(source.Bind(propertyName, action, false));
            if (callNow)
            {
                action(source);
            }
        }

        public void Dispose()
        {
            foreach (var binding in _bindings)
            {
                binding.Dispose();
            }
            // Cleared so the binder can be reused and a second Dispose does nothing.
            _bindings.Clear();
        }
    }

    public static class BindExtensions
    {
        public static PropertyBinding Bind<T>(this T source, string propertyName, Action<T> action, bool callNow) where T : INotifyPropertyChanged
        {
            // The event args are dropped and the callback always receives the source; the source
            // keeps the callback until the returned binding is disposed.
            var binding = new PropertyBinding(source, propertyName, _ => action(source));
            if (callNow)
            {
                action(source);
            }
            return binding;
        }

        public static PropertyBinding Bind<T>(this T source, Action<T> action, bool callNow) where T : INotifyPropertyChanged
        {
            // A null name binds to every property change.
            return source.Bind(null, action, callNow);
        }
    }
}
