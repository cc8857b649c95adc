// Stand-in for UnityEngine.Application, Debug, Screen, Resources, TextAsset, LayerMask and small enums (the engine is not rebuilt here).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;

namespace UnityEngine
{
    public enum LogType
    {
        Error,
        Assert,
        Log,
        Exception
    }

    public enum SystemLanguage
    {
        English,
        Portuguese,
        Spanish,
        Unknown
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public enum TextAnchor
    {
        UpperLeft,
        UpperCenter,
        UpperRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        LowerLeft,
        LowerCenter,
        LowerRight
    }

    public enum TextureFormat
    {
        RGB24 = 3,
        RGBA32 = 4
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceivedThreaded;

        /// <summary>
        /// A writable folder under the system temp path, whereas Unity's persistentDataPath is
        /// read-only and chosen by the platform.
        /// </summary>
        public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "SuperBunnyLaserSpikes");

        public static string absoluteURL { get; set; } = "";

        public static string version
        {
            // Taken from the entry assembly, and null when it has none, instead of the version set
            // in Unity's player settings.
            get { return Assembly.GetEntryAssembly()?.GetName().Version?.ToString(); }
        }

        public static int targetFrameRate { get; set; } = -1;

        public static SystemLanguage systemLanguage
        {
            get
            {
                switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
                {
                    case "en": return SystemLanguage.English;
                    case "pt": return SystemLanguage.Portuguese;
                    case "es": return SystemLanguage.Spanish;
                    default: return SystemLanguage.Unknown;
                }
            }
        }

        public static NetworkReachability internetReachability
        {
            get { return NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
        }

        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL: " + url);
        }

        internal static void Report(string message, string stackTrace, LogType type)
        {
            logMessageReceivedThreaded?.Invoke(message, stackTrace, type);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Application.Report(message?.ToString() ?? "Null", "", LogType.Log);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Log(string.Format(format, args));
        }

        public static void LogError(object message)
        {
            Application.Report(message?.ToString() ?? "Null", Environment.StackTrace, LogType.Error);
        }

        public static void LogException(Exception exception)
        {
            Application.Report(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "", LogType.Exception);
        }
    }

    public static class Screen
    {
        public static int width
        {
            // Always 720 by 1280 here, unlike Unity's Screen, which reports the device resolution.
            get { return 720; }
        }

        public static int height
        {
            get { return 1280; }
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, GameObject> _prefabs = new Dictionary<string, GameObject>();
        private static int _building;

        public static string Root { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Func<string, GameObject> PrefabBuilder { get; set; }

        internal static bool BuildingPrefab
        {
            get { return _building > 0; }
        }

        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(TextAsset))
            {
                var file = new[] { ".json", ".txt" }.Select(e => Path.Combine(Root, path + e)).FirstOrDefault(File.Exists);
                return file == null ? null : (T)(Object)Read(file);
            }
            if (typeof(T) == typeof(GameObject) && PrefabBuilder != null)
            {
                if (!_prefabs.TryGetValue(path, out var prefab))
                {
                    prefab = WithoutLoop(() => PrefabBuilder(path));
                    if (prefab != null)
                    {
                        _prefabs[path] = prefab;
                    }
                }
                return (T)(Object)prefab;
            }
            // Any other type, or a GameObject when no PrefabBuilder is set, loads as null here;
            // Unity loads the asset from the Resources folders.
            return null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var folder = Path.Combine(Root, path);
            if (typeof(T) != typeof(TextAsset) || !Directory.Exists(folder))
            {
                return new T[0];
            }
            return Directory.GetFiles(folder, "*.*", SearchOption.AllDirectories)
                .Where(f => f.EndsWith(".json") || f.EndsWith(".txt"))
                .OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => (T)(Object)Read(f))
                .ToArray();
        }

        private static TextAsset Read(string file)
        {
            return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileNameWithoutExtension(file) };
        }

        internal static T WithoutLoop<T>(Func<T> build)
        {
            _building++;
            try
            {
                return build();
            }
            finally
            {
                _building--;
            }
        }

        internal static void Reset()
        {
            _prefabs.Clear();
        }
    }

    public struct LayerMask
    {
        private static readonly List<string> _layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

        public static int NameToLayer(string layerName)
        {
            if (!_layers.Contains(layerName))
            {
                // An unknown name is added as a new layer and its index returned, where Unity
                // returns -1.
                _layers.Add(layerName);
            }
            return _layers.IndexOf(layerName);
        }
    }
}
