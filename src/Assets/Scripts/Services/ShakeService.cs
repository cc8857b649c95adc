/*
 * Shakes the main camera by offsetting its local position at random every frame until the end
 * time, then puts it back. StartShake captures the camera and its rest position only when no shake
 * is running, so overlapping shakes keep the same rest point and just update the strength and end
 * time.
 */
using Assets.IOToolkit.Views;
using UnityEngine;

namespace Assets.Scripts.Services
{
    public class ShakeService : IoView, IShakeService
    {
        /// <summary>
        /// Indexed by CamShakePresets: Small 0.05, Medium 0.15, Huge 0.3 units of local offset.
        /// </summary>
        private static readonly float[] Amplitudes = { 0.05f, 0.15f, 0.3f };

        private Transform _camera;
        private Vector3 _rest;
        private float _amplitude;
        private float _endTime;

        public void StartShake(CamShakePresets preset, float duration)
        {
            if (_camera == null)
            {
                _camera = Camera.main.transform;
                _rest = _camera.localPosition;
            }

            _amplitude = Amplitudes[(int)preset];
            _endTime = Time.unscaledTime + duration;
        }

        private void Update()
        {
            if (_camera == null)
            {
                return;
            }

            if (Time.unscaledTime < _endTime)
            {
                _camera.localPosition = _rest + new Vector3(Random.Range(-_amplitude, _amplitude), Random.Range(-_amplitude, _amplitude));
                return;
            }

            _camera.localPosition = _rest;
            _camera = null;
        }
    }
}
