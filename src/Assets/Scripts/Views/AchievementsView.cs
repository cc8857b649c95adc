using Assets.IOToolkit.Views;
using Assets.Scripts.Controllers;
using Assets.Scripts.Slam;
using Assets.Scripts.Views.Components;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Views
{
    public class AchievementsView : IoView<AchievementsController>
    {
        public GameObject Prefab;
        public GridLayoutGroup Parent;
        protected override void Start()
        {
            base.Start();
            var achievements = DataContext.GetAchievements();
            foreach (var ach in achievements)
            {
                Instantiate(Prefab, Parent.transform).GetComponent<AchievementView>().Init(ach);
            }
            RectTransform rect = Parent.GetComponent<RectTransform>();
            //resize the layout group to fit the rows
            int rows = (achievements.Count + Parent.constraintCount - 1) / Parent.constraintCount;
            // Rows are found by ceiling division: 7 achievements with constraintCount 3 give
            // (7+2)/3 = 3 rows. The height then adds one spacing per row.
            rect.sizeDelta = new Vector2(rect.sizeDelta.x, Parent.cellSize.y * rows + rows * Parent.spacing.y);

            Prefab.SetActive(false);//do it here instead of prefab, to be able to design inside editor
        }
    }
}
