/*
 * Shows a modal message with an OK and a Cancel choice and passes the choice to a callback. Show
 * fades the backdrop in to its original colour and rotates the content in. Ok and Cancel both
 * animate it out, deactivate the object when the animation completes, and invoke the callback at
 * once with true or false.
 */
using System;
using Assets.IOToolkit.Helpers;
using Assets.IOToolkit.Views;
using Assets.Scripts.Behaviours.Animation;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Services
{
    public class MessageBoxService : IoView
    {
        public TextMeshProUGUI Text;
        private Action<bool> _result;
        public Image Image;
        public GameObject Content;
        private Color _orig;

        protected override void Start()
        {
            base.Start();
            // Keeps the backdrop's designed colour so that each Show can fade in from transparent
            // back to it.
            _orig = Image.color;
            // Hides the box instantly on start; no callback is set yet, so nothing is invoked.
            SetResult(false, 0);
        }
        public void Show(string message, Action<bool> result)
        {
            Text.text = message;
            _result = result;
            gameObject.SetActive(true);
            Image.color = Image.color.WithAlpha(0);
            Image.DOColor(_orig, 0.2f);
            YRotationAnimationBehaviour.AnimateIn(Content, 0.2f);
        }

        public void Ok()
        {
            SetResult(true);
        }

        public void Cancel()
        {
            SetResult(false);
        }
        private void SetResult(bool accepted, float animTime = .2f)
        {
            Image.DOColor(Image.color.WithAlpha(0), animTime);
            YRotationAnimationBehaviour.AnimateOut(Content, animTime).OnComplete(() =>
            {
                gameObject.SetActive(false);
            });
            // The callback runs right away and stays stored, so a later Ok or Cancel will invoke
            // it again.
            if (_result == null) return;
            _result(accepted);
        }
    }
}
