/*
 * Fills one achievement tile. The title is always shown; the description and own image are shown
 * only once the achievement is completed.
 */
using Assets.IOToolkit.Views;
using Assets.Scripts.Helpers;
using Assets.Scripts.Slam;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using IMilestone = Assets.IOToolkit.Slam.Milestones.IMilestone;

namespace Assets.Scripts.Views.Components
{
    public class AchievementView : IoView
    {
        public Image Image;
        public TextMeshProUGUI Title;
        public TextMeshProUGUI Description;
        public void Init(IGameMilestone ach)
        {
            string id = MissionHelpers.GetUniqueId(ach);
            Title.text = ResourceHelpers.GetName(id);
            Description.text = ach.IsCompleted ? ResourceHelpers.GetDescription(id) : string.Empty;
            // Unfinished achievements pass null for their image and keep the image's current
            // colour; completed ones get their own image and a white tint.
            Image.sprite = ResourceInstantiator.GetAchievementImage(ach.IsCompleted ? id : null);
            if (ach.IsCompleted)
                Image.color = Color.white;
        }
    }
}
