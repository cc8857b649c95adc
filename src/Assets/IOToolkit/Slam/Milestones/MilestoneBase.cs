/*
 * Base for milestones: subclasses call Configure or ConfigureForProgress to react to property
 * changes of other objects and set Goal, Progress and IsCompleted from them. Each setter passes
 * its property's name to Set. The bindings are kept so ClearBindings or Cleanup can unsubscribe
 * them all, and Cleanup also resets the milestone to not completed with the whole goal left.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Assets.IOToolkit.ComponentModel;
using Assets.IOToolkit.Views.Bindings.Helpers;

namespace Assets.IOToolkit.Slam.Milestones
{
    public abstract class MilestoneBase : ObservableObject, IMilestone
    {
        /// <summary>
        /// One binding per Configure call, each subscribed to its source from the moment it is
        /// made.
        /// </summary>
        private readonly List<PropertyBinding> _bindings = new List<PropertyBinding>();
        private float _goal;
        private float _progress;
        private bool _isCompleted;
        private bool _hasProgress;

        protected MilestoneBase()
        {
            // Every instance of one subclass starts with the same Id unless the subclass sets
            // another.
            Id = GetType().Name;
        }

        public string Id { get; protected set; }

        public float Goal
        {
            get { return _goal; }
            protected set { Set(ref _goal, value, "Goal"); }
        }

        // What is left to reach the goal.
        public float Progress
        {
            get { return _progress; }
            protected set { Set(ref _progress, value, "Progress"); }
        }

        public bool IsCompleted
        {
            get { return _isCompleted; }
            // Public so controllers can set it; listeners compare the event name with
            // "IsCompleted", so the literal must match the property name.
            set { Set(ref _isCompleted, value, "IsCompleted"); }
        }

        public bool HasProgress
        {
            get { return _hasProgress; }
            private set { Set(ref _hasProgress, value, "HasProgress"); }
        }

        protected void ConfigureForProgress(INotifyPropertyChanged source, Func<PropertyChangedEventArgs, INotifyPropertyChanged, float> onChange, string property = null)
        {
            HasProgress = true;
            // The callback's result becomes the new Progress, which is what is left; e.g. a goal
            // of 1000 with 300 done would return 700.
            Configure(source, (args, instance) => Progress = onChange(args, instance), property);
        }

        protected void Configure(INotifyPropertyChanged source, Action<PropertyChangedEventArgs, INotifyPropertyChanged> onChange, string property = null)
        {
            // A null property name makes the binding fire on every property change of the source.
            _bindings.Add(new PropertyBinding(source, property, args => onChange(args, source)));
        }

        protected void ClearBindings()
        {
            foreach (var binding in _bindings)
            {
                binding.Dispose();
            }
            // Cleared after disposing so a second call does not unsubscribe the same bindings
            // again.
            _bindings.Clear();
        }

        public virtual void Cleanup()
        {
            ClearBindings();
            IsCompleted = false;
            // Since Progress is what is left, setting it to Goal means nothing is achieved.
            Progress = Goal;
        }
    }
}
