/*
 * Switches between the main menu, the game and the game-end screen by activating and deactivating
 * GameObjects. It exposes itself through the static Instance, which is set in Start.
 */
using Assets.Scripts.Game;
using UnityEngine;

namespace Assets.Scripts
{
    public class NavigationController : MonoBehaviour 
    {

        public GameObject MainMenu;
        public GameController Game;

        public GameObject GameEnd;

        public static NavigationController Instance { get; private set; }

        void Start()
        {
            // Instance stays null until Start runs, and a later instance's Start replaces it.
            Instance = this;
        }

        public void StartGame()
        {
            MainMenu.SetActive(false);
            Game.gameObject.SetActive(true);
        }

        public void ShowGameEnd()
        {
            GameEnd.SetActive(true);
        }

        public void GoToMainMenu()
        {
            MainMenu.SetActive(true);
            // GameEnd is called on the game controller before its object is deactivated.
            Game.GameEnd();
            Game.gameObject.SetActive(false);
        }
    }
}
