/*
 * Each frame scales the image uniformly between Min and Max, using a ping-pong over time.
 */
using Assets.IOToolkit.Views;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Behaviours.Animation
{
    public class ScaleAnimationBehaviour : IoView
    {
        public Image Image;
        public float Mult = 2;
        public float Max = 2;
        public float Min = 1;

        protected override void Start()
        {
            base.Start();
            // Falls back to the Image on the same object when none was assigned.
            Image = Image != null ? Image : GetComponent<Image>();
        }

        private void Update()
        {
            // PingPong covers 0 to Max - Min and Min is then added, so the defaults give scales
            // from 1 to 2.
            var val = Mathf.PingPong(Time.time * Mult, Max - Min);
            val += Min;
            Image.transform.localScale = new Vector3(val, val, val);
        }
    }
}
