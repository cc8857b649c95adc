/*
 * Opens the native share sheet with a fixed game link and either a localized distance message with
 * an optional screenshot or caller-supplied text. Share results are ignored.
 */
using Assets.IOToolkit.Resources;
using UnityEngine;
using VoxelBusters.NativePlugins;

namespace Assets.Scripts.Services
{
    public class VoxelShareService : IShareService
    {
        public void ShareScreenshot(Texture2D screenshot, string distance)
        {
            var share = new ShareSheet
            {
                Text = string.Format(ResourceManager.GetString("ShareDistanceText"), distance.ToLower()),
                URL = "http://game.example"
            };
            // The Unity object test also skips screenshots that have been destroyed.
            if (screenshot)
            {
                share.AttachImage(screenshot);
            }
            NPBinding.Sharing.ShowView(share, result => { });
        }

        public void ShareGame(string text)
        {
            var share = new ShareSheet
            {
                Text = text,
                URL = "http://game.example"
            };

            NPBinding.Sharing.ShowView(share, result => { });
        }
    }
}
