/*
 * Laser that switches on and off through a state machine, with a row of tell objects toggling one
 * by one as each wait progresses. Start adds .2 seconds of off time per LaserJammer level. It then
 * configures the order Init, wait DelayTime, on, wait ActiveTime, off, wait InactiveTime, on. Each
 * wait carries a TellData with its duration and the laser state, which set the big tellers'
 * animation speed and direction. Deactivate stops the machine and hides the tells and big tellers.
 */
using Assets.IOToolkit.Fsm;
using Assets.IOToolkit.Helpers;
using Assets.Scripts.Controllers;
using Assets.Scripts.Model;
using UnityEngine;

namespace Assets.Scripts.Views.Components
{
    public class SectionLaserView : EnemyView
    {
        /// <summary>
        /// Passed boxed as the state object of each wait and unboxed in
        /// ToogleTellsAsTimesProgresses.
        /// </summary>
        private struct TellData
        {
            public float Time;
            public bool IsActive;
        }

        public float ActiveTime = 1f;
        public float InactiveTime = 1f;
        public float DelayTime;
        public GameObject[] Tells;
        public GameObject[] BigTellers;
        private Animator[] TellAnimators;

        private Animator _animator;
        private Collider2D _collider;
        /// <summary>
        /// int.MaxValue means no sweep is running, so the first progress call of a wait starts a
        /// new sweep at index 0.
        /// </summary>
        private int _currTellIdx = int.MaxValue;

        public SectionLaserView()
        {
            EnemyType = EnemyType.Laser;
        }
        
        protected override void Start()
        {
            // An already deactivated laser skips all setup and never starts its state machine.
            if (Deactivated)
            {
                return;
            }

            var jammerMultiplier = .2f;
            
            base.Start();
            _animator = GetComponent<Animator>();
            _collider = GetComponent<Collider2D>();

            var jammer = GetService<PlayerController>().Player.Gyzmos.Get(PlayerGyzmoType.LaserJammer, 0);

            TellAnimators = new Animator[BigTellers.Length];
            for (int i = 0; i < BigTellers.Length; i++)
            {
                TellAnimators[i] = BigTellers[i].GetComponent<Animator>();
            }

            DeactivateTellers();

            // With jammer level 3 and InactiveTime 1, the off period becomes 1.6 seconds.
            InactiveTime += jammerMultiplier * jammer;

            StateMachine
                .GetConfiguration()
                .StartAt(Init)
                .WaitProgress(DelayTime, ToogleTellsAsTimesProgresses, new TellData { IsActive = false, Time = DelayTime })
                .Then(ActivateLaser)
                .WaitProgress(ActiveTime, ToogleTellsAsTimesProgresses, new TellData { IsActive = true, Time = ActiveTime })
                .Then(DeactivateLaser)
                .WaitProgress(InactiveTime, ToogleTellsAsTimesProgresses, new TellData { IsActive = false, Time = InactiveTime })
                .Then(ActivateLaser);
            StateMachine.Start();
        }

        private void ToogleTellsAsTimesProgresses(float progress, object state)
        {
            // tellStep is each tell's share of the wait. With 4 tells it is .25, and tell k
            // toggles when progress reaches k * .25.
            var tellStep = 1.0 / Tells.Length;
            while (true)
            {
                // After the last tell, a new sweep begins only once progress drops back below the
                // first step, which is the start of a new wait. Until then each call returns
                // without changes.
                if (_currTellIdx >= Tells.Length)
                {
                    if (progress < tellStep)
                    {
                        _currTellIdx = 0;
                        var tellData = (TellData) state;
                        // A zero-length wait returns before touching the tells and leaves the
                        // index at 0, so the next call carries on the sweep.
                        if (tellData.Time == 0)
                        {
                            return;
                        }

                        // Animation speed is inversely proportional to the wait: 0.583 / 1 * 10 =
                        // 5.83 for a one-second wait. IsBackwards follows whether the laser is on.
                        var animSpeed = 0.583f / tellData.Time;
                        for (var i = 0; i < TellAnimators.Length; i++)
                        {
                            TellAnimators[i].speed = animSpeed * 10;
                            TellAnimators[i].SetBool("IsBackwards", tellData.IsActive);
                        }
                    }
                    else
                    {
                        return;
                    }
                }

                // The loop can toggle several tells in one call when progress jumps past more than
                // one step.
                var tellProgress = tellStep * _currTellIdx;
                if (progress >= tellProgress)
                {
                    // Tells are toggled, not set. Starting from all off, one sweep turns them on
                    // and the next turns them off.
                    Tells[_currTellIdx].SetActive(!Tells[_currTellIdx].activeSelf);
                    _currTellIdx++;
                }
                else
                {
                    break;
                }
            }
        }

        private void Update()
        {
            StateMachine.Step();
        }

        /// <summary>
        /// Both switches return true so the state machine proceeds. Init uses this one to start in
        /// the off state.
        /// </summary>
        private bool DeactivateLaser(StateMachineData data)
        {
            _animator.SetBool(AnimatorInactiveBoolParamName, true);
            _collider.enabled = false;

            return true;
        }

        private bool ActivateLaser(StateMachineData data)
        {
            _animator.SetBool(AnimatorInactiveBoolParamName, false);
            _collider.enabled = true;

            return true;
        }

        public bool Init(StateMachineData data)
        {
            DeactivateLaser(data);

            return true;
        }

        public override void Deactivate()
        {
            base.Deactivate();
            // The machine is stopped before the tells are hidden, so no later step can toggle them
            // back.
            StateMachine.Stop();
            DeactivateTellers();
            for (var i = 0; i < BigTellers.Length; i++)
            {
                BigTellers[i].SetActive(false);
            }
        }
        private void DeactivateTellers()
        {
            for (int i = 0; i < Tells.Length; i++)
            {
                Tells[i].SetActive(false);
            }
        }
    }
}
