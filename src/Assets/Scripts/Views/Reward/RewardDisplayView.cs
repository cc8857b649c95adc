/*
 * Shows one reward as a card and flips it over when the player claims it. Start fills in the
 * amount and the product picture for the assigned reward and hides the revealed face. A button
 * click unlocks the reward through the view model straight away. A coroutine then turns the card
 * edge-on, shows the revealed face, and turns it back.
 */
using Assets.IOToolkit.Views;
using Assets.Scripts.Behaviours.Animation;
using Assets.Scripts.Controllers;
using Assets.Scripts.Model;
using Assets.Scripts.Services;
using Assets.Scripts.ViewModels;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Views.Reward
{
    public class RewardDisplayView : IoView<RewardViewModel>
    {
        public Button Button;
        public TextMeshProUGUI Value;
        public Model.Reward Reward;
        public GameObject Up;
        public Image ProductImage;
        public bool IsSale = false;

        private IAudioService _audio;

        protected override void Start()
        {
            base.Start();
            _audio = GetService<IAudioService>();

            // The label is optional; for a sale the value is shown as a discount, so a Value of 25
            // reads "-25 %".
            if(Value != null)
            {
                if(IsSale)
                    Value.text = "-" + Reward.Value + " %";
                else
                    Value.text = Reward.Value.ToString();

            }

            // The revealed face stays hidden until Claim turns it on halfway through the flip.
            Up.SetActive(false);

            if (ProductImage != null)
            {
                // The picture comes from the store product whose key matches the reward id, so a
                // picture is only set up for rewards that have a store product.
                var gameCosmeticItem = GetService<StoreController>().Products[Reward.Id];
                ProductImage.sprite = ResourceInstantiator.GetStoreSprite(
                    gameCosmeticItem.Type.ToString(),
                    gameCosmeticItem.Data);
            }
        }

        public void ButtonClicked()
        {
            // The button is disabled in the same call, so a second tap cannot start another flip
            // or unlock the reward twice.
            StartCoroutine(Claim());
            Button.interactable = false;

            // The unlock happens now and does not wait for the flip animation to end.
            DataContext.UnlockReward(Reward);
        }

        /// <summary>
        /// Swapping faces between rotating out and rotating back in puts the change at the moment
        /// the card is edge-on, which hides it.
        /// </summary>
        public IEnumerator Claim()
        {
            _audio.PlaySfx(Sfx.CardFlip);
            yield return YRotationAnimationBehaviour.AnimateOut(gameObject).WaitForCompletion();
            Up.SetActive(true);
            yield return YRotationAnimationBehaviour.AnimateIn(gameObject).WaitForCompletion();
        }
    }
}
