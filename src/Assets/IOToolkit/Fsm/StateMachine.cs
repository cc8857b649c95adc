/*
 * Implements a polled state machine whose states are delegates that return true when finished. A
 * Configuration builds the graph fluently: each added state becomes the Next of every open end
 * left by the previous step, and If/True/False put a guard on a state that chooses between
 * GuardNext and Next. Start jumps to the start state. Each Step then tests the current state's
 * guard first and otherwise runs the state, moving on when it returns true and recording the entry
 * time that Wait states measure from. States built from the same delegate are shared, so chains
 * can loop back or rejoin.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.IOToolkit.Fsm
{
    public class StateMachineData
    {
        /// <summary>
        /// Holds Time.time at the moment the current state was entered; GoTo sets it on every
        /// transition.
        /// </summary>
        public float StateStartTime { get; set; }
    }

    public class StateMachine
    {
        private readonly List<State> _states = new List<State>();
        private readonly StateMachineData _data = new StateMachineData();
        private State _start;
        private State _current;
        private bool _running;

        public Configuration GetConfiguration()
        {
            return new Configuration(this, false);
        }

        public void Start()
        {
            _running = true;
            GoTo(_start);
        }

        public void Stop()
        {
            _running = false;
        }

        public void Step()
        {
            // Does nothing before Start, after Stop, or once a transition has led to a null state,
            // such as the end of a chain whose Next was never linked.
            if (!_running || _current == null)
            {
                return;
            }

            var state = _current;
            // A guard that returns true skips running the state and jumps to GuardNext; otherwise
            // Run is called every step until it returns true.
            if (state.Guard != null && state.Guard())
            {
                GoTo(state.GuardNext);
            }
            else if (state.Run(_data))
            {
                GoTo(state.Next);
            }
        }

        private void GoTo(State state)
        {
            _current = state;
            _data.StateStartTime = Time.time;
        }

        private class State
        {
            public Func<StateMachineData, bool> Run;
            public State Next;
            public Func<bool> Guard;
            public State GuardNext;
        }

        public class Configuration
        {
            private readonly StateMachine _machine;
            private readonly bool _isSubStateMachine;
            /// <summary>
            /// _open holds setters that link the previous step's dangling ends to the next added
            /// state; _branchEnds collects the tails of finished True/False branches until Then()
            /// merges them; _branched is the state carrying the current guard.
            /// </summary>
            private List<Action<State>> _open = new List<Action<State>>();
            private readonly List<Action<State>> _branchEnds = new List<Action<State>>();
            private State _last;
            private State _branched;

            internal Configuration(StateMachine machine, bool isSubStateMachine)
            {
                _machine = machine;
                _isSubStateMachine = isSubStateMachine;
            }

            public Configuration RegisterSubStateMachine()
            {
                return new Configuration(_machine, true);
            }

            public Configuration StartAt(Func<StateMachineData, bool> state)
            {
                var start = Find(state);
                // A sub-configuration shares the machine's state list but leaves the machine's
                // start state unchanged.
                if (!_isSubStateMachine)
                {
                    _machine._start = start;
                }
                return Add(start);
            }

            public Configuration Then(Func<StateMachineData, bool> state)
            {
                return Add(Find(state));
            }

            /// <summary>
            /// Rejoins the branches. After If(c).True(a).False(b).Then().Then(d), both a.Next and
            /// b.Next become d.
            /// </summary>
            public Configuration Then()
            {
                _open.AddRange(_branchEnds);
                _branchEnds.Clear();
                return this;
            }

            public Configuration Wait(float seconds)
            {
                // Finishes once at least the given seconds have passed since entry; each call
                // creates a new state, so waits are never shared.
                return Add(new State { Run = data => Time.time - data.StateStartTime >= seconds });
            }

            public Configuration WaitProgress(float seconds, Action<float, object> onProgress, object state)
            {
                return Add(new State
                {
                    Run = data =>
                    {
                        // Reports progress from 0 to 1 on every step, and non-positive seconds
                        // report 1 at once; for example, seconds 2 with 0.5 elapsed gives 0.25.
                        var progress = seconds > 0 ? Mathf.Clamp01((Time.time - data.StateStartTime) / seconds) : 1;
                        onProgress(progress, state);
                        return progress >= 1;
                    }
                });
            }

            public Configuration ThenDisableColliders2D(GameObject target)
            {
                return Add(SetColliders2D(target, false));
            }

            public Configuration ThenEnableColliders2D(GameObject target)
            {
                return Add(SetColliders2D(target, true));
            }

            public Configuration If(Func<bool> condition)
            {
                // Guards the most recently added state, so a state must have been added first. The
                // open end is dropped, so later states are linked only through True and False.
                _branched = _last;
                _branched.Guard = condition;
                _open = new List<Action<State>>();
                return this;
            }

            public Configuration True(Func<StateMachineData, bool> state = null)
            {
                var branched = _branched;
                // Captures the guarded state now, because with a null state the link runs later,
                // after a further If may have replaced _branched.
                return Branch(next => branched.GuardNext = next, state);
            }

            public Configuration False(Func<StateMachineData, bool> state = null)
            {
                var branched = _branched;
                return Branch(next => branched.Next = next, state);
            }

            public Configuration Fork(Func<bool> condition)
            {
                // Inserts a pass-through state that finishes at once, so the condition is tested
                // on its own step instead of guarding a real state.
                return Add(new State { Run = data => true }).If(condition);
            }

            public Configuration OnTrue(Func<StateMachineData, bool> state)
            {
                return True(state);
            }

            public Configuration OnFalse(Func<StateMachineData, bool> state)
            {
                return False(state);
            }

            public void End()
            {
                // Drops the pending links, so the last states keep a null Next, which stops
                // stepping when they are reached.
                _open.Clear();
                _branchEnds.Clear();
            }

            public void ResetAndStop()
            {
                var machine = _machine;
                // Appends a state that stops the machine and rewinds it to the start state.
                // Returning false keeps Step from moving past it.
                Add(new State
                {
                    Run = data =>
                    {
                        machine._running = false;
                        machine.GoTo(machine._start);
                        return false;
                    }
                });
            }

            private Configuration Branch(Action<State> link, Func<StateMachineData, bool> state)
            {
                // Saves the current open ends, the tail of the previous branch, and makes this
                // branch's guard link the only open end.
                _branchEnds.AddRange(_open);
                _open = new List<Action<State>> { link };
                return state == null ? this : Then(state);
            }

            private State Find(Func<StateMachineData, bool> run)
            {
                // Matches by delegate equality, so passing the same method again returns the
                // existing state with its links.
                var state = _machine._states.Find(s => s.Run.Equals(run));
                if (state == null)
                {
                    state = new State { Run = run };
                    _machine._states.Add(state);
                }
                return state;
            }

            private Configuration Add(State state)
            {
                foreach (var link in _open)
                {
                    link(state);
                }
                _open = new List<Action<State>>();
                // A reused state that already has a Next gets no new open end, so its existing
                // link is never overwritten.
                if (state.Next == null)
                {
                    _open.Add(next => state.Next = next);
                }
                _last = state;
                return this;
            }

            private static State SetColliders2D(GameObject target, bool enabled)
            {
                return new State
                {
                    Run = data =>
                    {
                        // Toggles only the Collider2D components on the target object itself, not
                        // on its children, and finishes in one step.
                        foreach (var collider in target.GetComponents<Collider2D>())
                        {
                            collider.enabled = enabled;
                        }
                        return true;
                    }
                };
            }
        }
    }
}
