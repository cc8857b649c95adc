/*
 * Drives the player character: it reads the profile from PlayerViewModel, builds its list of ride
 * objects and routes Update, FixedUpdate, trigger and collision events to the ride selected by
 * _currentModeIdx. The GameViewModel's CurrentRide property is the only ride switch: a binding on
 * it deactivates the old ride and activates the matching one at its unlocked level. An enemy hit
 * either drops the player back to the regular ride or, when already regular, starts death. The
 * death animation state then calls ReportDeath, and Revive restores the stored position and
 * re-enables the collider after a short delay.
 */
using System;
using Assets.IOToolkit.Behaviours;
using Assets.IOToolkit.Helpers;
using Assets.IOToolkit.Services;
using Assets.IOToolkit.Slam;
using Assets.IOToolkit.Views;
using Assets.Scripts;
using Assets.Scripts.Game;
using Assets.Scripts.Game.Player.Modes;
using Assets.Scripts.Game.Player.Modes.Consumables;
using Assets.Scripts.Helpers;
using Assets.Scripts.Model;
using Assets.Scripts.Services;
using Assets.Scripts.Slam;
using Assets.Scripts.ViewModels;
using Assets.Scripts.Views.Components;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Assets
{
    public class PlayerBehaviour : IoView<GameViewModel>
    {
        public float Speed = 6.0f;
        public float JumpForceX = 6.0f;
        public float JumpForceY = 6.0f;
        public float GravityScaleOnJump = 0.5f;
        private const string PositionAnimVar = "Position";
        public GameController GameController;
        public float YStepOnMaxY = 100;

        public SpriteRenderer BoostGo;
        public SpriteRenderer SuperBoostGo;
        /// <summary>
        /// Upper limit for the player's y; HandleHeightLimit pulls the transform back down to it
        /// each frame.
        /// </summary>
        public float MaxY;
        /// <summary>
        /// Largest height reached above the starting y; Update only ever raises it and never lowers
        /// it.
        /// </summary>
        public float TravelDistance;

        private const string IsDeadAnimTrigger = "IsDead";

        private float _initialPosition;
        private bool _isDead;

        public Animator Animator;
        public SpriteRenderer SpriteRenderer;
        public Collider2D Collider;
        public GameObject ExtendedCollider;


        private Rigidbody2D _rigidbody2D;
        
        public IAudioService AudioService;

        /// <summary>
        /// One object per ride type; _currentModeIdx picks the active one and starts at 0, the
        /// RegularRide entry.
        /// </summary>
        private IPlayerRide[] _rides;
        private int _currentModeIdx;
        public PlayerViewModel PlayerViewModel;
        /// <summary>
        /// Position saved by PlayerDied so that Revive can put the player back where it died.
        /// </summary>
        private Vector3 _playerPositionAtDeath;
        private bool _isMoving;
        public IPlayerRide CurrentRide { get { return _rides[_currentModeIdx]; } }
        /// <summary>
        /// Reports false while dead, even if the last height check found the player above MaxY.
        /// </summary>
        public bool IsMoving { get { return _isMoving && !_isDead; } private set { _isMoving = value; } }


        private IShakeService _cameraShakeService;

        private Transform _transform;
        public InputManager Input
        {
            get;
            set;
        }

        public AfterImageBehaviour AfterImageBehaviour { get; private set; }

        protected override void Start()
        {
            base.Start();

            Input = GetService<InputManager>();
            PlayerViewModel = GetService<PlayerViewModel>();
            AudioService = GetService<IAudioService>();

            _rigidbody2D = GetComponent<Rigidbody2D>();
            _initialPosition = transform.position.y;
            AfterImageBehaviour = GetComponent<AfterImageBehaviour>();
            _cameraShakeService = GetService<IShakeService>();

            if (PlayerViewModel.Player.CurrentSkin != PlayerSkinType.Default)
            {
                ApplyAnimator(PlayerViewModel.Player.CurrentSkin);
            }

            // Each BunnySpeed gyzmo level adds 0.5 to both jump forces; with level 2, JumpForceX
            // goes from 6 to 7. The level is read with a fallback of 0, which leaves the forces
            // unchanged.
            var bunnySpeedGyzmo = PlayerViewModel.Player.Gyzmos.Get(PlayerGyzmoType.BunnySpeed, 0);
            _transform = transform;

            JumpForceX += bunnySpeedGyzmo * 0.5f;
            JumpForceY += bunnySpeedGyzmo * 0.5f;

            _rides = new IPlayerRide[]
            {
                new RegularRide(),
                new GravityBoyRide(),
                new AttractCarrotRide(),
                new RocketRide(),
                new ShieldRide(),
                new SuperBoostConsumable(),
                new BoostConsumable(),
                new IceBunnyRide(),
                new DoubleJumpRide(),
                new MegaBunnyRide(),
                new GravityUpCenter(),
                new CarrowPower()
            };


            // Every ride gets the same player and body references before any ride is activated.
            foreach (var iPlayerRide in _rides)
            {
                iPlayerRide.Player = this;
                iPlayerRide.Body = _rigidbody2D;
            }

            // When CurrentRide changes, the ride still at the old index is deactivated before
            // ActivateCurrentRide looks up the new index, so these two calls must stay in this
            // order.
            Binder.Bind<GameViewModel>(DataContext, "CurrentRide", _ =>
            {
                _rides[_currentModeIdx].Deactivate();
                ActivateCurrentRide();
            }, true);

            // Sets the animator position and sprite facing from the starting x, then records the
            // starting y that TravelDistance is measured from.
            SetSpritePosition();
            _initialPosition = _transform.position.y;
        }

        private void ApplyAnimator(PlayerSkinType playerCurrentSkin)
        {
            Animator.runtimeAnimatorController = ResourceInstantiator.GetSkinAnimator(playerCurrentSkin);
            Animator.SetTrigger("Reset");
            Animator.SetBool("LeftIdle", false);
        }

        /// <summary>
        /// Finds the ride whose RideType equals DataContext.CurrentRide by linear search; if none
        /// matches, the index keeps its previous value. The level passed to Activate is 0 for the
        /// regular ride or for a ride missing from UnlockedRides, and otherwise the unlocked level.
        /// </summary>
        private void ActivateCurrentRide()
        {
            for (int i = 0; i < _rides.Length; i++)
            {
                if (_rides[i].RideType == DataContext.CurrentRide)
                {
                    _currentModeIdx = i;
                    break;
                }
            }

            var level = 0;
            if (DataContext.CurrentRide != PlayerRideType.Regular && PlayerViewModel.Player.UnlockedRides.ContainsKey(DataContext.CurrentRide))
            {
                level = PlayerViewModel.Player.UnlockedRides[DataContext.CurrentRide];
            }
            _rides[_currentModeIdx].Activate(level);

            // Only non-regular rides that report IsAnimated switch the animator to its ride state.
            if (DataContext.CurrentRide != PlayerRideType.Regular && _rides[_currentModeIdx].IsAnimated)
            {
                Animator.SetTrigger("Ride");
            }
        }

        private void Update()
        {
            // No distance tracking, height clamp or ride update happens while dead.
            if (_isDead) return;
            
            TravelDistance = Mathf.Max(TravelDistance, transform.position.y - _initialPosition);

            HandleHeightLimit();
            _rides[_currentModeIdx].Update();
        }

        private void FixedUpdate()
        {
            _rides[_currentModeIdx].FixedUpdate();
        }

        /// <summary>
        /// Clamps y to MaxY and flags IsMoving while clamping: at y 105 with MaxY 100 the transform
        /// moves down 5 to exactly 100 and IsMoving is true; at y 90 nothing moves and IsMoving is
        /// false.
        /// </summary>
        private void HandleHeightLimit()
        {
            IsMoving = _transform.position.y > MaxY;
            if (IsMoving)
            {
                _transform.position -= new Vector3(0, _transform.position.y - MaxY);
            }
        }

        void OnTriggerEnter2D(Collider2D other)
        {
            // The active ride sees every trigger first; its return value, allowBreak, decides
            // whether the ride survives an enemy hit.
            bool allowBreak = false;
            bool isNotRegular = _rides[_currentModeIdx].RideType != PlayerRideType.Regular;
            allowBreak = _rides[_currentModeIdx].OnTriggerCollision(other.gameObject);

            if (other.gameObject.tag == "Enemies" && _isDead == false)
            {
                var enemyView = other.gameObject.GetComponent<EnemyView>();
                var enemyType = PlayHit(enemyView, allowBreak, _rides[_currentModeIdx].PlaysSoundOnCollision);
                Shake(isNotRegular, allowBreak);

                var died = false;
                // If the ride does not survive the hit, setting CurrentRide to Regular switches
                // rides through the binding in Start, and the cast below expects CurrentRide to be
                // the RegularRide by then. A hit on the regular ride is fatal. A ride that
                // survives keeps going, and nothing more is done here.
                if (_rides[_currentModeIdx].RideType != PlayerRideType.Regular && allowBreak == false)
                {
                    var current = _rides[_currentModeIdx];
                    DataContext.CurrentRide = PlayerRideType.Regular;
                    if (current.JumpOnDeactivated)
                    {
                        var jumpType = (CurrentRide as RegularRide).TriggerFullJump();
                        // A jump type of 1 flips the sprite horizontally.
                        SpriteRenderer.flipX = jumpType == 1;
                    }
                }
                else if (_rides[_currentModeIdx].RideType == PlayerRideType.Regular)
                {
                    PlayerDied();
                    died = true;
                }

                Log.Instance.EnemyHit(enemyType, died);
            }

            // The carrot type decides the effect: a rainbow carrot also spawns a shockwave and
            // deactivates level sections, while rotten and other carrots only play their sound. In
            // every case the carrot object is destroyed after DataContext records it.
            if (other.gameObject.tag == "Carrots")
            {
                var cv = other.gameObject.GetComponent<CarrotView>();

                DataContext.CarrotCaught(cv);

                if (cv.CarrotType == CarrotType.Rainbow)
                {
                    ResourceInstantiator.SpawnShockwave(other.gameObject.transform.position, other.gameObject.transform.parent.gameObject);
                    GameController.LevelManager.DeactivateSections();
                    AudioService.PlaySfx(Sfx.RadioactiveBite);
                }
                else if(cv.CarrotType == CarrotType.Rotten)
                {
                    AudioService.PlaySfx(Sfx.RottenBite);
                }
                else
                {
                    AudioService.PlaySfx(Sfx.Carrot);
                }
                Destroy(other.gameObject);
            }

            // Ride pickups are handed to DataContext, and the pickup object is destroyed after a
            // shockwave spawns at its position.
            if (other.gameObject.tag == "Rides")
            {
                DataContext.RideCaught(other.gameObject);
                ResourceInstantiator.SpawnShockwave(other.gameObject.transform.position, other.gameObject.transform.parent.gameObject);
                Destroy(other.gameObject);
            }
        }

        /// <summary>
        /// Picks the camera shake from the outcome. With no ride and no survival, the Huge shake
        /// plays regardless of AllowShake. Otherwise shaking needs AllowShake: losing a ride gives
        /// Medium, and any other case, including a ride that survives, gives Small.
        /// </summary>
        private void Shake(bool hadRide, bool keepRide)
        {
            if (hadRide == false && keepRide == false)
            {
                _cameraShakeService.StartShake(CamShakePresets.Huge, 0.5f);
            }
            else if (PlayerViewModel.Player.AllowShake)
            {
                if (hadRide && keepRide == false)
                {
                    _cameraShakeService.StartShake(CamShakePresets.Medium, 0.4f);
                }
                else
                {
                    _cameraShakeService.StartShake(CamShakePresets.Small, 0.1f);
                }
            }
        }

        /// <summary>
        /// A null enemy view counts as a Regular enemy. The enemy type is returned even when the
        /// sound is skipped, so the hit log still gets it; Bat and Laser use the electric damage
        /// sound.
        /// </summary>
        private EnemyType PlayHit(EnemyView ev, bool onRide = false, bool muteSound = true)
        {
            var enemyType = EnemyType.Regular;
            if (ev == null)
            {
                enemyType = EnemyType.Regular;
            }
            else
            {
                enemyType = ev.EnemyType;
            }

            if (muteSound)
            {
                return enemyType;
            }

            if (enemyType == EnemyType.Bat || enemyType == EnemyType.Laser)
            {
                AudioService.PlaySfx(Sfx.ElectricDamage, onRide);
            }
            else
            {
                AudioService.PlaySfx(Sfx.Damage, onRide);
            }

            return enemyType;
        }

        /// <summary>
        /// Freezes the body by zeroing gravity and velocity, stops the after-image trail and hands
        /// control to GameController; the death animation then leads to ReportDeath.
        /// </summary>
        private void PlayerDied()
        {
            _isDead = true;
            _playerPositionAtDeath = _transform.position;
            Animator.SetTrigger(IsDeadAnimTrigger);
            _rigidbody2D.gravityScale = 0;
            _rigidbody2D.velocity = Vector2.zero;
            AfterImageBehaviour.IsTrailEnabled = false;

            AfterImageBehaviour.Deactivate();

            GameController.ReadyToRestart();
        }

        /// <summary>
        /// The sprite is flipped when the player is right of x 0, and the animator gets x as its
        /// Position parameter.
        /// </summary>
        public void SetSpritePosition()
        {
            Animator.SetFloat(PositionAnimVar, _transform.position.x);
            SpriteRenderer.flipX = _transform.position.x > 0f;
        }

        /// <summary>
        /// Called when the death animation state exits; it tells GameController and hides the
        /// player object until Revive.
        /// </summary>
        public void ReportDeath()
        {
            GameController.PlayerDied();
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Restarts the current ride, returns the player to the death position and shows the object
        /// again. After 0.1 seconds it forces a full jump, which expects the current ride to be the
        /// RegularRide, and re-enables the collider that the death animation state turned off.
        /// </summary>
        public void Revive()
        {
            AudioService.PlaySfx(Sfx.Revive, false);
            _isDead = false;

            ActivateCurrentRide();

            gameObject.transform.position = _playerPositionAtDeath;
            gameObject.SetActive(true);
            Animator.SetTrigger("Revive");
            GetService<ICoroutineService>().CallAfter(0.1f, () =>
            {
                (CurrentRide as RegularRide).TriggerFullJump();

                _isDead = false;
                Collider.enabled = true;
            });
            AfterImageBehaviour.IsTrailEnabled = true;
            Animator.SetBool("LeftIdle", true);
        }

        void OnCollisionEnter2D(Collision2D coll)
        {
            var goCollidedWith = coll.gameObject;

            // Once distance exceeds 4, touching the bottom panel simulates a 0.1 second tap so the
            // player jumps. Before that, it only resets the animator, or puts it in the ride state
            // when the current ride is animated.
            if (goCollidedWith.tag == "Panels" && goCollidedWith.gameObject.name == "Bottom")
            {
                if (DataContext.Distance > 4)
                {
                    Input.SimulateTap(0.1f);
                    Log.Instance.TouchedBottom();
                }
                else if(CurrentRide.IsAnimated)
                {
                    Animator.SetTrigger("Ride");
                }
                else
                {
                    Animator.SetTrigger("Reset");
                }
            }

            // Every collision is also passed to the active ride.
            if (_rides[_currentModeIdx].OnCollision(coll.gameObject))
            {
                return;
            }
        }

        /// <summary>
        /// Reads the LeftIdle animator flag, which ApplyAnimator clears and Revive sets.
        /// </summary>
        public bool ExittedIdle()
        {
            return Animator.GetBool("LeftIdle");
        }
    }
}
