/*
 * Registers the mod with BepInEx, binds its on/off setting, adds translated hint strings through
 * Jotunn, and passes each Unity frame on to InvasionHint.Tick. Awake runs before any Update, so
 * the Enabled entry that Tick reads is bound before its first use.
 */
using System.Collections.Generic;
using BepInEx;
using BepInEx.Configuration;
using Jotunn.Entities;
using Jotunn.Managers;
using Jotunn.Utils;
using UnityEngine;

namespace NoMapHints
{
    /// <summary>
    /// NotEnforced with no version strictness tells Jotunn's compatibility check not to require
    /// this mod on both ends of a connection.
    /// </summary>
    [BepInPlugin(PluginGuid, PluginName, PluginVersion)]
    [BepInDependency(Jotunn.Main.ModGuid)]
    [NetworkCompatibility(CompatibilityLevel.NotEnforced, VersionStrictness.None)]
    public sealed class Plugin : BaseUnityPlugin
    {
        public const string PluginGuid = "com.syrizo.nomaphints";
        public const string PluginName = "No Map Hints";
        public const string PluginVersion = "1.0.0";

        /// <summary>
        /// Static so that InvasionHint can read it without a Plugin reference; it stays null until
        /// Awake binds it.
        /// </summary>
        internal static ConfigEntry<bool> Enabled;

        private void Awake()
        {
            BindConfiguration();
            AddLocalization();
        }

        /// <summary>
        /// Runs every frame; Tick returns early by itself when the mod is disabled or no event
        /// system exists.
        /// </summary>
        private void Update()
        {
            InvasionHint.Tick();
        }

        private void BindConfiguration()
        {
            // BepInEx stores this under section General, key Enabled, default true. Turning it off
            // stops refreshes but leaves InvasionHint's known ids in place, so turning it back on
            // announces only invasions that started in the meantime.
            Enabled = Config.Bind(
                "General",
                "Enabled",
                true,
                "Post one directional chat message when a new Jotun Invasion is detected.");
        }

