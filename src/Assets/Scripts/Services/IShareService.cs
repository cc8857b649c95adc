/*
 * Shares a screenshot with a distance label, or plain text about the game.
 */
using UnityEngine;

namespace Assets.Scripts.Services
{
    public interface IShareService
    {
        void ShareScreenshot(Texture2D screenshot, string distance);
        void ShareGame(string text);
    }
}
