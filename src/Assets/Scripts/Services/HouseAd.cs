/*
 * Holds the store links for one house ad and, on start, resolves the single Link that a click
 * opens. The Android link is preferred, then the UWP link, then the iOS link.
 */
using Assets.IOToolkit.Views;

namespace Assets.Scripts.Services
{
    public class HouseAd : IoView
    {
        public string Name;
        public string DroidLink;
        public string IosLink;
        public string UwpLink;
        public string Link { get; set; }

        protected override void Start()
        {
            base.Start();
            // If DroidLink is empty, the checks below fall back to UwpLink and then IosLink; if
            // all three are empty, Link stays empty.
            Link = DroidLink;
            if (string.IsNullOrEmpty(Link))
            {
                if (!string.IsNullOrEmpty(DroidLink))
                {
                    Link = DroidLink;
                }
                else if (!string.IsNullOrEmpty(UwpLink))
                {
                    Link = UwpLink;
                }
                else if (!string.IsNullOrEmpty(IosLink))
                {
                    Link = IosLink;
                }

            }
        }
    }
}
