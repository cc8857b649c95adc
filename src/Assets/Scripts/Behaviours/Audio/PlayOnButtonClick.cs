/*
 * Plays the inspector-chosen sound effect through the injected audio service every time the Button
 * on this GameObject is clicked; the listener is attached once in Start.
 */
using Assets.IOToolkit.Views;
using Assets.Scripts.Services;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Behaviours.Audio
{
    [RequireComponent(typeof (Button))]
    internal class PlayOnButtonClick : IoView<IAudioService>
    {
        public Sfx ToPlaySfx;

        protected override void Start()
        {
            base.Start();
            GetComponent<Button>()
                .onClick.AddListener(() => { DataContext.PlaySfx(ToPlaySfx, false); });
        }
    }
}
