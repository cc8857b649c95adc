/*
 * Parallax layer for one level part. Its height defaults to 2.1 times the camera's orthographic
 * size, and it can switch off the disableable items it holds.
 */
using Assets.IOToolkit.Game.Background.Parallax;
using Assets.IOToolkit.Views;
using Assets.Scripts.Model;
using UnityEngine;

namespace Assets.Scripts.Views.Components
{
    public class LevelPartView : VerticalParallaxPhyBackgroundLayer
    {
        public LevelPart Part;
        public GameObject ToDisableObjectsOverride;

        public float LayerSize = -1;

        public override float Size
        {
            get
            {
                // -1 marks the size as unset. The first read caches orthographicSize * 2.1, so a
                // size of 5 gives 10.5, and later reads return that value.
                return LayerSize != -1 ? LayerSize : LayerSize = Camera.main.orthographicSize * 2.1f;
            }
        }

        public bool WasDisabled { get; set; }

        public void DisablePart()
        {
            WasDisabled = true;
            DisableableItemView[] items;
            // Without an override, every DisableableItemView in the children is deactivated,
            // inactive ones included. With an override, only components on that one object are
            // deactivated, not on its children.
            if (ToDisableObjectsOverride == null)
            {
                items = GetComponentsInChildren<DisableableItemView>(true);
            }
            else
            {
                items = ToDisableObjectsOverride.GetComponents<DisableableItemView>();
            }

            for (var i = 0; i < items.Length; i++)
            {
                items[i].Deactivate();
            }
        }
    }
}
