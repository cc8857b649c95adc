/*
 * Background banner placed at a target distance that also shows that distance as text.
 */
using Assets.Scripts.Helpers;
using TMPro;
using UnityEngine;

namespace Assets.Scripts.Game.Background
{
	public class HighscoreBannerController : PlayerAwareBgElement
	{
		public TextMeshProUGUI HighscoreValue;

		public override void Activate(PlayerBehaviour p, float targetPosition)
		{
			base.Activate(p, targetPosition);
			HighscoreValue.text = targetPosition.ToDistanceString();
		}
	}
}
