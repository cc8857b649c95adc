/*
 * A ride that absorbs one enemy hit per level. It shows a shield child whose scale grows by 0.1
 * per level and shrinks by 0.1 per hit.
 */
using Assets.Scripts.Game.Player.Modes.Behaviours;
using Assets.Scripts.Services;
using UnityEngine;

namespace Assets.Scripts.Game.Player.Modes
{
    public class ShieldRide : ExtendedRegularRide
    {
        private ShieldView _shieldGo;

        private int _currLevel;
        private int _level;

        private const float ShieldScaleLevelRatio = 0.1f;

        public ShieldRide()
        {
            PlaysSoundOnCollision = true;
        }

        public override Model.PlayerRideType RideType
        {
            get { return Model.PlayerRideType.Shield; }
        }

        public override float DurationRemainingPercentage
        {
            get { return (float)_currLevel / _level; }
        }

        public override void Activate(int level)
        {
            base.Activate(level);

            // Looked up once, including inactive children, and then reused on later activations.
            _shieldGo = _shieldGo ?? (_shieldGo = Player.GetComponentInChildren<ShieldView>(true));

            _shieldGo.gameObject.SetActive(true);

            _level = _currLevel = level;

            _shieldGo.transform.localScale += new Vector3(level * ShieldScaleLevelRatio, level * ShieldScaleLevelRatio);
        }

        public override bool RideIsAliveAfterCollision()
        {
            Player.AudioService.PlaySfx(Sfx.BubblePop);
            _shieldGo.transform.localScale -= new Vector3(ShieldScaleLevelRatio, ShieldScaleLevelRatio);
            // The ride survives while hits remain: level 3 absorbs two hits, and the third returns
            // false so the base handler takes it.
            return --_currLevel > 0;
        }

        public override void Deactivate()
        {
            base.Deactivate();

            if (_shieldGo != null)
            {
                _shieldGo.gameObject.SetActive(false);
                // Takes back the growth left from unused levels, so the shield returns to its
                // starting scale.
                _shieldGo.transform.localScale -= new Vector3(_currLevel * ShieldScaleLevelRatio, _currLevel * ShieldScaleLevelRatio);
            }
        }
    }
}
