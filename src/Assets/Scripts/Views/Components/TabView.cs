/*
 * Switches between content panels when their tab buttons are clicked, keeping one panel active;
 * Tabs and Content are paired by index.
 */
using Assets.IOToolkit.Views;
using UnityEngine.UI;

namespace Assets.Scripts.Views.Components
{
    public class TabView : IoView
    {
        public Button[] Tabs;
        public UnityEngine.GameObject[] Content;
        private int _currIdx;

        protected override void Start()
        {
            base.Start();
            for (int i = 0; i < Tabs.Length; i++)
            {
                var idx = i;
                // Copying i into idx gives each listener its own index instead of the shared loop
                // variable.
                Tabs[i].onClick.AddListener(() => SetTabActive(idx));
                Content[i].SetActive(false);
            }

            // Tab 0 shows first; _currIdx starts at 0, so this call hides and then reshows that
            // panel.
            SetTabActive(0);
        }

        private void SetTabActive(int index)
        {
            Content[_currIdx].SetActive(false);
            _currIdx = index;
            Content[_currIdx].SetActive(true);
        }
    }
}
