/*
 * Resolves a stored locale string to one of three supported languages, falling back to the
 * device's system language, and applies it to the shared ResourceManager. Load passes the player's
 * saved locale through SetLanguage, which also writes it back to the player.
 */
using System.Linq;
using Assets.IOToolkit.Resources;
using Assets.IOToolkit.Resources.Data;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
	public class LanguageController
	{
		public Language[] SupportedLanguages = { Languages.English, Languages.Portuguese, Languages.Spanish};
		private readonly PlayerController _playerController;

        public LanguageController(PlayerController playerController)
        {
            _playerController = playerController;
        }

        public void Load()
        {
            var lang = _playerController.Player.Language;

            SetLanguage(lang);
        }

        public void SetLanguage(string lang)
        {
            // Exact match on Locale, so a null or unrecognised string yields null and falls
            // through to the system-language choice.
            var language = SupportedLanguages.FirstOrDefault(l => l.Locale == lang);
            if (language == null)
            {
                switch (Application.systemLanguage)
                {
                    case SystemLanguage.Portuguese:
                        language = Languages.Portuguese;
                        break;

                    case SystemLanguage.Spanish:
                        language = Languages.Spanish;
                        break;

                    default:
                        language = Languages.English;
                        break;
                }
            }

            ResourceManager.Instance.SetCurrentLanguage(language);
            // Stores the argument as given, not the resolved language's Locale, so an unmatched
            // value stays stored and the fallback is chosen again on the next Load.
            _playerController.Player.Language = lang;
        }

        
    }
}
