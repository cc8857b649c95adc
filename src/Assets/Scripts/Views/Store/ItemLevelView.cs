/*
 * Shows an item's upgrade level as a row of child images. The first ones are fully opaque for
 * levels reached, faint ones stand for levels still to buy, and any spare images are hidden. The
 * image list is gathered lazily, because SetLevel can be called before Start.
 */
using Assets.IOToolkit.Helpers;
using Assets.IOToolkit.Views;
using UnityEngine.UI;

namespace Assets.Scripts.Views.Store
{
    public class ItemLevelView : IoView
    {
        public float UnlockedOpacity = 1;
        public float LockedOpacity = 0.2f;

        private Image[] _availableLevels;

        protected override void Start()
        {
            base.Start();

            EnsureLevels();
        }

        /// <summary>
        /// Children are collected once and the order of the array is taken as the level order, so
        /// the first image stands for level 1.
        /// </summary>
        private void EnsureLevels()
        {
            if (_availableLevels != null)
            {
                return;
            }

            _availableLevels = gameObject.GetComponentsInChildren<Image>();
        }

        public void SetLevel(int level, int maxLevel)
        {
            EnsureLevels();

            // With a one-level item, maxLevel becomes 0, so the last loop hides every image; for
            // level 1 of 1, image 0 is made visible and then hidden again.
            if (maxLevel == 1)
            {
                maxLevel = 0;
            }

            // Level 0 hides the whole row and leaves the images as they were.
            gameObject.SetActive(level != 0);
            if (level == 0)
            {
                return;
            }

            // Worked case: level 2, maxLevel 4 and 5 images give images 0–1 at full opacity, 2–3
            // at LockedOpacity and image 4 hidden.
            for (var i = 0; i < level; i++)
            {
                SetOpacity(i, UnlockedOpacity);
            }

            for (var i = level; i < maxLevel; i++)
            {
                SetOpacity(i, LockedOpacity);
            }

            for (var i = maxLevel; i < _availableLevels.Length; i++)
            {
                _availableLevels[i].gameObject.SetActive(false);
            }
        }

        private void SetOpacity(int i, float alpha)
        {
            // Indices beyond the available images are ignored, so a level above the image count
            // cannot go out of range.
            if (_availableLevels.Length <= i)
            {
                return;
            }

            _availableLevels[i].gameObject.SetActive(true);
            _availableLevels[i].color = _availableLevels[i].color.WithAlpha(alpha);
        }
    }
}
