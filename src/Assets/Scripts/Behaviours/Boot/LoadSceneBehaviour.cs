/*
 * Starts loading the scene named in the inspector asynchronously once Start runs; an empty or
 * unset name leaves the current scene in place.
 */
using Assets.IOToolkit.Views;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.Scripts.Behaviours.Boot
{
    public class LoadSceneBehaviour : IoView
    {
        public string Scene;

        protected override void Start()
        {
            base.Start();

            if (string.IsNullOrEmpty(Scene)) return;

            SceneManager.LoadSceneAsync(Scene);
        }
    }
}
