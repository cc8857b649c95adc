/*
 * Sends its object along a random arc: each physics step it moves sideways by Direction units per
 * second and vertically by GetFunc of the time since Start, scaled by Speed.
 */
using Assets.IOToolkit.Views;
using UnityEngine;

namespace Assets.Scripts.Game.Player.Modes.Behaviours
{
    public class RocketThrowingEffect : IoView
    {
        public float Height;
        public float Width;
        public float Speed = 0.04f;
        public int Direction = 1;

        private Transform _transform;
        private Vector3 _initalPos;
        private float _startTime;

        protected override void Start()
        {
            base.Start();

            _transform = transform;
            _initalPos = transform.position;
            _startTime = Time.time;
            Height = Random.Range(5, 10);
            Width = Random.Range(Height / 2f, Height);
        }

        private void FixedUpdate()
        {
            var x = (Time.time - _startTime);
            _transform.localPosition += new Vector3(Direction * Time.deltaTime, GetFunc(x) * Speed);
        }

        private float GetFunc(float x)
        {
            // Height·x − (Width·x)², so the vertical step points up until x = Height / Width² and
            // down after that; with Height 8 and Width 4 it turns at 0.5 seconds.
            return Height * x - Width * x * ((Width * x));
        }
    }
}
