/*
 * Marks the player as having rated the game and opens the app's store page.
 */
using Assets.IOToolkit.Ioc;
using Assets.Scripts.Controllers;
using UnityEngine;

namespace Assets.Scripts.Services
{
    public class RateService
    {
        public static void LaunchRate()
        {
            SimpleIoc.Default.GetInstance<PlayerController>().Player.Rated = true;
            Application.OpenURL("market://details?id=com.example.game");
        }
    }
}
