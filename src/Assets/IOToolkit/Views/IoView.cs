/*
 * Base MonoBehaviour for views: services come from SimpleIoc.Default, and the Binder and
 * StateMachine are made on first use. Views that set UsesLocalizedResources get OnLanguageChanged
 * when ResourceManager switches language. OnDestroy unsubscribes and disposes the binder, so view
 * models that outlive the view stop calling into it.
 */
using Assets.IOToolkit.Fsm;
using Assets.IOToolkit.Ioc;
using Assets.IOToolkit.Resources;
using UnityEngine;

namespace Assets.IOToolkit.Views
{
    public class IoView : MonoBehaviour
    {
        private Binder _binder;
        private StateMachine _stateMachine;

        /// <summary>
        /// Read in Awake, so a subclass must set it before base.Awake runs.
        /// </summary>
        protected bool UsesLocalizedResources { get; set; }

        protected Binder Binder
        {
            get { return _binder ?? (_binder = new Binder()); }
        }

        protected StateMachine StateMachine
        {
            get { return _stateMachine ?? (_stateMachine = new StateMachine()); }
        }

        protected T GetService<T>()
        {
            return SimpleIoc.Default.GetInstance<T>();
        }

        protected virtual void Awake()
        {
            if (UsesLocalizedResources)
            {
                ResourceManager.Instance.LanguageChanged += OnLanguageChanged;
            }
        }

        protected virtual void Start()
        {
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void OnDestroy()
        {
            // Removing a handler that was never added is harmless, so this runs whether or not
            // Awake subscribed.
            ResourceManager.Instance.LanguageChanged -= OnLanguageChanged;
            if (_binder != null)
            {
                _binder.Dispose();
            }
        }

        protected virtual void OnLanguageChanged()
        {
        }
    }

    public class IoView<T> : IoView
    {
        public T DataContext { get; private set; }

        protected override void Awake()
        {
            // Resolved before base.Awake, so DataContext is set for the rest of Awake; T must be
            // registered, and views sharing T get the same cached instance.
            DataContext = GetService<T>();
            base.Awake();
        }
    }
}
