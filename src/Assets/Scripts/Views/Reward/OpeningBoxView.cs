/*
 * Plays a tap-driven box-opening sequence on an Image. Each new tap advances one frame through the
 * first SpritesToUse atlas sprites, and the tap past the last of them plays a different sound. The
 * remaining atlas sprites then play by themselves, one every TimeForEachUnusedSprite seconds.
 * After the last one, the view model's BoxOpen is set, which hides this object on the next frame.
 * Reset rewinds to the first frame.
 */
using System.Linq;
using Assets.IOToolkit.Views;
using Assets.Scripts.Services;
using Assets.Scripts.ViewModels;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Views.Reward
{
    public class OpeningBoxView : IoView<RewardViewModel>
    {
        public string SpriteAtlas = string.Empty;
        public Image Image;
        /// <summary>
        /// -1 uses every atlas sprite for tapping, which leaves no timed frames.
        /// </summary>
        public int SpritesToUse = -1;
        public float TimeForEachUnusedSprite = 0.5f;

        private InputManager _input;
        private int _currSprite;
        private bool _wasTapping;
        private Sprite[] _sprites;
        private Sprite[] _allSprites;
        private float _timeToChangeSprite;
        private IAudioService _audio;

        protected override void Start()
        {
            base.Start();
            _audio=GetService<IAudioService>();
            _input = GetService<InputManager>();
            _allSprites = _sprites = ResourceInstantiator.GetSprites(SpriteAtlas);
            if (SpritesToUse != -1)
            {
                // With 10 atlas sprites and SpritesToUse 6, frames 0-5 are tapped through and
                // frames 6-9 play on the timer.
                _sprites = _sprites.Take(SpritesToUse).ToArray();
            }
        }

        void Update()
        {
            if (DataContext.BoxOpen)
            {
                gameObject.SetActive(false);
                return;
            }

            // Timed phase: _currSprite carries on from the tapped count into _allSprites;
            // _timeToChangeSprite starts at 0, so the first timed frame shows at once.
            if (_currSprite >= _sprites.Length)
            {
                if (Time.time >= _timeToChangeSprite && _currSprite < _allSprites.Length)
                {
                    Image.sprite = _allSprites[_currSprite++];
                    _timeToChangeSprite = Time.time + TimeForEachUnusedSprite;
                }
                // Reached after the last timed frame, or right away when every sprite was tapped
                // and _sprites equals _allSprites.
                if (_currSprite == _allSprites.Length)
                {
                    DataContext.BoxOpen = true;
                }
                return;
            }


            if (_input.IsUserTappingRaw)
            {
                // _wasTapping makes a held touch count only once; it resets when the touch ends.
                if (_wasTapping)
                {
                    return;
                }
                _wasTapping = true;
                _currSprite++;
                if (_currSprite >= _sprites.Length)
                {
                    _audio.PlaySfx(Sfx.RadioactiveBite);
                }
                else
                {
                    _audio.PlaySfx(Sfx.Bite);
                    Image.sprite = _sprites[_currSprite];
                }
            }
            else
            {
                _wasTapping = false;
            }
        }

        public void Reset()
        {
            Image.sprite = _sprites[0];
            _currSprite = 0;
            // Taking the current touch state keeps a touch that is already held from counting as a
            // tap.
            _wasTapping = _input.IsUserTappingRaw;
        }
    }
}
