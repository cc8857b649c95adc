/*
 * Holds the localized strings of the current language. SetCurrentLanguage replaces the whole table
 * from a JSON text asset and then raises LanguageChanged, which views subscribe to so they can
 * refresh their texts. GetString always reads from whichever table is current.
 */
using System;
using System.Collections.Generic;
using Assets.IOToolkit.Resources.Data;
using Newtonsoft.Json;
using UnityEngine;

namespace Assets.IOToolkit.Resources
{
    public class ResourceManager
    {
        public static ResourceManager Instance { get; } = new ResourceManager();

        public event Action LanguageChanged;

        /// <summary>
        /// Starts empty, so before any language is set every lookup returns its key.
        /// </summary>
        public StringResources StringResources { get; private set; } = new StringResources(new Dictionary<string, string>());

        public static string GetString(string key)
        {
            return Instance.StringResources.GetString(key);
        }

        // Loads Resources/Strings/<locale> (a JSON object key -> string), then tells the listeners.
        public void SetCurrentLanguage(Language language)
        {
            var asset = UnityEngine.Resources.Load<TextAsset>("Strings/" + language.Locale);
            StringResources = new StringResources(JsonConvert.DeserializeObject<Dictionary<string, string>>(asset.text));
            // Copied to a local so a handler removed between the null check and the call cannot
            // leave it null.
            var handler = LanguageChanged;
            if (handler != null) handler();
        }
    }

    public class StringResources
    {
        private readonly Dictionary<string, string> _strings;

        public StringResources(Dictionary<string, string> strings)
        {
            _strings = strings;
        }

        public string GetString(string key)
        {
            string value;
            // A missing key returns the key itself, e.g. an untranslated
            // "Notification_DailyReward" shows as that text.
            return _strings.TryGetValue(key, out value) ? value : key;
        }

        public IEnumerable<KeyValuePair<string, string>> GetAllValues()
        {
            // Returns the stored dictionary itself, as a sequence of pairs.
            return _strings;
        }
    }
}
