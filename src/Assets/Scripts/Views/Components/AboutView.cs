/*
 * Shows Unity's Application.version in a text field when the view starts.
 */
using Assets.IOToolkit.Views;
using TMPro;
using UnityEngine;

namespace Assets.Scripts.Views.Components
{
    public class AboutView : IoView
    {
        public TextMeshProUGUI Version;
        protected override void Start()
        {
            base.Start();
            Version.text = Application.version;
        }
    }
}
