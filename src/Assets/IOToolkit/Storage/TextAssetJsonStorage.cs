/*
 * Loads JSON data shipped in a Resources folder, one T per text asset; the extension concatenates
 * assets that each hold an array.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

namespace Assets.IOToolkit.Storage
{
    // Reads every JSON text asset of a Resources folder.
    public class TextAssetJsonStorage<T>
    {
        private readonly string _folder;

        public TextAssetJsonStorage(string folder)
        {
            _folder = folder;
        }

        public IEnumerable<T> LoadAll()
        {
            // ToList loads and parses every asset now, so iterating the result again does not
            // reload them.
            return UnityEngine.Resources.LoadAll<TextAsset>(_folder).Select(asset => JsonConvert.DeserializeObject<T>(asset.text)).ToList();
        }
    }

    public static class TextAssetJsonStorageExtensions
    {
        public static IEnumerable<TItem> LoadAllFlatten<TItem>(this TextAssetJsonStorage<TItem[]> storage)
        {
            // Example: assets holding 2 and 3 items yield one sequence of 5.
            return storage.LoadAll().SelectMany(items => items);
        }
    }
}
