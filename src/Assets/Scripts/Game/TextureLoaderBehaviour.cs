/*
 * Loads three prefab resources ahead of use, one per frame, in a coroutine started from Start.
 */
using System.Collections;
using Assets.IOToolkit.Views;
using UnityEngine;

namespace Assets.Scripts.Game
{
    public class TextureLoaderBehaviour : IoView
    {
        private static readonly string[] Prefabs =
        {
            ResourceInstantiator.BackgroundLayerPath,
            ResourceInstantiator.BackgroundWallPath,
            ResourceInstantiator.ThrowableCarrotPath
        };

        protected override void Start()
        {
            base.Start();
            StartCoroutine(Preload());
        }

        private IEnumerator Preload()
        {
            foreach (var path in Prefabs)
            {
                Resources.Load<GameObject>(path);
                // Yielding null spreads the loads over successive frames instead of doing all
                // three in one frame.
                yield return null;
            }

            // This removes only this component, not its GameObject.
            Destroy(this);
        }
    }
}
