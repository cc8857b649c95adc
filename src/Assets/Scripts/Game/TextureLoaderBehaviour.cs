using System;
using System.Collections;
using System.Linq;
using Assets.IOToolkit.Views;
using Assets.Scripts.Game.Background;
using Assets.Scripts.Storage;
using Assets.Scripts.ViewModels;
using UnityEngine;

namespace Assets.Scripts.Game
{
    public class TextureLoaderBehaviour : IoView
    {
        protected override void Start()
        {
            base.Start();
            StartCoroutine(Preload());
        }

        private IEnumerator Preload()
        {
            var level = GetService<LevelViewModel>().CurrentLevel;
            foreach (var part in GetService<LevelPartStorage>().LoadAll().SelectMany(p => p).Where(p => p.Level == level))
            {
                Resources.Load<GameObject>(part.Path);
            }

            yield return null;
            foreach (BackgroundType type in Enum.GetValues(typeof(BackgroundType)))
            {
                ResourceInstantiator.GetBackgroundLayerSprite(type, "0");
            }

            yield return null;
            Destroy(this);
        }
    }
}