        /// <summary>
        /// Every language table must carry the same six keys; the keys here leave out the $ prefix
        /// that InvasionHint adds when it passes them to Localize.
        /// </summary>
        private static void AddLocalization()
        {
            var localization = LocalizationManager.Instance.GetLocalization();

            // string.Format fills nomaphints_hint with {0} as the event name and {1} as the
            // direction words; a placeholder above {1} in any translation would throw
            // FormatException when an invasion is announced.
            localization.AddTranslation("English", new Dictionary<string, string>
            {
                { "nomaphints_hint", "{0}: {1} from map center" },
                { "nomaphints_event_generic", "Invasion" },
                { "nomaphints_dir_n", "North" },
                { "nomaphints_dir_e", "East" },
                { "nomaphints_dir_s", "South" },
                { "nomaphints_dir_w", "West" }
            });

            // nomaphints_event_generic appears only when the matched event has no mapTokenString;
            // otherwise the game's own token supplies the name.
            localization.AddTranslation("Russian", new Dictionary<string, string>
            {
                { "nomaphints_hint", "{0}: {1} от центра карты" },
                { "nomaphints_event_generic", "Нашествие" },
                { "nomaphints_dir_n", "Север" },
                { "nomaphints_dir_e", "Восток" },
                { "nomaphints_dir_s", "Юг" },
                { "nomaphints_dir_w", "Запад" }
            });

            localization.AddTranslation("German", new Dictionary<string, string>
            {
                { "nomaphints_hint", "{0}: {1} vom Kartenmittelpunkt" },
                { "nomaphints_event_generic", "Invasion" },
                { "nomaphints_dir_n", "Nord" },
                { "nomaphints_dir_e", "Ost" },
                { "nomaphints_dir_s", "Süd" },
                { "nomaphints_dir_w", "West" }
            });

            localization.AddTranslation("French", new Dictionary<string, string>
            {
                { "nomaphints_hint", "{0} : {1} du centre de la carte" },
                { "nomaphints_event_generic", "Invasion" },
                { "nomaphints_dir_n", "Nord" },
                { "nomaphints_dir_e", "Est" },
                { "nomaphints_dir_s", "Sud" },
                { "nomaphints_dir_w", "Ouest" }
            });

            localization.AddTranslation("Spanish", new Dictionary<string, string>
            {
                { "nomaphints_hint", "{0}: {1} desde el centro del mapa" },
                { "nomaphints_event_generic", "Invasión" },
                { "nomaphints_dir_n", "Norte" },
                { "nomaphints_dir_e", "Este" },
                { "nomaphints_dir_s", "Sur" },
                { "nomaphints_dir_w", "Oeste" }
            });

            localization.AddTranslation("Portuguese_Brazilian", new Dictionary<string, string>
            {
                { "nomaphints_hint", "{0}: {1} do centro do mapa" },
                { "nomaphints_event_generic", "Invasão" },
                { "nomaphints_dir_n", "Norte" },
                { "nomaphints_dir_e", "Leste" },
                { "nomaphints_dir_s", "Sul" },
                { "nomaphints_dir_w", "Oeste" }
            });

            localization.AddTranslation("Polish", new Dictionary<string, string>
            {
                { "nomaphints_hint", "{0}: {1} od środka mapy" },
                { "nomaphints_event_generic", "Inwazja" },
                { "nomaphints_dir_n", "Północ" },
                { "nomaphints_dir_e", "Wschód" },
                { "nomaphints_dir_s", "Południe" },
                { "nomaphints_dir_w", "Zachód" }
            });

            localization.AddTranslation("Ukrainian", new Dictionary<string, string>
            {
                { "nomaphints_hint", "{0}: {1} від центру мапи" },
                { "nomaphints_event_generic", "Навала" },
                { "nomaphints_dir_n", "Північ" },
                { "nomaphints_dir_e", "Схід" },
                { "nomaphints_dir_s", "Південь" },
                { "nomaphints_dir_w", "Захід" }
            });

            // Swedish and the tables above join direction words with one space, so index 2 reads
            // "Norr Öster".
            localization.AddTranslation("Swedish", new Dictionary<string, string>
            {
                { "nomaphints_hint", "{0}: {1} från kartans mitt" },
                { "nomaphints_event_generic", "Invasion" },
                { "nomaphints_dir_n", "Norr" },
                { "nomaphints_dir_e", "Öster" },
                { "nomaphints_dir_s", "Söder" },
                { "nomaphints_dir_w", "Väster" }
            });

            // Chinese, Japanese and Korean must match the names tested in GetDirectionWords, or
            // directions come out with spaces inside them.
            // Here the direction is placed after the phrase, since direction words are joined
            // without spaces in this language.
            localization.AddTranslation("Chinese", new Dictionary<string, string>
            {
                { "nomaphints_hint", "{0}：从地图中心向{1}" },
                { "nomaphints_event_generic", "入侵事件" },
                { "nomaphints_dir_n", "北" },
                { "nomaphints_dir_e", "东" },
                { "nomaphints_dir_s", "南" },
                { "nomaphints_dir_w", "西" }
            });

            // Japanese uses the same layout as Chinese; with no separator, index 2 becomes 北東
            // attached directly after the phrase.
            localization.AddTranslation("Japanese", new Dictionary<string, string>
            {
                { "nomaphints_hint", "{0}：地図の中心から{1}" },
                { "nomaphints_event_generic", "侵略イベント" },
                { "nomaphints_dir_n", "北" },
                { "nomaphints_dir_e", "東" },
                { "nomaphints_dir_s", "南" },
                { "nomaphints_dir_w", "西" }
            });

            // Korean keeps the spaces inside the hint itself, and only the direction words are
            // joined without a separator, giving 북동 방향 for index 2.
            localization.AddTranslation("Korean", new Dictionary<string, string>
            {
                { "nomaphints_hint", "{0}: 지도 중심에서 {1} 방향" },
                { "nomaphints_event_generic", "침공 이벤트" },
                { "nomaphints_dir_n", "북" },
                { "nomaphints_dir_e", "동" },
                { "nomaphints_dir_s", "남" },
                { "nomaphints_dir_w", "서" }
            });
        }
    }
}
