/*
 * Service container keyed by type. A registration stores a factory, and the first GetInstance for
 * that type runs it and caches the result, so later calls return the same object. Class
 * registrations are built by reflection, resolving each constructor parameter through the same
 * container, so every dependency must be registered under its parameter type.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Assets.IOToolkit.Ioc
{
    public class SimpleIoc
    {
        /// <summary>
        /// Registered type to the factory that makes it; registering a type again replaces its
        /// factory.
        /// </summary>
        private readonly Dictionary<Type, Func<object>> _factories = new Dictionary<Type, Func<object>>();
        /// <summary>
        /// Objects already made, one per type; an entry here wins over the factory.
        /// </summary>
        private readonly Dictionary<Type, object> _instances = new Dictionary<Type, object>();

        public static SimpleIoc Default { get; } = new SimpleIoc();

        public void Register<T>()
        {
            Register<T, T>();
        }

        public void Register<TInterface, TClass>() where TClass : TInterface
        {
            Add(typeof(TInterface), () => Build(typeof(TClass)));
        }

        public void Register<T>(Func<T> factory)
        {
            Add(typeof(T), () => factory());
        }

        public T GetInstance<T>()
        {
            return (T)Resolve(typeof(T));
        }

        private void Add(Type type, Func<object> factory)
        {
            _factories[type] = factory;
            // The cached object is dropped so the next resolve runs the new factory.
            _instances.Remove(type);
        }

        private object Resolve(Type type)
        {
            object instance;
            if (!_instances.TryGetValue(type, out instance))
            {
                Func<object> factory;
                if (!_factories.TryGetValue(type, out factory))
                {
                    throw new InvalidOperationException("Type not registered: " + type);
                }
                // Cached before returning so the factory runs once per registration; if it throws,
                // nothing is cached.
                instance = _instances[type] = factory();
            }
            return instance;
        }

        private object Build(Type type)
        {
            // Single throws unless the class has exactly one public constructor.
            var constructor = type.GetConstructors().Single();
            return constructor.Invoke(constructor.GetParameters().Select(p => Resolve(p.ParameterType)).ToArray());
        }
    }
}
