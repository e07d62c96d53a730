// Stand-in for Jotunn, the modding library: only what the plug-in calls. Its translation tables
// are kept for real and read by the game's Localization.
using System;
using System.Collections.Generic;

namespace Jotunn
{
    public static class Main
    {
        public const string ModGuid = "com.jotunn.jotunn";
    }
}

namespace Jotunn.Utils
{
    public enum CompatibilityLevel
    {
        NotEnforced
    }

    public enum VersionStrictness
    {
        None
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class NetworkCompatibility : Attribute
    {
        /// <summary>
        /// Both arguments are ignored in this stub, whereas Jotunn's attribute stores them to check
        /// the mod's presence and version between peers.
        /// </summary>
        public NetworkCompatibility(CompatibilityLevel level, VersionStrictness strictness)
        {
        }
    }
}

namespace Jotunn.Entities
{
    public sealed class CustomLocalization
    {
        // Language name, then key without the leading "$".
        private readonly Dictionary<string, Dictionary<string, string>> tables = new Dictionary<string, Dictionary<string, string>>();

        public void AddTranslation(in string language, Dictionary<string, string> tokens)
        {
            if (!tables.TryGetValue(language, out var table))
            {
                table = tables[language] = new Dictionary<string, string>();
            }

            foreach (var token in tokens)
            {
                table[token.Key] = token.Value;
            }
        }

        internal bool TryTranslate(string language, string key, out string word)
        {
            word = null;
            return tables.TryGetValue(language, out var table) && table.TryGetValue(key, out word);
        }
    }
}

namespace Jotunn.Managers
{
    public sealed class LocalizationManager
    {
        public static LocalizationManager Instance { get; } = new LocalizationManager();

        private readonly Entities.CustomLocalization localization = new Entities.CustomLocalization();

        public Entities.CustomLocalization GetLocalization()
        {
            return localization;
        }
    }
}
